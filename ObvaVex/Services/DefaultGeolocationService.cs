/* The geolocation of a platform that has none: it finds no position and no address. */
using System.Threading;
using System.Threading.Tasks;

namespace ObvaVex.Services
{
    /// <summary>
    /// Default <see cref="IGeolocationService"/>
    /// </summary>
    public class DefaultGeolocationService : IGeolocationService
    {
        /// <inheritdoc/>
        public virtual Task<GeolocationPosition> TryGetPositionAsync(CancellationToken? token)
        {
            return Task.FromResult(GeolocationPosition.Unknown);
        }

        /// <inheritdoc/>
        public virtual Task<Address> TryGetAddressAsync(GeolocationPosition position, CancellationToken? token)
        {
            return Task.FromResult(new Address());
        }

        /// <inheritdoc/>
        public virtual Task<GeolocationPosition> TryGetPositionFromAddressAsync(Address address, CancellationToken? token)
        {
            return Task.FromResult(GeolocationPosition.Unknown);
        }

        /// <summary>
        /// Asks the user to switch on the location services that a position needs
        /// </summary>
        public virtual void EnsureLocationMode()
        {
        }
    }
}
