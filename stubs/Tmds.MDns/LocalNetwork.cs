/*
 * Stand-in for Tmds.MDns (not served by any registry here): the phone's local network, on which
 * the host or a test announces the services of the devices in it (each a ServiceAnnouncement,
 * e.g. a controller stand-in's address and port) and withdraws them. It is what the browsers hear.
 */
using System.Collections.Generic;

namespace Tmds.MDns
{
    /// <summary>
    /// The stand-in local network
    /// </summary>
    public static class LocalNetwork
    {
        #region Fields / Attributes

        private static readonly List<ServiceAnnouncement> announced = new List<ServiceAnnouncement>();
        private static readonly List<ServiceBrowser> browsers = new List<ServiceBrowser>();

        #endregion

        #region Methods

        /// <summary>
        /// Announces <paramref name="announcement"/> on the network
        /// </summary>
        public static void Announce(ServiceAnnouncement announcement)
        {
            ServiceBrowser[] listening;
            lock (announced)
            {
                announced.Add(announcement);
                listening = browsers.ToArray();
            }
            foreach (var browser in listening)
                browser.Announced(announcement);
        }

        /// <summary>
        /// Withdraws <paramref name="announcement"/> from the network
        /// </summary>
        public static void Withdraw(ServiceAnnouncement announcement)
        {
            ServiceBrowser[] listening;
            lock (announced)
            {
                if (!announced.Remove(announcement))
                    return;
                listening = browsers.ToArray();
            }
            foreach (var browser in listening)
                browser.Withdrawn(announcement);
        }

        /// <summary>
        /// Lets <paramref name="browser"/> hear the network; gives what is announced now
        /// </summary>
        internal static ServiceAnnouncement[] Join(ServiceBrowser browser)
        {
            lock (announced)
            {
                if (!browsers.Contains(browser))
                    browsers.Add(browser);
                return announced.ToArray();
            }
        }

        internal static void Leave(ServiceBrowser browser)
        {
            lock (announced)
                browsers.Remove(browser);
        }

        #endregion
    }
}
