/* Finds where the phone is, and turns positions into street addresses and back. */
using System.Threading;
using System.Threading.Tasks;

namespace ObvaVex.Services
{
    public interface IGeolocationService
    {
        /// <summary>
        /// Asks the platform to turn on the location, if it is off
        /// </summary>
        void EnsureLocationMode();

        /// <summary>
        /// Gets the current position, or Unknown
        /// </summary>
        Task<GeolocationPosition> TryGetPositionAsync(CancellationToken? token);

        /// <summary>
        /// Gets the street address of a position, or an empty one
        /// </summary>
        Task<Address> TryGetAddressAsync(GeolocationPosition position, CancellationToken? token);

        /// <summary>
        /// Gets the position of a street address, or Unknown
        /// </summary>
        Task<GeolocationPosition> TryGetPositionFromAddressAsync(Address address, CancellationToken? token);
    }
}
