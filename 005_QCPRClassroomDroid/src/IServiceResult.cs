/*
 * Lets an activity pass request-code-tagged activity results to waiting services.
 */
using System;

namespace QCPRClassroom.Droid
{
    public interface IServiceResult
    {
        event EventHandler<ServiceResultArgs> OnServiceResult;
    }
}
