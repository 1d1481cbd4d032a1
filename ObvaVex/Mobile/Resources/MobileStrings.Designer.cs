namespace ObvaVex.Mobile.Resources {
    using System;
    
    
    /// <summary>
    ///   Una classe di risorse fortemente tipizzate per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder.
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen.
    // utilizzando l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class MobileStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MobileStrings() {
        }
        
        /// <summary>
        ///   Restituisce la cache dell'istanza ResourceManager utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObvaVex.Mobile.Resources.MobileStrings", typeof(MobileStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse tramite questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Authentication RRT AuthOP custom commands are not supported. Manufacturer code: 04.
        /// </summary>
        public static string AuthOperationNotSupportedException {
            get {
                return ResourceManager.GetString("AuthOperationNotSupportedException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Error Reading byte.
        /// </summary>
        public static string ByteReadError {
            get {
                return ResourceManager.GetString("ByteReadError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cancel.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unable to connect with selected tag any more.
        /// </summary>
        public static string CannotConnectToTagException {
            get {
                return ResourceManager.GetString("CannotConnectToTagException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unable to get Nfc V tag from selected tag.
        /// </summary>
        public static string CannotGetNfcVFromTag {
            get {
                return ResourceManager.GetString("CannotGetNfcVFromTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unable to complete request the data if too long for tag.
        /// </summary>
        public static string DataTooLongException {
            get {
                return ResourceManager.GetString("DataTooLongException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Max Retry Exception.
        /// </summary>
        public static string MaxRetryException {
            get {
                return ResourceManager.GetString("MaxRetryException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Mifare Ultralight is not connected.
        /// </summary>
        public static string MifareUltralightNotConnectedError {
            get {
                return ResourceManager.GetString("MifareUltralightNotConnectedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Please touch a NFC V tag.
        /// </summary>
        public static string NfcVTagNotConnectedError {
            get {
                return ResourceManager.GetString("NfcVTagNotConnectedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a No.
        /// </summary>
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a NFCTech.
        /// </summary>
        public static string NoNFCSupportTechsList {
            get {
                return ResourceManager.GetString("NoNFCSupportTechsList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a NFCTag.
        /// </summary>
        public static string NoNFCTag {
            get {
                return ResourceManager.GetString("NoNFCTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Ok.
        /// </summary>
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Page Fault.
        /// </summary>
        public static string PageFaultException {
            get {
                return ResourceManager.GetString("PageFaultException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Requesting to read {0} bytes from position {1}.
        /// </summary>
        public static string RequestToReadNBytesFromPos {
            get {
                return ResourceManager.GetString("RequestToReadNBytesFromPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Authentication by sector is not supported. Manufacturer code: 04.
        /// </summary>
        public static string SectorNotSupportedException {
            get {
                return ResourceManager.GetString("SectorNotSupportedException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Select All.
        /// </summary>
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unable to get Mifare Ultralight tag from selected tag.
        /// </summary>
        public static string UnableToGetMifareUltralight {
            get {
                return ResourceManager.GetString("UnableToGetMifareUltralight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unable to complete request since the byte[] array length is not correct for this tag.
        /// </summary>
        public static string WrongLengthException {
            get {
                return ResourceManager.GetString("WrongLengthException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Yes.
        /// </summary>
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
