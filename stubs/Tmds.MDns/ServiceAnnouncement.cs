/*
 * Stand-in for Tmds.MDns (not served by any registry here): a service that a host on the local
 * network announces over mDNS.
 */
using System.Collections.Generic;
using System.Net;

namespace Tmds.MDns
{
    /// <summary>
    /// A service announced on the local network
    /// </summary>
    public class ServiceAnnouncement
    {
        /// <summary>
        /// Gets or sets the name of this instance of the service
        /// </summary>
        public string Instance { get; set; }

        /// <summary>
        /// Gets or sets the service type (e.g. "_http._tcp")
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the name of the host that offers the service
        /// </summary>
        public string Hostname { get; set; }

        /// <summary>
        /// Gets or sets the host's addresses
        /// </summary>
        public IList<IPAddress> Addresses { get; set; } = new List<IPAddress>();

        /// <summary>
        /// Gets or sets the service's port
        /// </summary>
        public ushort Port { get; set; }

        /// <summary>
        /// Gets or sets the TXT records ("key=value")
        /// </summary>
        public IList<string> Txt { get; set; } = new List<string>();
    }
}
