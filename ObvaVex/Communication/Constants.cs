/*
 * Settings of the communication layer.
 */
namespace ObvaVex.Communication
{
    public static class Constants
    {
        /// <summary>
        /// Gets or sets the folder of the communication logs
        /// </summary>
        public static string PathLogSerial { get; set; }
    }
}
