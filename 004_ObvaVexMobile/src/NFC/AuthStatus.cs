namespace ObvaVex.Mobile.NFC
{
    /// <summary>
    /// Tag Authentication status
    /// </summary>
    public enum AuthStatus
    {
        /// <summary>
        /// Authentication disabled
        /// </summary>
        Disabled = 0,

        /// <summary>
        /// Indicates that the tag isn't password protected
        /// </summary>
        Unprotected,

        /// <summary>
        /// Indicates that the tag is authenticated with the password
        /// </summary>
        Authenticated,

        /// <summary>
        /// Indicates that the tag is protected with password in Write access
        /// </summary>
        Protected_W,
        
        /// <summary>
        /// Indicates that the tag is protected with password in Read Write access
        /// </summary>
        Protected_RW,

        /// <summary>
        /// Indicates that the tag is protected with password in Write access in both Memory and SRAM areas
        /// </summary>        
        Protected_W_SRAM,

        /// <summary>
        /// Indicates that the tag is protected with password in Read Write access in both Memory and SRAM areas
        /// </summary>
        Protected_RW_SRAM
    }
}
