namespace Rendarel.Modbus
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using ObvaVex;
    using ObvaVex.Modbus.Device;
    using Resources;
    using ObvaVex.Utils;

    /// <summary>
    /// Gestore del bootloader via Modbus.
    /// </summary>
    public class BootLoaderManager
    {
        #region Public Constants

        /// <summary>
        /// Indirizzo modbus dello slave.
        /// </summary>
        public const int ModbusSlaveAddress = 1;

        /// <summary>
        /// Codice hardware del bootloader.
        /// </summary>
        public const ushort BootLoaderHWCode = 489;
        #endregion

        #region Private Constants

        /// <summary>
        /// Nome del file di header per l'aggiornamento del firmware.
        /// </summary>
        private const string HeaderFilename = "header.ini";

        /// <summary>
        /// Tempo di attesa in millisecondi necessario al riavvio del dispositivo.
        /// </summary>
        private const int RebootMaxTime = 3000;
        #endregion

        #region Public Constructors

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="BootLoaderManager"/>.
        /// </summary>
        /// <param name="modbusMaster">Interfaccia dell'host.</param>
        public BootLoaderManager(ModbusMaster modbusMaster)
        {
            this.ModbusMaster = modbusMaster;
        }
        #endregion

        #region Private Properties

        private ModbusMaster ModbusMaster { get; }
        #endregion

        #region Public Events

        /// <summary>
        /// Evento per segnalare l'avanzamento dell'aggiornamento in termini di dimensioni raggiunte.
        /// </summary>
        public event EventHandler<BootLoaderProgressEventArgs> Progress;
        #endregion

        #region Public Methods

        /// <summary>
        /// Avvia il gestore del bootloader.
        /// </summary>
        /// <param name="archivePath">Percorso dell'archivio.</param>
        /// <param name="archiveFilename">Nome file dell'archivio.</param>
        public BootLoaderProcedureOutcome Start(string archivePath, string archiveFilename)
        {
            var headerFile = this.GetFilePathCaseInsensitive(archivePath, HeaderFilename);
            if (!File.Exists(headerFile))
            {
                return Abort(OperationResponse.Error, RendarelStrings.FirmwareUpdateHeader);
            }

            var header = new BootPackHeader();

            // Estrae l'header dell'archivio:
            try
            {
                var iniHeader = new INIFile(headerFile);
                var headerResponse = header.Load(iniHeader);
                if (headerResponse != null || header.AREA == null)
                {
                    return Abort(OperationResponse.Error, RendarelStrings.FirmwareUpdateParseHeader + ": " + headerResponse);
                }
            }
            catch
            {
                return Abort(OperationResponse.Error, RendarelStrings.FirmwareUpdateParseHeader ?? "");
            }

            // Entra in bootloader:
            var bmResponse = this.ExecuteMessage<BootModeManagementResponse>(new BootModeManagementRequest(StatusBootType.EnterInBootloader));
            if (bmResponse == null)
            {
                return Abort(OperationResponse.Error, RendarelStrings.FirmwareUpdateCannotBootmode);
            }

            var cc = this.ControlCheck(RebootMaxTime);
            if (cc != OperationResponse.Ok)
            {
                return Abort(cc, RendarelStrings.FirmwareUpdateCannotBootmode);
            }

            // Impedisce la scrittura su device differenti:
            var sidResponse = ModbusManager.ReportSlaveID(this.ModbusMaster, ModbusSlaveAddress);
            if (sidResponse == null)
            {
                return Abort(OperationResponse.Error, RendarelStrings.CommunicationError);
            }

            if (sidResponse.Data.HWCode != BootLoaderHWCode)
            {
                return Abort(OperationResponse.Error, RendarelStrings.FirmwareUpdateCannotBootmode);
            }

            if (!header.MACHINE_TYPE.Contains(sidResponse.Data.MachineType))
            {
                return Abort(OperationResponse.Error, RendarelStrings.FirmwareUpdateWrongMachine + " - MACHINE_TYPE");
            }

            if (!header.HW_CODE.Contains(sidResponse.Data.HWCode))
            {
                return Abort(OperationResponse.Error, RendarelStrings.FirmwareUpdateWrongMachine + " - HW_CODE");
            }

            // Avvia la procedura di upload discriminando la versione del device al momento del get slave id:
            var doUpload = this.DoUpload(sidResponse, header, archivePath);
            if (doUpload.Response != OperationResponse.Ok)
            {
                return doUpload;
            }

            // Uscita da bootloader:
            var exitBootLoader = this.ExecuteMessage<BootModeManagementResponse>(new BootModeManagementRequest(StatusBootType.ExitFromBootloader));
            if (exitBootLoader == null || exitBootLoader.StatusBoot != StatusBootType.ExitFromBootloader)
            {
                return Abort(OperationResponse.Custom, RendarelStrings.ErrorPleaseRebootAndCheck);
            }

            return BootLoaderProcedureOutcome.SUCCESS;
        }
        #endregion

        #region Private Methods
        #region DoUpload()
        /// <summary>
        /// Avvia il processo di upload dei dati del firmware.
        /// </summary>
        /// <param name="slaveIDResponse">Risposta del dispositivo.</param>
        /// <param name="header">Intestazione del firmware da caricare.</param>
        /// <param name="archivePath">Percorso dell'archivio.</param>
        private BootLoaderProcedureOutcome DoUpload(ModbusReportSlaveResponse slaveIDResponse, BootPackHeader header, string archivePath)
        {
            var response = this.ControlCheck(RebootMaxTime);
            if (response != OperationResponse.Ok)
            {
                return Abort(response, RendarelStrings.CommunicationError);
            }

            for (var areaIndex = 0; areaIndex < header.AREA.Length; areaIndex++)
            {
                var area = header.AREA[areaIndex];

                // Setta l'area di intervento:
                var sta = this.ExecuteMessage<SelectTheAreaResponse>(new SelectTheAreaRequest(area.AREAVAL));
                if (sta == null || sta.Area != area.AREAVAL)
                {
                    return Abort(OperationResponse.Error, RendarelStrings.CommunicationError);
                }

                // Ottiene le informazioni sul protocollo:
                var pc = this.ExecuteMessage<ProtocolCapabilityResponse>(new ProtocolCapabilityRequest());
                if (pc == null)
                {
                    return Abort(OperationResponse.Error, RendarelStrings.CommunicationError);
                }

                // Attende il tempo necessario al dispositivo per accettare le successive richieste:
                var rts = this.ExecuteMessage<RequestToSendResponse>(new RequestToSendRequest());

                if (rts == null)
                {
                    return Abort(OperationResponse.Error, RendarelStrings.CommunicationError);
                }

                // Discriminazione delle versioni dei device - se la release del dispositivo è maggiore o
                // uguale a 1.0.0, allora non si considera il tempo di attesa fornito dal device in fase di
                // RequestToSend. A partire dalla versione 1.0.0 il device è stato reso più veloce
                // processando ogni singola operazione quasi immediatamente, permettendo una procedura
                // di upload decisamente più veloce accettando nuove richieste prima del previsto
                if (slaveIDResponse.Data.FWRelease < 100)
                {
                    rts.Time = RebootMaxTime;
                }

                if (rts.Time > 0)
                {
                    response = this.ControlCheck(rts.Time);
                    if (response != OperationResponse.Ok)
                    {
                        return Abort(response, RendarelStrings.CommunicationError);
                    }
                }

                // Per ogni file della release:
                foreach (var file in area.FILES)
                {
                    // Legge il file dal pacchetto (questo pacchetto sarà unico - nessun problema di
                    // prestazioni in questo passaggio):
                    var data = this.GetDataFromFile(archivePath, file.FILENAME);
                    if (data == null)
                    {
                        return Abort(OperationResponse.Error, RendarelStrings.FileNotFound + " \"" + file.FILENAME + "\"");
                    }

                    // Effettua l'upload di ciascun segmento:
                    var segmentRemainingBytes = 0;

                    while (segmentRemainingBytes < data.Length)
                    {
                        // Quanti bytes del file sono rimasti?
                        var nByteInRX = (int)Math.Min(data.Length - segmentRemainingBytes, pc.MaxNByteInRX);

                        // Costruisce la richiesta indicando il numero di byte da inviare e l'indirizzo dei dati.
                        // Estrae dalla release solo i dati rimanenti, mentre omette i dati già inviati:
                        var sds = new SendDataSegmentRequest(file.OFFSET + ((uint)segmentRemainingBytes), data.ToArray(), segmentRemainingBytes, nByteInRX);
                        if (area.SKIP_FF && sds.IsDataFF)
                        {
                            // se il segmento è FF e il firmware desidera saltare la sezione, ignora il seguente
                            // step
                        }
                        else
                        {
                            // Invia i dati:
                            var sdsResponse = this.ExecuteMessage<SendDataSegmentResponse>(sds);

                            // Il dispositivo aspetta di ricevere il messaggio completo (includendo il CRC).
                            // In caso di malfunzionamenti, oppure a causa di interferenze, il messaggio potrebbe
                            // risultare mal formattato a causa di errori CRC. Per ovviare a questo problema si
                            // ripete il messaggio finchè non si riceve una risposta corretta.
                            var retryNaivelyCounter = 0;
                            if (slaveIDResponse.Data.FWRelease >= 100)
                            {
                                while (retryNaivelyCounter < 3 &&
                                    sdsResponse != null && !ArrayExtensions.EqualTo(sdsResponse.MessageFrame.Slice(3, 4), sds.MessageFrame.Slice(3, 4)))
                                {
                                    sdsResponse = this.ExecuteMessage<SendDataSegmentResponse>(sds);
                                    retryNaivelyCounter++;
                                }
                            }

                            if (sdsResponse == null || sdsResponse.NOfByte != nByteInRX || retryNaivelyCounter >= 3)
                            {
                                return Abort(OperationResponse.Error, RendarelStrings.CommunicationError);
                            }

                            if (sdsResponse.Time > 0)
                            {
                                response = this.ControlCheck(sdsResponse.Time);
                                if (response != OperationResponse.Ok)
                                {
                                    return Abort(response, RendarelStrings.CommunicationError);
                                }
                            }
                        }

                        segmentRemainingBytes += nByteInRX;

                        // Avanzamento:
                        this.OnProgress(data.Length, segmentRemainingBytes);
                    }
                }
            }

            // Notifica il termine del trasferimento dati:
            var sdrResponse = this.ExecuteMessage<StopDataResponse>(new StopDataRequest());
            if (sdrResponse == null)
            {
                return Abort(OperationResponse.Error, RendarelStrings.CommunicationError);
            }

            response = this.ControlCheck(RebootMaxTime);
            if (response != OperationResponse.Ok)
            {
                return Abort(response, RendarelStrings.CommunicationError);
            }

            // Per ogni area della release:
            foreach (var area in header.AREA)
            {
                response = this.ControlCheck(RebootMaxTime);
                if (response != OperationResponse.Ok)
                {
                    return Abort(response, RendarelStrings.CommunicationError);
                }

                uint crc = 0;

                if (area.CRC_RESULT.StartsWith("0x"))
                {
                    crc = uint.Parse(area.CRC_RESULT.Substring(2), NumberStyles.HexNumber);
                }
                else
                {
                    crc = uint.Parse(area.CRC_RESULT);
                }

                // Effettua la procedura di check sul crc per ciascun area attraverso i dati salvati nel
                // device durante il trasferimento:
                var cardResponse = this.ExecuteMessage<GetCRCDefinedAreaResponse>(new CRCDefinedAreaRequest(area.CRC_TYPE));

                // Verifica se il CRC ottenuto sia corretto
                if (cardResponse == null || !cardResponse.Compare(crc))
                {
                    // Restituisce gli errori CRC come tali solo su dispositivi con release 1.0.0 e successive,
                    // mentre gli stessi errori vengono segnalati con una richiesta di riavvio su dispositivi
                    // precedenti:
                    return slaveIDResponse.Data.FWRelease >= 100 ?
                               Abort(OperationResponse.Error, RendarelStrings.ErrorCRC) :
                               Abort(OperationResponse.Custom, RendarelStrings.ErrorPleaseRebootAndCheck);
                }
            }

            return BootLoaderProcedureOutcome.SUCCESS;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Ottiene il percorso di un file il cui nome corrisponde a <paramref name="filename"/> senza
        /// distinguere maiuscole e minuscole. Può essere restituito il percorso completo o il solo nome del file.
        /// </summary>
        /// <param name="path">Percorso.</param>
        /// <param name="filename">Nome del file da cercare.</param>
        /// <param name="returnFullPath">Booleano che indica se restituire il percorso completo.</param>
        /// <returns>Percorso del file richiesto.</returns>
        private string GetFilePathCaseInsensitive(string path, string filename, bool returnFullPath = true)
        {
            try
            {
                var result = Directory
                             .EnumerateFiles(path)
                             .FirstOrDefault(f => Path.GetFileName(f).ToLower() ==
                                             filename.ToLower());

                return returnFullPath ? result : Path.GetFileName(result);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Ottiene l'array di byte senza tener conto del case-sensivity.
        /// </summary>
        /// <param name="archivePath">Percorso dell'archivio.</param>
        /// <param name="filename">Nome del file da estrarre.</param>
        /// <returns>Dati estratti dal file.</returns>
        private byte[] GetDataFromFile(string archivePath, string filename)
        {
            filename = this.GetFilePathCaseInsensitive(archivePath, filename);
            return !File.Exists(filename) ? null : File.ReadAllBytes(filename);
        }

        /// <summary>
        /// Esegue un messaggio verso il dispositivo e restituisce la corrispondente risposta.
        /// </summary>
        /// <typeparam name="T">Risposta che è attesa dal messaggio di richiesta.</typeparam>
        /// <param name="request">Messaggio da inviare.</param>
        /// <returns>Messaggio di risposta.</returns>
        private T ExecuteMessage<T>(BootLoaderMessage request)
            where T : BootLoaderMessage, new()
        {
            var transactionId = request.MessageFrame[2];

            try
            {
                T response = this.ModbusMaster.ExecuteCustomMessage<T>(request);
                if (response.MessageFrame[2] == transactionId)
                {
                    return response;
                }
            }
            catch
            {
                // ignored
            }

            return default(T);
        }

        /// <summary>
        /// Procedura di polling utile per controllare la teardown del dispositivo modbus.
        /// </summary>
        /// <param name="timeout">Tempo di attesa in ms.</param>
        /// <returns>Risultato della procedura di polling.</returns>
        private OperationResponse ControlCheck(uint timeout)
        {
            TaskUtils.Delay((int)timeout);
            ControlCheckResponse cardResponse = this.ExecuteMessage<ControlCheckResponse>(new ControlCheckRequest());
            if (cardResponse == null)
            {
                return OperationResponse.Error;
            }

            if (cardResponse.Time > 0)
            {
                return this.ControlCheck(cardResponse.Time);
            }

            return OperationResponse.Ok;
        }

        /// <summary>
        /// Interrompe manualmente le operazioni del bootloader e restituisce l'outcome con il messaggio
        /// e il parametro di response da visualizzare.
        /// </summary>
        /// <param name="response">Esito delle operazioni.</param>
        /// <param name="message">Messaggio di errore.</param>
        /// <returns>Outcome delle operazioni bootloader.</returns>
        private BootLoaderProcedureOutcome Abort(OperationResponse response, string message)
        {
            return new BootLoaderProcedureOutcome { Message = message, Response = response };
        }

        /// <summary>
        /// Invia l'evento di progress all'esterno.
        /// </summary>
        /// <param name="totalBytes">Numero totale di bytes da inviare al dispositivo.</param>
        /// <param name="uploadedBytes">Numero di bytes correntemente inviati al dispositivo.</param>
        private void OnProgress(int totalBytes, int uploadedBytes)
        {
            this.Progress?.Invoke(
                this,
                new BootLoaderProgressEventArgs { TotalBytes = totalBytes, UploadedBytes = uploadedBytes });
        }
        #endregion
        #endregion

        #region Nested Types
        /// <summary>
        /// Rappresenta l'evento di connessione e di upload del firmware nel BootLoader.
        /// </summary>
        public class BootLoaderProgressEventArgs
        {
            /// <summary>
            /// Ottiene i bytes totali da inviare al dispositivo.
            /// </summary>
            public int TotalBytes;

            /// <summary>
            /// Ottiene i bytes già inviati al dispositivo.
            /// </summary>
            public int UploadedBytes;
        }
        #endregion
    }
}
