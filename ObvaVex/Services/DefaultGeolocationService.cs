/* The geolocation of a host that has no location service: every position is Unknown and every address empty. */
using System.Threading;
using System.Threading.Tasks;

namespace ObvaVex.Services
{
    public class DefaultGeolocationService : IGeolocationService
    {
        public virtual void EnsureLocationMode()
        {
        }

        public virtual Task<GeolocationPosition> TryGetPositionAsync(CancellationToken? token)
            => Task.FromResult(GeolocationPosition.Unknown);

        public virtual Task<Address> TryGetAddressAsync(GeolocationPosition position, CancellationToken? token)
            => Task.FromResult(new Address());

        public virtual Task<GeolocationPosition> TryGetPositionFromAddressAsync(Address address, CancellationToken? token)
            => Task.FromResult(GeolocationPosition.Unknown);
    }
}
