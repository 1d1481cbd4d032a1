/*
 * Stand-in for the Android build of Xamarin.Essentials: a kind of device, by name.
 */
namespace Xamarin.Essentials
{
    /// <summary>
    /// A kind of device; two are equal when their names are.
    /// </summary>
    public readonly struct DeviceIdiom
    {
        #region Fields

        private readonly string name;

        #endregion

        #region Constructors

        private DeviceIdiom(string name)
        {
            this.name = name;
        }

        #endregion

        #region Properties

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");

        #endregion

        #region Methods

        public static bool operator ==(DeviceIdiom left, DeviceIdiom right) => left.name == right.name;

        public static bool operator !=(DeviceIdiom left, DeviceIdiom right) => !(left == right);

        public override bool Equals(object obj) => obj is DeviceIdiom other && this == other;

        public override int GetHashCode() => name?.GetHashCode() ?? 0;

        public override string ToString() => name ?? string.Empty;

        #endregion
    }
}
