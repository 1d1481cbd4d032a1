/*
 * Stand-in for Tmds.MDns (not served by any registry here): browses the stand-in local network
 * (LocalNetwork) for services of the given types. Once started it reports each such service
 * announced on the network, then each one announced or withdrawn later, until it is stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tmds.MDns
{
    /// <summary>
    /// Finds the services of some types on the local network
    /// </summary>
    public class ServiceBrowser
    {
        #region Fields / Attributes

        private string[] serviceTypes = new string[0];

        #endregion

        #region Events

        /// <summary>
        /// Raised for each service of the browsed types that is found
        /// </summary>
        public event EventHandler<ServiceAnnouncementEventArgs> ServiceAdded;

        /// <summary>
        /// Raised for each service found before that is withdrawn
        /// </summary>
        public event EventHandler<ServiceAnnouncementEventArgs> ServiceRemoved;

        #endregion

        #region Methods

        /// <summary>
        /// Browses for the services of <paramref name="serviceTypes"/>
        /// </summary>
        public void StartBrowse(IEnumerable<string> serviceTypes)
        {
            this.serviceTypes = serviceTypes.ToArray();
            foreach (var announcement in LocalNetwork.Join(this))
                Announced(announcement);
        }

        /// <summary>
        /// Stops browsing
        /// </summary>
        public void StopBrowse() => LocalNetwork.Leave(this);

        internal void Announced(ServiceAnnouncement announcement)
        {
            if (serviceTypes.Contains(announcement.Type))
                ServiceAdded?.Invoke(this, new ServiceAnnouncementEventArgs(announcement));
        }

        internal void Withdrawn(ServiceAnnouncement announcement)
        {
            if (serviceTypes.Contains(announcement.Type))
                ServiceRemoved?.Invoke(this, new ServiceAnnouncementEventArgs(announcement));
        }

        #endregion
    }
}
