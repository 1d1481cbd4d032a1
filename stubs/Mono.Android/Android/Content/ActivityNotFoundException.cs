/*
 * Stand-in for Mono.Android (not served by any registry here): no activity for an intent.
 */
using System;

namespace Android.Content
{
    /// <summary>
    /// Thrown when no activity answers an intent.
    /// </summary>
    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }
}
