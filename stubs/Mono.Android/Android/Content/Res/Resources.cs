/*
 * Stand-in for Mono.Android (not served by any registry here): the resources of a context.
 */
namespace Android.Content.Res
{
    /// <summary>
    /// The resources of a context: their configuration; the ids and files come from the app (see ResourceTable).
    /// </summary>
    public class Resources
    {
        #region Properties

        /// <summary>
        /// The current device configuration.
        /// </summary>
        public Configuration Configuration { get; } = new Configuration();

        #endregion

        #region Methods

        /// <summary>
        /// The id of the resource <paramref name="name"/> of type <paramref name="defType"/> (e.g.
        /// "drawable") of the app, or 0 when it has none.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage) =>
            defPackage == App.Application.Context.PackageName ? ResourceTable.Find(name, defType) : 0;

        /// <summary>
        /// The name of the resource <paramref name="resid"/>, such as "alarm_okButton".
        /// </summary>
        public string GetResourceEntryName(int resid) => ResourceTable.Name(resid);

        #endregion

        #region Nested types

        /// <summary>
        /// Thrown when a resource id or file is not in the app.
        /// </summary>
        public class NotFoundException : System.Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }

        #endregion
    }
}
