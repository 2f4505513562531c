/*
 * Turns compression rates raised by a FrequencyFinder into a session result. StartSession
 * subscribes to the finder's CompressionRateUpdated event and creates a new task queue, start time
 * and filtering object. Each rate is then pushed to DigitalManikinScore subscribers and, while a
 * session runs, queued for filtering with its elapsed time. StopSessionCalculateResult
 * unsubscribes and builds the result from the filtering object's collected compressions, which
 * GetIntermediateScore also reads during a session. Both need StartSession to run first, because
 * the filtering object is only created there.
 */
using Zalrevel.PCL.Common.Helpers;
using QCPRClassroom.CameraAlgorithm;
using QCPRClassroom.DigitalManikin;
using System;
using System.Reactive.Subjects;

namespace QCPRClassroom.Services
{
    public class DigitalManikinService : IDigitalManikinService
    {
        private readonly FrequencyFinder _frequencyFinder;
        private DigitalManikinFiltering _digitalManikinFiltering;
        private TaskQueue _adaptiveFilterTaskQueue;
        /// <summary>
        /// The Subject is the source this class pushes into, and callers get only its IObservable
        /// side through the explicit interface property.
        /// </summary>
        private Subject<int> DigitalManikinScore { get; } = new Subject<int>();
        IObservable<int> IDigitalManikinService.DigitalManikinScore => DigitalManikinScore;
        private DateTime _start;

        public DigitalManikinService(FrequencyFinder frequencyFinder)
        {
            _frequencyFinder = frequencyFinder;
        }
        
        public bool SessionIsRunning { get; private set; }
        public SessionResult SessionResult { get; private set; }

        public void StartSession()
        {
            SessionIsRunning = true;
            RegisterForVideoCompression();
            _adaptiveFilterTaskQueue = new TaskQueue("filtering");
            _start = DateTime.UtcNow;
            _digitalManikinFiltering = new DigitalManikinFiltering(1);
        }

        private void _frequencyFinder_CompressionRateUpdated(object sender, int compressionRate)
        {
            // The score is published before the running check, so subscribers receive every rate
            // raised while the handler is attached.
            DigitalManikinScore.OnNext(compressionRate);
            if (SessionIsRunning)
            {
                // Elapsed time is taken when the event fires, before the work is queued, so a rate
                // raised 2.5 s after StartSession is stamped 2500 however long the queue waits.
                var milliSecondsElapsed = (int)DateTime.UtcNow.Subtract(_start).TotalMilliseconds;
                _adaptiveFilterTaskQueue.Enqueue(() => 
                {
                    _digitalManikinFiltering?.filterAndSubmitAsync(compressionRate, milliSecondsElapsed);
                }).ConfigureAwait(false);
            }
        }

        public void StopSessionCalculateResult()
        {
            // The flag is cleared before unsubscribing, so an event still in flight publishes its
            // score but is not queued for filtering.
            SessionIsRunning = false;
            UnregisterForVideoCompression();
            var result = SessionResultCalculator.CalculateResult(_digitalManikinFiltering.allCompressions);
            Log.Debug("******* SUMMARY ********");
            Log.Debug($"Seconds to first compression: {result.SecondsToFirstCompression}");
            Log.Debug($"Total compression time: {result.TotalCompressionTime}");
            Log.Debug($"Total time with unknown activity: {result.TotalTimeWithUnknownRate}");
            Log.Debug($"Average comression rate: {result.AverageCompressionRateOfRatesAboveZero}");
            Log.Debug($"Total number of compressions: {result.TotalNumberOfCompressions}");
            SessionResult = result;
        }

        public void RegisterForVideoCompression()
        {
            _frequencyFinder.CompressionRateUpdated += _frequencyFinder_CompressionRateUpdated;
        }

        public void UnregisterForVideoCompression()
        {
            _frequencyFinder.CompressionRateUpdated -= _frequencyFinder_CompressionRateUpdated;
        }

        public int GetIntermediateScore()
        {
            var intermediateScore = SessionResultCalculator.CalculateResult(_digitalManikinFiltering.allCompressions);
            // Only the average of the non-zero rates is exposed here; the rest of the calculated
            // result is discarded.
            return intermediateScore.AverageCompressionRateOfRatesAboveZero;
        }
    }
}
