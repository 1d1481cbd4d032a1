/*
 * Stand-in for Mono.Android (not served by any registry here): what networks a callback wants.
 */
using System.Collections.Generic;

namespace Android.Net
{
    /// <summary>
    /// The networks a callback wants to hear of: those of the transports asked for (any without one).
    /// </summary>
    public class NetworkRequest : Java.Lang.Object
    {
        #region Fields

        private readonly List<TransportType> transports = new List<TransportType>();

        #endregion

        #region Methods

        internal bool Matches(NetworkInfo info) =>
            transports.Count == 0 || transports.Contains(info.Type == ConnectivityType.Wifi ? TransportType.Wifi : TransportType.Cellular);

        #endregion

        #region Nested types

        /// <summary>
        /// Builds a request.
        /// </summary>
        public class Builder : Java.Lang.Object
        {
            private readonly NetworkRequest request = new NetworkRequest();

            public Builder AddTransportType(TransportType transportType)
            {
                request.transports.Add(transportType);
                return this;
            }

            public NetworkRequest Build() => request;
        }

        #endregion
    }
}
