/*
 * Stand-in for Plugin.BluetoothLE (not served by any registry here): the phone's radio. It hears
 * the peripherals put in its range (each with its signal strength): a scan reports each of them
 * at once, and each one put in range later, until the scan's subscription is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.BluetoothLE
{
    /// <summary>
    /// The stand-in radio
    /// </summary>
    public class Adapter : IAdapter
    {
        #region Fields / Attributes

        private readonly List<IScanResult> inRange = new List<IScanResult>();
        private readonly List<IObserver<IScanResult>> scans = new List<IObserver<IScanResult>>();

        #endregion

        #region Methods

        /// <summary>
        /// Puts the peripheral in range, heard at <paramref name="rssi"/> dBm
        /// </summary>
        public void AddPeripheral(IDevice device, int rssi)
        {
            var result = new ScanResult(device, rssi);
            IObserver<IScanResult>[] observers;
            lock (inRange)
            {
                inRange.Add(result);
                observers = scans.ToArray();
            }
            foreach (var observer in observers)
                observer.OnNext(result);
        }

        /// <inheritdoc />
        public IObservable<IScanResult> Scan() => new Scanning(this);

        /// <inheritdoc />
        public Task<IEnumerable<IDevice>> GetConnectedDevices()
        {
            lock (inRange)
                return Task.FromResult<IEnumerable<IDevice>>(inRange.Select(result => result.Device).Where(device => device.Status == ConnectionStatus.Connected).ToArray());
        }

        #endregion

        #region Nested types

        private class Scanning : IObservable<IScanResult>
        {
            private readonly Adapter adapter;

            public Scanning(Adapter adapter) => this.adapter = adapter;

            public IDisposable Subscribe(IObserver<IScanResult> observer)
            {
                IScanResult[] heard;
                lock (adapter.inRange)
                {
                    adapter.scans.Add(observer);
                    heard = adapter.inRange.ToArray();
                }
                foreach (var result in heard)
                    observer.OnNext(result);
                return new Stop(() => { lock (adapter.inRange) adapter.scans.Remove(observer); });
            }
        }

        private class Stop : IDisposable
        {
            private readonly Action stop;

            public Stop(Action stop) => this.stop = stop;

            public void Dispose() => stop();
        }

        private class ScanResult : IScanResult, IAdvertisementData
        {
            public ScanResult(IDevice device, int rssi)
            {
                Device = device;
                Rssi = rssi;
            }

            public IDevice Device { get; }

            public int Rssi { get; }

            public IAdvertisementData AdvertisementData => this;

            public string LocalName => Device.Name;
        }

        #endregion
    }
}
