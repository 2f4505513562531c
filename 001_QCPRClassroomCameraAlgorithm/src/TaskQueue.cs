/*
 * Runs queued actions one at a time. Each Enqueue waits for a single-slot semaphore, runs its
 * action on the thread pool, ignores any exception and releases the slot, while backLog counts the
 * callers that are waiting or running.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace QCPRClassroom.CameraAlgorithm
{
    public class TaskQueue
    {
        private int backLog;
        private SemaphoreSlim semaphore;
        private string name;

        public TaskQueue(string name)
        {
            this.semaphore = new SemaphoreSlim(1);
            this.name = name;
        }

        public async Task Enqueue(Action action)
        {
            var requestTime = DateTime.UtcNow;
            var backLogAtStart = this.backLog;
            this.backLog++;
            await this.semaphore.WaitAsync();
            try
            {
                await Task.Run(action);
            }
            catch (Exception)
            {
            }
            finally
            {
                this.backLog--;
                this.semaphore.Release();
            }
        }
    }
}
