/*
 * Stand-in for Mono.Android (not served by any registry here): flags of an intent.
 */
using System;

namespace Android.Content
{
    /// <summary>
    /// How an activity is started and what it may do with the intent's data.
    /// </summary>
    [Flags]
    public enum ActivityFlags
    {
        /// <summary>The started activity may read the data URI.</summary>
        GrantReadUriPermission = 0x1,

        /// <summary>The activities above the started one in its task are closed.</summary>
        ClearTop = 0x4000000,

        /// <summary>The activity starts a task of its own.</summary>
        NewTask = 0x10000000,
    }
}
