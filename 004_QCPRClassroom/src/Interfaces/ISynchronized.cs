/*
 * Marks an item with a nullable synchronization time; null means none is recorded.
 */
using System;
namespace QCPRClassroom.Interfaces
{
    public interface ISynchronized
    {
        DateTime? SynchronizedDate { get; set; }
    }
}
