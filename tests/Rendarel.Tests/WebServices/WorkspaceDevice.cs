/*
 * Test helper: a controller stand-in holding a small project (Setpoint, a holding register with a
 * unit; Run, a coil; Mode, a multistate register; one profile "Service"; an English text), and its
 * local content (manifest and multistate labels), connected over Modbus TCP and loaded into the
 * registered WorkspaceDesignerViewModel as the app does: TargetsManager.AddTarget of a RuntimeTarget
 * over a LegacyCommMaster.
 */
using System;
using System.Formats.Tar;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Controller;
using Newtonsoft.Json;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Communication;
using ObvaVex.Targeting;
using ObvaVex.Targeting.BusinessModels;
using ObvaVex.Targeting.Services;
using Rendarel.Legacy;
using Rendarel.Modbus;
using Rendarel.Tests.Modbus;

namespace Rendarel.Tests.WebServices
{
    public sealed class WorkspaceDevice : IDisposable
    {
        /// <summary>
        /// The OEM id is static, so all instances share it, and it is fresh on each run; the
        /// product content path and the Slave ID bytes both use it, so the workspace can match the
        /// connected device to the local content.
        /// </summary>
        private static readonly Guid Oem = Guid.NewGuid();
        private readonly string folder = Directory.CreateTempSubdirectory("device").FullName;

        public WorkspaceDevice()
        {
            var project = new ApplicationInfo { Guid = Guid.NewGuid(), Name = "Demo", Version = "1.2" };
            var model = new CommissioningInfo
            {
                Info = project,
                Parameters = new[]
                {
                    new ParameterInfo { Name = "Setpoint", DataKind = DataKind.INT, Min = "0", Max = "500", DefaultValue = "200", UomSymbol = "C/F" },
                    new ParameterInfo { Name = "Run", DataKind = DataKind.BOOL },
                    new ParameterInfo { Name = "Mode", DataKind = DataKind.UINT, ReadOnly = true },
                },
                Layouts = new[] { new CommissioningLayoutInfo { Type = CommissioningLayoutType.Modbus, Parameters = new[]
                {
                    new ParameterLayoutInfo { Name = "Setpoint", Kind = (int)ModbusKind.HoldingRegister, Offset = 100, Dimension = 1 },
                    new ParameterLayoutInfo { Name = "Run", Kind = (int)ModbusKind.CoilStatus, Offset = 5, Dimension = 1 },
                    new ParameterLayoutInfo { Name = "Mode", Kind = (int)ModbusKind.HoldingRegister, Offset = 101, Dimension = 1 },
                } } },
            };
            // The profile reuses the model's three parameters through ConvertParameter, so
            // "Service" covers Setpoint, Run and Mode.
            var profile = new ProfileData("Service") { Info = project, Parameters = model.Parameters.Select(p => p.ConvertParameter()).ToArray() };
            // Block 1 carries the commissioning model as JSON, and each block with id 2 wraps a
            // single file in a tar archive: one for the English texts and one for the profile.
            var blocks = new[]
            {
                ControllerSession.Datablock(1, Json(model)),
                ControllerSession.Datablock(2, Tar("en.json", Json(new { Values = new[] { new { Name = "Setpoint", Text = "Room setpoint" } } }))),
                ControllerSession.Datablock(2, Tar("service.stprofile", Json(profile))),
            };
            // Each block gets one zero byte if its length is odd and none if it is even, so a
            // 7-byte block takes 8 bytes and the next block starts at an even offset.
            File.WriteAllBytes(Path.Combine(folder, "file11.bin"), blocks.SelectMany(block => block.Concat(new byte[block.Length % 2])).ToArray());
            // The seeded values line up with the layout offsets: holding 100 = 215 is Setpoint
            // (inside 0–500), holding 101 = 2 is Mode, and coil 5 = 1 is Run; unit 1 is the slave
            // polled later.
            File.WriteAllText(Path.Combine(folder, "map.ini"), $"[device]\nslave = 1\nslaveId = {SlaveId()}\n[holding]\n100 = 215\n101 = 2\n[coils]\n5 = 1\n");

            var paths = new WorkspacePathsProvider { AppFolder = CommissioningConstants.CloudCacheDir };
            // The product path is keyed by the same OEM, project guid, version and machine code
            // "M1" that the device reports.
            paths.SetProductPath(Oem, project.Guid, project.Version, "M1");
            Directory.CreateDirectory(paths.MultistateFolder);
            File.WriteAllText(paths.ManifestFilePath, JsonConvert.SerializeObject(new ProductManifest { MachineCode = "M1" }));
            // The three CSV files tie Mode to the MODES list, and the order of values and labels
            // pairs them up, so the seeded Mode value 2 reads as "Cool".
            File.WriteAllText(Path.Combine(paths.MultistateFolder, "vars.csv"), "MODES,Mode\n");
            File.WriteAllText(Path.Combine(paths.MultistateFolder, "enums.csv"), "MODES,0,1,2\n");
            File.WriteAllText(Path.Combine(paths.MultistateFolder, "descr.csv"), "MODES,Off,Heat,Cool\n");

            Controller = new ControllerStandIn(folder, 0, 0);
            var legacy = new LegacyManager();
            var channel = new CommChannelTcp("127.0.0.1", Controller.TcpPort);
            legacy.StartLegacyComm(null, channel, false, CancellationToken.None);
            // GetReportSlaveID(1) runs only after the first call has set up the channel, and unit
            // 1 matches slave = 1 in map.ini.
            legacy.StartLegacyComm(legacy.GetReportSlaveID(1), channel, false, CancellationToken.None);
            Workspace = IoC.Instance.Resolve<WorkspaceDesignerViewModel>();
            IoC.Instance.Resolve<ITargetsManager>().AddTarget(new RuntimeTarget("Demo", new LegacyCommMaster(legacy, 1)));
            // The SpinUntil result is ignored, so after 20 seconds the constructor returns even if
            // the first monitoring pass has not finished.
            SpinWait.SpinUntil(() => Workspace.FirstMonitoringCompleted, 20000);
        }

        public ControllerStandIn Controller { get; }

        public WorkspaceDesignerViewModel Workspace { get; }

        public void Dispose()
        {
            // Targets live in the shared IoC container, so they are cleared before the controller
            // stops, leaving no stale target for the next test.
            IoC.Instance.Resolve<ITargetsManager>().ClearTargets();
            Controller.Dispose();
            Directory.Delete(folder, true);
        }

        private static byte[] Json(object value) => Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));

        private static byte[] Tar(string name, byte[] content)
        {
            var tar = new MemoryStream();
            // Disposing the writer completes the archive, and leaveOpen keeps the stream usable
            // for ToArray.
            using (var writer = new TarWriter(tar, TarEntryFormat.Ustar, true))
                writer.WriteEntry(new UstarTarEntry(TarEntryType.RegularFile, name) { DataStream = new MemoryStream(content) });
            return tar.ToArray();
        }

        // Report Slave ID: the 21 mandatory bytes, the standard section and the Applica section (OEM and machine code M1)
        private static string SlaveId()
        {
            // The first byte is set to 94, the array's own length; the 16-byte OEM guid fills
            // offsets 23 to 38, and "M1" follows at 39.
            var applica = new byte[94];
            applica[0] = 94;
            applica[1] = 1;
            applica[2] = 1;
            Oem.ToByteArray(true).CopyTo(applica, 23);
            Encoding.UTF8.GetBytes("M1").CopyTo(applica, 39);
            // Convert.ToHexString writes uppercase hex with no separators, appended after the
            // fixed prefix.
            return ControllerSession.SlaveId + "0100010000000000000042" + Convert.ToHexString(applica);
        }
    }
}
