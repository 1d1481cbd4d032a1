/*
 * Writes the framework's errors to the trace.
 */
using System;
using System.Diagnostics;

namespace ObvaVex.Components.Services
{
    public class LoggerService
    {
        /// <summary>
        /// Writes an error and its exception
        /// </summary>
        public void Error(string message, Exception exception)
        {
            Trace.TraceError($"{message}: {exception}");
        }
    }
}
