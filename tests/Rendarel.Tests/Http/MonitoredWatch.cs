/*
 * Test helper: monitors a watch through its HTTP manager, as the workspace does once it is
 * loaded, and hands on the text of each value that the watch reads, in order.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Applica.Http;

namespace Rendarel.Tests.Http
{
    public sealed class MonitoredWatch : IDisposable
    {
        private readonly BaseHttpManager manager;
        private readonly Task monitoring;
        private readonly BlockingCollection<string> values = new BlockingCollection<string>();

        public MonitoredWatch(BaseHttpManager manager, BaseHttpWatch watch)
        {
            this.manager = manager;
            Watch = watch;
            watch.ValueChanged += (sender, value) => values.Add(watch.TextValue);
            watch.IsMonitored = true;
            monitoring = manager.StartMonitoring();
        }

        public BaseHttpWatch Watch { get; }

        /// <summary>
        /// Gets the text of the next value read, or null after 5 s without one
        /// </summary>
        public string Next() => values.TryTake(out var text, 5000) ? text : null;

        /// <summary>
        /// Stops the monitoring and waits for its end
        /// </summary>
        public void Dispose()
        {
            manager.StopMonitoring();
            monitoring.Wait();
        }
    }
}
