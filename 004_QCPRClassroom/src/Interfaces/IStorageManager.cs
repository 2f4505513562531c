/*
 * Writes an IFile item to, and loads a typed item by file name from, a chosen special folder.
 */
using System;
using System.Threading.Tasks;
using static System.Environment;

namespace QCPRClassroom.Interfaces
{
    public interface IStorageManager
    {
        Task WriteFileAsync<T>(T item, SpecialFolder folder) where T : IFile;
        Task<T> LoadFileAsync<T>(string filename, SpecialFolder folder);
    }
}
