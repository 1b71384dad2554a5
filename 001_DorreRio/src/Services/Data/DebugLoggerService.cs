/*
 * Implements the logger contract with methods that discard every exception, so calls made through
 * it record nothing.
 */
using System;
using DorreRio.Contracts.Data;

namespace DorreRio.Services.Data
{
    public class DebugLoggerService : ILoggerService
    {
        public void LogError(Exception exception)
        {
        }

        public void LogInfo(Exception exception)
        {
        }

        public void LogWarning(Exception exception)
        {
        }
    }
}
