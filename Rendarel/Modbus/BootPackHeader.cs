namespace Rendarel.Modbus
{
    using System;
    using System.Linq;
    using ObvaVex.Utils;

    /// <summary>
    /// Rappresenta l'header del firmware in aggiornamento.
    /// </summary>
    internal class BootPackHeader
    {
        #region Public Properties

        /// <summary>
        /// Elenco di MACHINE_TYPE.
        /// </summary>
        public ushort[] MACHINE_TYPE { get; private set; }

        /// <summary>
        /// Elenco dei HW_CODE.
        /// </summary>
        public ushort[] HW_CODE { get; private set; }

        /// <summary>
        /// Numero di aree.
        /// </summary>
        public int NUM_AREA { get; private set; }

        /// <summary>
        /// Chiave crittografica.
        /// </summary>
        public string CRYPTOGRAPHIC_KEY { get; private set; }

        /// <summary>
        /// Array di aree.
        /// </summary>
        public Area[] AREA { get; private set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Carica l'intestazione del firmware.
        /// </summary>
        /// <param name="INIHeader">File di intestazione del firmware.</param>
        /// <returns>Esito della procedura di caricamento del firmware.</returns>
        public string Load(INIFile INIHeader)
        {
            string fieldName = null;
            try
            {
                // Nella sezione INFO sono presenti i dati realtivi a machine type e hw code.
                // Ognuno di essi possiede un numero di elementi a priori non determinato.
                const string mainSection = "INFO";
                fieldName = "MACHINE_TYPE";
                var machineTypes = INIHeader.GetField<string>(mainSection, "MACHINE_TYPE", null)?.Split(',');
                this.MACHINE_TYPE = machineTypes?.Select(s => s.StartsWith("0x") ? Convert.ToUInt16(s, 16) : Convert.ToUInt16(s, 10)).ToArray();
                if (this.MACHINE_TYPE == null)
                {
                    return "Unable to read: " + fieldName;
                }

                fieldName = "HW_CODE";
                var hwCodes = INIHeader.GetField<string>(mainSection, "HW_CODE", null)?.Split(',');
                this.HW_CODE = hwCodes?.Select(s => s.StartsWith("0x") ? Convert.ToUInt16(s, 16) : Convert.ToUInt16(s, 10)).ToArray();
                if (this.HW_CODE == null)
                {
                    return "Unable to read: " + fieldName;
                }

                // Valida il numero di aree
                fieldName = "NUM_AREA";
                var numArea = INIHeader.GetField<string>(mainSection, "NUM_AREA", "0xFFFFFFFF");
                this.NUM_AREA = numArea.StartsWith("0x") ? Convert.ToInt32(numArea, 16) : INIHeader.GetField<int>(mainSection, "NUM_AREA", -1);
                if (this.NUM_AREA <= 0 || this.NUM_AREA > 200)
                {
                    return "Unable to read: " + fieldName;
                }

                fieldName = "CRYPTOGRAPHIC_KEY";
                this.CRYPTOGRAPHIC_KEY = INIHeader.GetField<string>(mainSection, "CRYPTOGRAPHIC_KEY", null);

                // Imposta la dimensione dell'area (numero delle sezioni dell'header):
                this.AREA = new Area[this.NUM_AREA];

                // Per ciascuna sezione che può essere aggiornata:
                for (var areaIndex = 1; areaIndex <= this.NUM_AREA; areaIndex++)
                {
                    fieldName = "AREA";

                    // Seleziona l'area corrente:
                    var area = $"AREA{areaIndex}";

                    string numFile = INIHeader.GetField<string>(area, "NUMFILE", null);
                    string areaValue = INIHeader.GetField<string>(area, "AREAVAL", null);
                    string release = INIHeader.GetField<string>(area, "RELEASE", null);
                    string crcType = INIHeader.GetField<string>(area, "CRC_TYPE", null);

                    int numFileValue = numFile.StartsWith("0x") ? Convert.ToInt32(numFile, 16) : INIHeader.GetField<int>(area, "NUMFILE", 0);
                    var _area = new Area
                    {
                        SKIP_FF = INIHeader.GetField<bool>(area, "SKIP_FF", false),
                        NUMFILE = numFileValue,
                        AREAVAL = areaValue.StartsWith("0x") ? Convert.ToUInt16(areaValue, 16) : INIHeader.GetField<ushort>(area, "AREAVAL", 0),
                        SIGNATURE = INIHeader.GetField<string>(area, "SIGNATURE", null),
                        RELEASE = release.StartsWith("0x") ? Convert.ToUInt32(release, 16) : INIHeader.GetField<uint>(area, "RELEASE", 0),
                        FILES = new AreaFile[numFileValue],
                        CRC_TYPE = (CRCAreaType)(crcType.StartsWith("0x") ? Convert.ToInt32(crcType, 16) : INIHeader.GetField<int>(area, "CRC_TYPE", 0)),
                        CRC_RESULT = INIHeader.GetField<string>(area, "CRC_RESULT", null),
                    };
                    fieldName = "REGION FILES";

                    // Per ciascun file all'interno dell'aerea descritta nell'indirizzo:
                    for (var fileIndex = 1; fileIndex <= _area.NUMFILE; fileIndex++)
                    {
                        string offset = INIHeader.GetField<string>(area, $"OFFSET{fileIndex}", null);
                        _area.FILES[fileIndex - 1] = new AreaFile();
                        _area.FILES[fileIndex - 1].FILENAME = INIHeader.GetField<string>(area, $"FILENAME{fileIndex}", null);
                        _area.FILES[fileIndex - 1].OFFSET = offset.StartsWith("0x") ? Convert.ToUInt32(offset, 16) : INIHeader.GetField<uint>(area, $"OFFSET{fileIndex}", 0);
                    }

                    this.AREA[areaIndex - 1] = _area;
                }
            }
            catch
            {
                return "Unable to read: " + fieldName;
            }

            return null;
        }
        #endregion

        #region Nested Types

        /// <summary>
        /// Rappresenta l'area di intervento su uno o più dispositivi.
        /// </summary>
        public class Area
        {
            /// <summary>
            /// Booleno per indicare di saltare o meno i valori a FF.
            /// </summary>
            public bool SKIP_FF;

            /// <summary>
            /// Numero di file presenti nella release.
            /// </summary>
            public int NUMFILE;

            /// <summary>
            /// Valore dell'Area.
            /// </summary>
            public ushort AREAVAL;

            /// <summary>
            /// Signature dell'area.
            /// </summary>
            public string SIGNATURE;

            /// <summary>
            /// Release dell'area.
            /// </summary>
            public uint RELEASE;

            /// <summary>
            /// Tipo di CRC dell'area.
            /// </summary>
            public CRCAreaType CRC_TYPE;

            /// <summary>
            /// CRC dell'area.
            /// </summary>
            public string CRC_RESULT;

            /// <summary>
            /// Elenco dei file da aggiornare nell'area.
            /// </summary>
            public AreaFile[] FILES;
        }

        /// <summary>
        /// Tipologia di file da aggiornare.
        /// </summary>
        public class AreaFile
        {
            /// <summary>
            /// Nomne del file.
            /// </summary>
            public string FILENAME;

            /// <summary>
            /// Offset dei dati in memoria.
            /// </summary>
            public uint OFFSET;
        }
        #endregion
    }
}
