/*
 * Holds an intent to be started for a result and derives its request code from that intent,
 * rejecting a null intent.
 */
using System;
using Android.Content;

namespace ObvaVex.Mobile.Activities.Utils
{
    public class StartIntentRequest
    {
        public Intent Intent { get; private set; }
        public int RequestCode { get; private set; }

        public StartIntentRequest(Intent intent)
        {
            if (intent == null)
            {
                throw new ArgumentNullException(nameof(intent));
            }

            this.Intent = intent;
            // Keeps the upper 16 bits of the hash code, giving 0 to 65535; a hash of 0x12345678
            // yields 0x1234.
            this.RequestCode = (intent.GetHashCode() >> 16) & 0xFFFF;
        }
    }
}
