/* Gives the POSIX TZ string of a time zone, the form in which a device learns its zone. */
using System;

namespace ObvaVex.Services
{
    /// <summary>
    /// Converts time zones to POSIX TZ strings
    /// </summary>
    public interface IPosixZoneService
    {
        /// <summary>
        /// Gets the POSIX TZ string of the zone, e.g. "&lt;+01&gt;-1&lt;+02&gt;,M3.5.0,M10.5.0/3"
        /// </summary>
        string GetPosixString(TimeZoneInfo zone);
    }
}
