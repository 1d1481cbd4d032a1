/*
 * Stand-in for the controller device: a Modbus slave on 127.0.0.1. It answers Modbus TCP on one
 * port and RTU frames (what the Bluetooth LE serial service carries) on another, from the memory
 * loaded from the folder that the caller names. A port of 0 takes a free one. It answers at its own
 * node (map.ini's slave) and, for its bootloader, at Modbus address 1 too, where the app's bootloader
 * procedure talks whatever node the device was reached on: function 0x47, and Report Slave ID in boot mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Controller
{
    /// <summary>
    /// The controller stand-in: a Modbus slave listening on 127.0.0.1
    /// </summary>
    public class ControllerStandIn : IDisposable
    {
        #region Fields / Attributes

        private readonly TcpListener tcp;
        private readonly TcpListener rtu;
        private readonly List<TcpClient> clients = new List<TcpClient>();

        #endregion

        #region Constructors

        /// <summary>
        /// Loads the memory from <paramref name="folder"/> and starts listening
        /// </summary>
        public ControllerStandIn(string folder, int tcpPort, int rtuPort)
        {
            Memory = new ControllerMemory(folder);
            tcp = Listen(tcpPort, ServeTcp);
            rtu = Listen(rtuPort, ServeRtu);
        }

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the controller's memory
        /// </summary>
        public ControllerMemory Memory { get; }

        /// <summary>
        /// Gets the Modbus TCP port
        /// </summary>
        public int TcpPort => ((IPEndPoint)tcp.LocalEndpoint).Port;

        /// <summary>
        /// Gets the port of the RTU frames
        /// </summary>
        public int RtuPort => ((IPEndPoint)rtu.LocalEndpoint).Port;

        #endregion

        #region Methods

        /// <summary>
        /// Stops listening and drops its connections, as a controller switched off
        /// </summary>
        public void Dispose()
        {
            tcp.Stop();
            rtu.Stop();
            lock (clients)
                clients.ForEach(client => client.Close());
        }

        private TcpListener Listen(int port, Action<NetworkStream> serve)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var client = listener.AcceptTcpClient();
                        lock (clients)
                            clients.Add(client);
                        new Thread(() =>
                        {
                            using (client)
                            {
                                try
                                {
                                    serve(client.GetStream());
                                }
                                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
                                {
                                    // The client went away, or the controller was switched off
                                }
                            }
                        }) { IsBackground = true }.Start();
                    }
                }
                catch (Exception ex) when (ex is SocketException || ex is InvalidOperationException)
                {
                    // The listener was stopped (before it was first waited on, for the second)
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        // MBAP header + unit id + PDU, answered with the same transaction id
        private void ServeTcp(NetworkStream stream)
        {
            while (true)
            {
                var header = Read(stream, 6);
                var body = Read(stream, (header[4] << 8) | header[5]);
                if (!Answers(body[0], body[1]))
                    continue;
                var reply = new[] { body[0] }.Concat(Memory.Process(body.Skip(1).ToArray())).ToArray();
                var frame = header.Take(4).Concat(new[] { (byte)(reply.Length >> 8), (byte)reply.Length }).Concat(reply).ToArray();
                stream.Write(frame, 0, frame.Length);
            }
        }

        // Slave address + PDU + CRC; frames with a wrong CRC or for an address it does not answer get no answer
        private void ServeRtu(NetworkStream stream)
        {
            while (true)
            {
                var frame = Read(stream, 2);
                var code = frame[1];
                if (code <= 6)
                    frame = frame.Concat(Read(stream, 4)).ToArray();
                else if (code == 15 || code == 16)
                    frame = Counted(stream, frame.Concat(Read(stream, 4)).ToArray());
                else if (code == 20)
                    frame = Counted(stream, frame);
                else if (code == 105)
                    frame = frame.Concat(Read(stream, 2)).ToArray();
                else if (code == 0x47)
                {
                    frame = frame.Concat(Read(stream, 1)).ToArray();
                    var op = frame[2];
                    if (op == 0x06)
                        frame = Counted(stream, frame.Concat(Read(stream, 4)).ToArray());
                    else
                        frame = frame.Concat(Read(stream, op == 0x0A || op == 0x05 ? 1 : op == 0x02 ? 2 : 0)).ToArray();
                }
                else if (code != 17)
                    return;
                var crc = Read(stream, 2);
                if (!crc.SequenceEqual(Crc(frame)) || !Answers(frame[0], frame[1]))
                    continue;
                var reply = new[] { frame[0] }.Concat(Memory.Process(frame.Skip(1).ToArray())).ToArray();
                reply = reply.Concat(Crc(reply)).ToArray();
                stream.Write(reply, 0, reply.Length);
            }
        }

        // Its own node, and address 1 for the bootloader (0x47, and Report Slave ID in boot mode)
        private bool Answers(byte address, byte code)
            => address == Memory.SlaveAddress || address == 1 && (code == 0x47 || code == 17 && Memory.Bootloader.InBootMode);

        private static byte[] Counted(NetworkStream stream, byte[] frame)
        {
            var count = Read(stream, 1);
            return frame.Concat(count).Concat(Read(stream, count[0])).ToArray();
        }

        private static byte[] Read(NetworkStream stream, int count)
        {
            var buffer = new byte[count];
            for (var read = 0; read < count;)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n == 0)
                    throw new IOException("Closed");
                read += n;
            }
            return buffer;
        }

        // CRC-16 of Modbus RTU, low byte first
        private static byte[] Crc(byte[] data)
        {
            ushort crc = 0xFFFF;
            foreach (var b in data)
            {
                crc ^= b;
                for (var bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return new[] { (byte)crc, (byte)(crc >> 8) };
        }

        #endregion
    }
}
