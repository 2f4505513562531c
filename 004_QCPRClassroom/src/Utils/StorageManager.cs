/*
 * Saves and loads objects as JSON files named after the item plus .json in a special system
 * folder, using JsonHelper. Both methods do their file I/O synchronously before the returned task
 * completes.
 */
using QCPRClassroom.Interfaces;
using System;
using Plugin.Settings.Abstractions;
using System.IO;
using System.Threading.Tasks;
using QCPRClassroom.Helpers;

namespace QCPRClassroom.Utils
{
    public class StorageManager : IStorageManager
    {
        public async Task WriteFileAsync<T>(T item, Environment.SpecialFolder folder) where T : IFile
        {
            // A null item writes nothing; an existing file with the same name is overwritten.
            if (item != null)
            {
                var json = JsonHelper.SerializeObject(item);
                File.WriteAllText(Path.Combine(Environment.GetFolderPath(folder), $"{item.FileName}.json"), json);
            }
        }

        public async Task<T> LoadFileAsync<T>(string filename, Environment.SpecialFolder folder) 
        {
            var folderPath = Environment.GetFolderPath(folder);

            filename = Path.Combine(folderPath, $"{filename}.json");

            if (File.Exists(filename))
            {
                var fileContent = File.ReadAllText(filename);

                return JsonHelper.DeserializeObject<T>(fileContent);
            }

            // A missing file yields default(T), which is null for reference types.
            return default(T);
        }
    }
}
