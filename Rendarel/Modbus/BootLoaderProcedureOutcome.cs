namespace Rendarel.Modbus
{
    /// <summary>
    /// Rappresenta un esito di esecuzione da parte del BootLoader.
    /// </summary>
    public class BootLoaderProcedureOutcome
    {
        #region Public Fields

        /// <summary>
        /// Esito del bootloader.
        /// </summary>
        public OperationResponse Response;

        /// <summary>
        /// Messaggio d'errore in caso di errore.
        /// </summary>
        public string Message;
        #endregion

        /// <summary>
        /// Outcome di successo.
        /// </summary>
        public static BootLoaderProcedureOutcome SUCCESS = new BootLoaderProcedureOutcome { Response = OperationResponse.Ok };
    }
}
