/*
 * Stand-in for Mono.Android (not served by any registry here): a set of bits.
 */
using System.Collections.Generic;

namespace Java.Util
{
    /// <summary>
    /// A growing set of numbered bits.
    /// </summary>
    public class BitSet : Lang.Object
    {
        #region Fields

        private readonly HashSet<int> bits = new HashSet<int>();

        #endregion

        #region Methods

        /// <summary>
        /// Sets bit <paramref name="bitIndex"/>.
        /// </summary>
        public void Set(int bitIndex) => bits.Add(bitIndex);

        /// <summary>
        /// Whether bit <paramref name="bitIndex"/> is set.
        /// </summary>
        public bool Get(int bitIndex) => bits.Contains(bitIndex);

        #endregion
    }
}
