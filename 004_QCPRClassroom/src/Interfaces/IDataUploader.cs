/*
 * Uploads one synced scoring data set and returns whether it succeeded.
 */
using System.Threading.Tasks;
using QCPRClassroom.Models;

namespace QCPRClassroom.Interfaces
{
    public interface IDataUploader
    {
        Task<bool> UploadClassroomDataSet(SyncedScoringDataSetDto classRoomDataSet);
    }
}
