/*
 * The base of the HTTP backends (device web server, cloud): polls the monitored sections in
 * batches of at most MaxReadCount, no more often than every MinPollingDelay ms, and first sends
 * the queued writes, at most MaxWriteCount a cycle. A failed request ends the polling and
 * raises ConnectionLost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Applica.Http
{
    /// <summary>
    /// Polls and writes the sections of an HTTP backend
    /// </summary>
    public abstract class BaseHttpManager
    {
        #region Fields / Attributes

        private readonly List<HttpSection> sections = new List<HttpSection>();
        private readonly List<HttpSection> writeSections = new List<HttpSection>();
        private CancellationTokenSource monitoring;

        #endregion

        #region Events

        /// <summary>
        /// Raised when every monitored section has been read once
        /// </summary>
        public event EventHandler FirstMonitoringCompleted;

        /// <summary>
        /// Raised when a request fails; the polling ends
        /// </summary>
        public event EventHandler ConnectionLost;

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets or sets whether the polling runs (false while the app sleeps)
        /// </summary>
        public static bool MonitoringEnabled { get; set; } = true;

        /// <summary>
        /// Gets or sets what to do when the polling starts, before the first request
        /// </summary>
        public Action OnStartMonitoring { get; set; }

        /// <summary>
        /// Gets or sets what to do when the polling has ended, after the last request
        /// </summary>
        public Action OnStopMonitoring { get; set; }

        protected abstract int MaxReadCount { get; }

        protected abstract int MaxWriteCount { get; }

        protected abstract int MinPollingDelay { get; }

        #endregion

        #region Methods

        public abstract Task<bool> ReadSection(HttpSection section);

        public abstract Task<bool> ReadSections(IEnumerable<HttpSection> sections);

        public abstract Task<bool> WriteSection(HttpSection section);

        /// <summary>
        /// Polls <paramref name="section"/> from now on
        /// </summary>
        public void AddSection(HttpSection section)
        {
            lock (sections)
                if (!sections.Contains(section))
                    sections.Add(section);
        }

        /// <summary>
        /// Stops polling <paramref name="section"/>
        /// </summary>
        public void RemoveSection(HttpSection section)
        {
            lock (sections)
                sections.Remove(section);
        }

        /// <summary>
        /// Queues the write of <paramref name="section"/>'s value
        /// </summary>
        public void AddWriteSection(HttpSection section)
        {
            lock (writeSections)
                writeSections.Add(section);
        }

        /// <summary>
        /// Starts the polling (ending the one running), which runs until StopMonitoring or a failure
        /// </summary>
        public Task StartMonitoring()
        {
            StopMonitoring();
            monitoring = new CancellationTokenSource();
            var token = monitoring.Token;
            return Task.Run(() => Monitor(token));
        }

        /// <summary>
        /// Ends the polling after its current request
        /// </summary>
        public void StopMonitoring()
        {
            monitoring?.Cancel();
            monitoring = null;
        }

        private async Task Monitor(CancellationToken token)
        {
            OnStartMonitoring?.Invoke();
            try
            {
                for (var first = true; !token.IsCancellationRequested;)
                {
                    var cycle = Task.Delay(MinPollingDelay);
                    if (MonitoringEnabled)
                    {
                        if (!await Cycle(token))
                        {
                            ConnectionLost?.Invoke(this, EventArgs.Empty);
                            return;
                        }
                        if (first && !token.IsCancellationRequested)
                            FirstMonitoringCompleted?.Invoke(this, EventArgs.Empty);
                        first = false;
                    }
                    await cycle;
                }
            }
            finally
            {
                OnStopMonitoring?.Invoke();
            }
        }

        private async Task<bool> Cycle(CancellationToken token)
        {
            HttpSection[] writes, reads;
            lock (writeSections)
            {
                writes = writeSections.Take(MaxWriteCount).ToArray();
                writeSections.RemoveRange(0, writes.Length);
            }
            foreach (var section in writes)
                if (!await WriteSection(section))
                    return false;
            lock (sections)
                reads = sections.ToArray();
            for (var i = 0; i < reads.Length && !token.IsCancellationRequested; i += MaxReadCount)
                if (!await ReadSections(reads.Skip(i).Take(MaxReadCount).ToArray()))
                    return false;
            return true;
        }

        #endregion
    }
}
