/*
 * Logs an exception at one of three levels: error, warning or info.
 */
using System;

namespace DorreRio.Contracts.Data
{
    public interface ILoggerService
    {
        void LogError(Exception exception);
        void LogWarning(Exception exception);
        void LogInfo(Exception exception);
    }
}
