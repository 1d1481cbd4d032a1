/*
 * The communication master of a connected device: the link that reads the device's description,
 * logs and parameters, monitors them and downloads firmware. Each protocol has its own master.
 */
using System;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Components.Services;
using ObvaVex.Targeting;
using ObvaVex.Targeting.BusinessModels;

namespace ObvaVex.Communication
{
    public abstract class CommMaster : DisposableEntity
    {
        #region Events

        /// <summary>
        /// Raised when the link is closed on purpose
        /// </summary>
        public event EventHandler OnConnectionClose;

        /// <summary>
        /// Raised when the device is no longer reached
        /// </summary>
        public event EventHandler OnConnectionLost;

        /// <summary>
        /// Raised when every monitored parameter has been read once
        /// </summary>
        public abstract event EventHandler FirstMonitoringCompleted;

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the channel the link goes through
        /// </summary>
        public abstract ICommChannel Channel { get; }

        /// <summary>
        /// Gets the identifier of the connected device
        /// </summary>
        public abstract CommMasterTypes.DeviceID DeviceID { get; }

        /// <summary>
        /// Gets the type of the memory layouts that give where the parameters lie for this link
        /// </summary>
        public abstract CommissioningLayoutType LayoutType { get; }

        #endregion

        #region Methods

        public abstract bool IsConnected();

        /// <summary>
        /// Gets a run-time option of the device; gives an error text, or null
        /// </summary>
        public abstract string GetRTOption(CommMasterTypes.RTOptions option, out object result);

        /// <summary>
        /// Reads the commissioning model of the device; gives an error text, or null
        /// </summary>
        public abstract string ReadCommissioningInfo(out CommissioningInfo info, LoadingOperation operation);

        /// <summary>
        /// Reads the project texts that the device holds; gives an error text, or null
        /// </summary>
        public abstract string ReadLanguages(out LanguageData[] languages, LoadingOperation operation);

        /// <summary>
        /// Reads the profiles that the device holds; gives an error text, or null
        /// </summary>
        public abstract string ReadProfiles(out ProfileData[] profiles, LoadingOperation operation);

        /// <summary>
        /// Reads the device clock, or null if it can't be read
        /// </summary>
        public abstract DateTime? ReadClock();

        /// <summary>
        /// Reads a part of the device's log memory; gives an error text, or null
        /// </summary>
        public abstract string ReadLog(uint offset, uint size, out byte[] data);

        /// <summary>
        /// Creates the watch of a parameter that lies in the device memory as the layout says
        /// </summary>
        public abstract IWatch CreateWatch(ParameterInfo info, ParameterLayoutInfo layout);

        /// <summary>
        /// Starts reading the monitored parameters periodically
        /// </summary>
        public abstract void StartMonitoring();

        /// <summary>
        /// Stops reading the monitored parameters
        /// </summary>
        public abstract void StopMonitoring();

        /// <summary>
        /// Downloads a firmware package (.pack) to the device; gives an error text, or null
        /// </summary>
        public abstract string FullDownloadSmart(string path, LoadingOperation operation);

        /// <summary>
        /// Closes the link
        /// </summary>
        public void Disconnect()
        {
            StopMonitoring();
            CloseLink();
            OnConnectionClose?.Invoke(this, EventArgs.Empty);
        }

        protected abstract void CloseLink();

        protected void RaiseConnectionLost()
        {
            OnConnectionLost?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
