/*
 * Stand-in for Mono.Android (not served by any registry here): saved instance state.
 */
using System.Collections.Generic;

namespace Android.OS
{
    /// <summary>
    /// A bag of saved state handed to an activity when it is created (and a fragment's arguments).
    /// </summary>
    public class Bundle
    {
        #region Fields

        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        #endregion

        #region Methods

        /// <summary>
        /// Keeps <paramref name="value"/> under <paramref name="key"/>.
        /// </summary>
        public void PutString(string key, string value) => strings[key] = value;

        /// <summary>
        /// The text kept under <paramref name="key"/>, or null.
        /// </summary>
        public string GetString(string key) => strings.TryGetValue(key, out var value) ? value : null;

        #endregion
    }
}
