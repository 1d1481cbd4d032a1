/*
 * Event data carrying two flags: whether the tag is authenticated and whether it is password
 * protected. Both are fixed at construction and exposed read-only.
 */
using System;

namespace ObvaVex.Mobile.NFC.Events
{
    public class AuthenticationEventArg : EventArgs
    {
        private bool isAuthenticated;
        private bool isPasswordProtected;

        public bool IsAuthenticated
        {
            get { return this.isAuthenticated; }
        }

        public bool IsPasswordProtected
        {
            get { return this.isPasswordProtected; }
        }

        public AuthenticationEventArg(bool isAuthenticated, bool isPasswordProtected)
        {
            this.isAuthenticated = isAuthenticated;
            this.isPasswordProtected = isPasswordProtected;
        }
    }
}
