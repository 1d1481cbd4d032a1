/*
 * Defines the exception AuthenticatePlus throws, with the caller's message, when the detected
 * product is neither 1k nor 2k Plus.
 */
using System;

namespace ObvaVex.Mobile.NFC.NXP.Exceptions
{
    /// <summary>
    /// Thrown to indicate that an exception was thrown because the tag is not a plus type.
    /// </summary>
    public class NotPlusTagException : System.Exception
    {
        public NotPlusTagException() { }
        public NotPlusTagException(string message) : base(message) { }
    }
}
