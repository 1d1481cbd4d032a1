/*
 * Stand-in for Mono.Android (not served by any registry here): the base of typed list adapters.
 */
namespace Android.Widget
{
    /// <summary>
    /// An adapter whose rows are items of <typeparamref name="T"/>.
    /// </summary>
    public abstract class BaseAdapter<T> : BaseAdapter
    {
        /// <summary>
        /// The item of row <paramref name="position"/>.
        /// </summary>
        public abstract T this[int position] { get; }
    }
}
