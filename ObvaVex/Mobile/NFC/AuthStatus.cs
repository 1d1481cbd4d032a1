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
        /// Protection status not readable: the tag offers no password management (NTAG I2C names)
        /// </summary>
        Unknown = Disabled,

        /// <summary>
        /// Indicates that the tag isn't password protected
        /// </summary>
        Unprotected,

        /// <summary>
        /// Not protected: AUTH0 above the user memory; given to Auth it sets a password (NTAG I2C and adapter names)
        /// </summary>
        Contraprotected = Unprotected,
        NotProtected = Unprotected,

        /// <summary>
        /// Indicates that the tag is authenticated with the password
        /// </summary>
        Authenticated,

        /// <summary>
        /// Indicates that the tag is protected with password in Write access
        /// </summary>
        Protected_W,

        /// <summary>
        /// Password protected in write access (NTAG I2C and adapter names)
        /// </summary>
        PasswordProtected = Protected_W,
        PwdWriteLabel = Protected_W,
        
        /// <summary>
        /// Indicates that the tag is protected with password in Read Write access
        /// </summary>
        Protected_RW,

        /// <summary>
        /// Password protected in read write access (NTAG I2C and adapter names)
        /// </summary>
        Weakprotected = Protected_RW,
        PwdWriteLabelUpper = Protected_RW,

        /// <summary>
        /// Indicates that the tag is protected with password in Write access in both Memory and SRAM areas
        /// </summary>        
        Protected_W_SRAM,

        /// <summary>
        /// Password protected in write access, also on the I2C side (NTAG I2C and adapter names)
        /// </summary>
        Permanent = Protected_W_SRAM,
        PwdWriteLabelLower = Protected_W_SRAM,

        /// <summary>
        /// Indicates that the tag is protected with password in Read Write access in both Memory and SRAM areas
        /// </summary>
        Protected_RW_SRAM,

        /// <summary>
        /// Password protected in read write access, also on the I2C side (NTAG I2C and adapter names)
        /// </summary>
        HighSecurity = Protected_RW_SRAM,
        PwdLock = Protected_RW_SRAM,

        /// <summary>
        /// Given to Auth, removes the password protection of the tag
        /// </summary>
        Protected,
        PwdRemoved = Protected
    }
}
