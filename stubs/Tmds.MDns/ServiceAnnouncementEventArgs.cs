/*
 * Stand-in for Tmds.MDns (not served by any registry here): the service that a browser has found
 * or lost.
 */
using System;

namespace Tmds.MDns
{
    /// <summary>
    /// The service that a browser has found or lost
    /// </summary>
    public class ServiceAnnouncementEventArgs : EventArgs
    {
        public ServiceAnnouncementEventArgs(ServiceAnnouncement announcement) => Announcement = announcement;

        public ServiceAnnouncement Announcement { get; }
    }
}
