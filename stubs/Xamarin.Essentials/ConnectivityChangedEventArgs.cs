/*
 * Stand-in for the Android build of Xamarin.Essentials: what a connectivity change tells.
 */
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// A change of the device's connectivity.
    /// </summary>
    public class ConnectivityChangedEventArgs : EventArgs
    {
    }
}
