/*
 * An IFile holding synced scoring data sets. The constructor sets the default file name and an
 * empty, non-null list.
 */
using System.Collections.Generic;
using QCPRClassroom.Interfaces;

namespace QCPRClassroom.Models
{
    public sealed class StoredDataSetsFile : IFile
    {
        public string FileName { get; set; }
        public List<SyncedScoringDataSetDto> ClassroomDataSets { get; set; }

        public StoredDataSetsFile()
        {
            ClassroomDataSets = new List<SyncedScoringDataSetDto>();
            FileName = "StoredClassroomDatas";
        }

        
    }
}
