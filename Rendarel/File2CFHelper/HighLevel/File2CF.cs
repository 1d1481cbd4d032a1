/*
 * A 2CF file: the commissioning description of a pCO controller application, read as XML:
 *   <File2CF>
 *     <Device HWType="…" FWVer="…"/>
 *     <SVPort Id="7" Crc="0A1B2C3D">            (Id: layout id reported by the device; Crc: hex text)
 *       <Variable Name="…" Index="12" Type="DINT32" RW="RW" …/>   (attributes: see SVVariable)
 *     </SVPort>
 *   </File2CF>
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using File2CFHelper.HighLevel.CF;

namespace File2CFHelper.HighLevel
{
    /// <summary>
    /// Content of a 2CF file
    /// </summary>
    public class File2CF
    {
        /// <summary>
        /// Gets the device the application runs on
        /// </summary>
        public CFDevice Device { get; private set; } = new CFDevice();

        /// <summary>
        /// Gets the supervisor ports, by layout id
        /// </summary>
        public Dictionary<ushort, SVPort> SVPorts { get; } = new Dictionary<ushort, SVPort>();

        /// <summary>
        /// Reads the file; a malformed one throws
        /// </summary>
        public void Load(string path)
        {
            var root = XDocument.Load(path).Root;
            var device = root.Element("Device");
            Device = new CFDevice { HWType = (string)device?.Attribute("HWType"), FWVer = (string)device?.Attribute("FWVer") };
            SVPorts.Clear();
            foreach (var port in root.Elements("SVPort"))
            {
                SVPorts.Add((ushort)(uint)port.Attribute("Id"), new SVPort
                {
                    Crc = (string)port.Attribute("Crc"),
                    Variables = port.Elements("Variable").Select(SVVariable.Read).ToDictionary(variable => variable.Name)
                });
            }
        }
    }
}
