/*
 * Session scoring: start it, stream scores through an observable, read an intermediate score, then
 * stop to calculate a SessionResult.
 */
using System;
using QCPRClassroom.CameraAlgorithm;

namespace QCPRClassroom.Services
{
    public interface IDigitalManikinService
    {
        IObservable<int> DigitalManikinScore { get; }

        void StartSession();
        void RegisterForVideoCompression();
        void UnregisterForVideoCompression();
        void StopSessionCalculateResult();

        int GetIntermediateScore();
        SessionResult SessionResult { get; }
    }
}
