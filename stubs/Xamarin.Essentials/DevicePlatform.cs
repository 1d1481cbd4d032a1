/*
 * Stand-in for the Android build of Xamarin.Essentials: an operating system, by name.
 */
namespace Xamarin.Essentials
{
    /// <summary>
    /// An operating system; two are equal when their names are.
    /// </summary>
    public readonly struct DevicePlatform
    {
        #region Fields

        private readonly string name;

        #endregion

        #region Constructors

        private DevicePlatform(string name)
        {
            this.name = name;
        }

        #endregion

        #region Properties

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        #endregion

        #region Methods

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.name == right.name;

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !(left == right);

        public override bool Equals(object obj) => obj is DevicePlatform other && this == other;

        public override int GetHashCode() => name?.GetHashCode() ?? 0;

        public override string ToString() => name ?? string.Empty;

        #endregion
    }
}
