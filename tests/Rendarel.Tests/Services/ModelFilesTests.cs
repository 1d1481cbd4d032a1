/*
 * The memory-layout files that the workspace imports from a product package: an ISAI file (ISAIHelper,
 * with CpcoUtils for its types and units), a 2CF file and its 2CT translations.
 */
using System;
using System.IO;
using System.Linq;
using Applica.Cpco;
using File2CFHelper.HighLevel;
using File2CFHelper.HighLevel.CF;
using File2CFHelper.HighLevel.CT;
using ObvaVex.Targeting;
using Pribero.Compiler.DataModel;
using Pribero.Compiler.Helpers;
using Xunit;

namespace Rendarel.Tests.Services
{
    /// <summary>
    /// Each test writes XML text to a temp file, loads it with the library reader and checks that
    /// attributes land in the typed object graph with the expected type, enum member or default.
    /// </summary>
    public class ModelFilesTests
    {
        /// <summary>
        /// A GUID file name gives each call its own path, so repeated calls and tests running side
        /// by side never overwrite one another's files; the extension is kept as given for each
        /// loader.
        /// </summary>
        private static string Write(string extension, string text)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// One element per section the test reads: the register types '5' and '7' are expected to
        /// map to REAL and UDINT, and the uom values '0' and '20' index CpcoUtils.CatsList to give
        /// °C and h.
        /// </summary>
        private const string Isai = @"<i:isai xmlns:i='http://www.pribero.com/pco_os/isai/ixml' swName='Chiller' swVers='2.1'>
  <isai_line><mbslave crc='0a1b2c3d'><dev><p name='SetP' addr='0x1F' offset='4' rows='1' type='5' factor='0.1'/><p name='Hours' addr='0x20' offset='6' rows='2' type='7' factor='1'/></dev></mbslave></isai_line>
  <isai_main><var id='1' name='SetP' type='5' uom='0' w='1'/><exposed id='2' name='Hours' type='7' uom='20' w='0' va='3'/></isai_main>
  <isai_ext extNr='2'><e varId='1' n='SetP' d='Set point'/><e varId='2' n='Hours' d='Working hours'/></isai_ext>
  <isai_mbslave><points><point varId='1' type='4' w='1' readonly='false' f='1' profilesSet='3'/><point varId='2' type='5' w='0'/></points></isai_mbslave>
  <isai_layout><parameters><parameter name='1'><enumerations><enumeration table_type='profile' value='Service'/></enumerations></parameter></parameters></isai_layout>
  <isai_alm><alm actId='2'/></isai_alm>
  <cfield><vars><v id='1' minV='-5' maxVIEEE='AAAgQQ=='><cat id='9'/></v></vars><cats><cat id='9' n='Regulation'/></cats></cfield>
</i:isai>";

        [Fact]
        public void IsaiFileGivesTheModbusLineVariablesTextsPointsAndFieldData()
        {
            // Load takes a path, so the text goes through Write first; a root that is not an ISAI
            // element gives null rather than an exception, as the last assertion checks.
            var isai = ISAIHelper.Load(Write(".xml", Isai));

            Assert.Equal(("Chiller", "2.1"), (isai.swName, isai.swVers));
            // isai_line.Items holds line entries of different types; OfType keeps the Modbus slave
            // line and Single fails the test unless there is exactly one.
            var line = isai.isai_line.Items.OfType<ISAI_ModbusSlaveLineFileItemT>().Single();
            Assert.Equal("0a1b2c3d", line.crc);
            var reg = line.dev.Single().p;
            // The literals 4u and 0.1f give the expected tuple the same element types as offset
            // and factor, so the two tuples compare element by element.
            Assert.Equal(("SetP", "0x1F", 4u, 1, 0.1f), (reg[0].name, reg[0].addr, reg[0].offset, reg[0].rows, reg[0].factor));
            Assert.Equal(new[] { DataKind.REAL, DataKind.UDINT }, reg.Select(r => ISAIHelper.ConvertDataType(r.type)));
            var main = isai.isai_main.Items;
            // The second entry, read from the <exposed> element, is deserialized as the Exposed
            // subtype of the main item list.
            Assert.IsType<ISAI_MainFileItemT_Exposed>(main[1]);
            Assert.Equal(new[] { "°C", "h" }, main.Select(m => CpcoUtils.CatsList[m.uom]));
            // The w values '1' and '0' become the enum members Item1 and Item0, and type '5' read
            // through CpcoUtils.GetVarType gives REAL, like the register type above.
            Assert.Equal((DataKind.REAL, IsaiBoolT.Item1, IsaiBoolT.Item0), (CpcoUtils.GetVarType(main[0].type), main[0].w, main[1].w));
            Assert.Equal("Working hours", isai.isai_ext.e.Single(e => e.varId == "2").d);
            var points = isai.isai_mbslave.points;
            // Optional attributes that are present set their Specified flags: readonly='false'
            // gives readonlySpecified true with readonly__ false, and f='1' gives fSpecified true.
            Assert.Equal((ISAI_PointModbusTypeT.Item4, ISAI_PointWriteT.Item1, true, false, true, "3"), (points[0].type, points[0].w, points[0].readonlySpecified, points[0].readonly__, points[0].fSpecified, points[0].profilesSet));
            // The second point has no readonly, f or profilesSet attribute, so both flags stay
            // false and profilesSet is null.
            Assert.Equal((ISAI_PointWriteT.Item0, false, false, null), (points[1].w, points[1].readonlySpecified, points[1].fSpecified, points[1].profilesSet));
            Assert.Equal((ISAI_LAY_EnumTypeT.profile, "Service"), (isai.isai_layout.parameters[0].enumerations[0].table_type, isai.isai_layout.parameters[0].enumerations[0].value));
            Assert.Equal("2", isai.isai_alm.Items.Single().actId);
            var field = isai.cfield.vars.v.Single();
            // maxVIEEE is base64 text of a float's raw bytes, read with BitConverter in machine
            // byte order and expected to equal 10; the category name is found by matching the
            // variable's cat id '9' against the cats list.
            Assert.Equal(("-5", 10f, "Regulation"), (field.minV, BitConverter.ToSingle(Convert.FromBase64String(field.maxVIEEE), 0), isai.cfield.cats.cat.Single(c => c.id == field.cat[0].id).n));
            Assert.Null(ISAIHelper.Load(Write(".xml", "<notIsai/>")));
        }

        [Fact]
        public void File2CFGivesTheSupervisorPortsAndFile2CTTheTranslations()
        {
            // Load fills this instance from the file rather than returning a new object, so the
            // same cf is queried afterwards.
            var cf = new File2CF();
            cf.Load(Write(".2cf", @"<File2CF><Device HWType='pCO5' FWVer='3.2'/>
  <SVPort Id='7' Crc='0A1B2C3D'>
    <Variable Name='SetP' Index='12' Type='DINT32' RW='RW' Dimension='32' Signed='true' Min='-500' Max='500' Default='200' Category='16' Unit='1'/>
    <Variable Name='Alarm' Index='3' Type='bit' BitPosition='5' MaxRifName='Lim' CustomCategory='Mine' CustomUnit='x'/>
  </SVPort></File2CF>"));

            Assert.Equal(("pCO5", "3.2"), (cf.Device.HWType, cf.Device.FWVer));
            // SVPorts is keyed by the port's Id attribute; only Id 7 exists, and its Crc string is
            // kept exactly as written.
            Assert.False(cf.SVPorts.ContainsKey(8));
            Assert.Equal("0A1B2C3D", cf.SVPorts[7].Crc);
            var set = cf.SVPorts[7].Variables["SetP"];
            // Each numeric attribute of SetP is parsed into its typed property; Type 'DINT32' and
            // RW 'RW' become the SVVarType and SVVarRW members of the same name.
            Assert.Equal((12, SVVarType.DINT32, SVVarRW.RW, 32, true, -500, 500, 200, 16, 1), (set.Index, set.Type, set.RW, set.Dimension, set.Signed, set.Min, set.Max, set.Default, set.Category, set.Unit));
            var alarm = cf.SVPorts[7].Variables["Alarm"];
            // Alarm gives no RW attribute yet reads back SVVarRW.R, its lower-case type 'bit' maps
            // to BIT, and the absent MinRifName stays null.
            Assert.Equal((SVVarType.BIT, SVVarRW.R, 5, "Lim", null, "Mine", "x"), (alarm.Type, alarm.RW, alarm.BitPosition, alarm.MaxRifName, alarm.MinRifName, alarm.CustomCategory, alarm.CustomUnit));

            var ct = new File2CT();
            ct.Load(Write(".2ct", @"<File2CT><Language ISOName='it'><Key Name='SetP'><Translation Id='long' Description='Punto di lavoro'/><Translation Id='short' Description='SetP'/></Key></Language>
  <Language ISOName='en'><Key Name='SetP'><Translation Id='long' Description='Set point'/></Key></Language></File2CT>"));
            // Languages is keyed by ISOName and yields 'it' before 'en', the order they appear in
            // the file.
            Assert.Equal(new[] { "it", "en" }, ct.LanguagesDefinition.Languages.Select(l => l.Value.ISOName));
            // The first translation under the key is the 'long' one, which is listed first in the
            // file.
            Assert.Equal("Punto di lavoro", ct.LanguagesDefinition.Languages["it"].Keys["SetP"].Translations.First().Value.Description);
        }
    }
}
