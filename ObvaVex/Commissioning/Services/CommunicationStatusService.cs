using System;
namespace ObvaVex.Commissioning.Services
{
    /// <summary>
    /// Service class for storing and presenting information about
    /// the current communication.
    /// If a projec is opened, it should contain intormation about
    /// the last communication event associated with the device.
    /// </summary>
    public class CommunicationStatusService
    {
        /// <summary>
        /// Gets the time of the last status update.
        /// </summary>
        public DateTime LastEditTime => lastEditTime ?? DateTime.Now;
        private DateTime? lastEditTime;


        /// <summary>
        /// Updates the <see cref="LastStatus"/> and sets
        /// <see cref="LastEditTime"/> to the <see cref="DateTime.Now"/>.
        /// </summary>
        /// <param name="status">The commincation status.</param>
        public void UpdateStatus(string status)
        {
            LastStatus = status;
            lastEditTime = DateTime.Now;
        }

        /// <summary>
        /// The last communication status.
        /// Empty if device is not connected.
        /// </summary>
        public string LastStatus { get; private set; } = string.Empty;
    }
}
