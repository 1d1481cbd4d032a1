/* Finds where the device is, and converts between positions and street addresses. */
using System.Threading;
using System.Threading.Tasks;

namespace ObvaVex.Services
{
    /// <summary>
    /// Geolocation of the device and geocoding
    /// </summary>
    public interface IGeolocationService
    {
        /// <summary>
        /// Gets the position of the device, or <see cref="GeolocationPosition.Unknown"/>
        /// </summary>
        Task<GeolocationPosition> TryGetPositionAsync(CancellationToken? token);

        /// <summary>
        /// Gets the street address at a position, or an empty address
        /// </summary>
        Task<Address> TryGetAddressAsync(GeolocationPosition position, CancellationToken? token);

        /// <summary>
        /// Gets the position of a street address, or <see cref="GeolocationPosition.Unknown"/>
        /// </summary>
        Task<GeolocationPosition> TryGetPositionFromAddressAsync(Address address, CancellationToken? token);
    }
}
