/*
 * A firmware update packet (.pack): bootloader, firmware and/or application images with their
 * versions, signatures and the application's commissioning identity. Layout, little-endian:
 *   uint32 packet length (whole file) | uint16 block count | blocks | uint16 CRC16 of all before
 *   block = int16 code | int16 subcode | uint32 payload length | payload   (codes: BinaryBlockCodes)
 *   Bootloader / Os / Application, subcode 0: uint32 version + image
 *   Security / SecurityRsakey: byte BinaryType + UTF-8 signature
 *   Commissioning / CommissioningInfo: 16-byte project Guid + uint32 geometry CRC + UTF-8 version
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ObvaVex.Utils;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// Content of a smart packet file
  /// </summary>
  public class SmartPacket
  {
    #region Private data

    private const int HEADER_SIZE = 6;
    private const int BLOCK_HEADER_SIZE = 8;

    private readonly Dictionary<SmartPacketBinary, SmartPacketBinaryInfo> binaries = new Dictionary<SmartPacketBinary, SmartPacketBinaryInfo>();
    private RendareltionInfoPacket commissioningInfo;

    #endregion

    #region Public properties

    public bool ContainsBoot => binaries.ContainsKey(SmartPacketBinary.Boot);

    public bool ContainsFirmware => binaries.ContainsKey(SmartPacketBinary.Firmware);

    public bool ContainsRendareltion => binaries.ContainsKey(SmartPacketBinary.Application);

    #endregion

    #region Constructor

    /// <summary>
    /// Reads a packet; a packet that is not valid throws an <see cref="InvalidDataException"/> naming its <see cref="BinaryFileInfoError"/>
    /// </summary>
    public SmartPacket(byte[] fileBytes)
    {
      var error = Read(fileBytes);

      if (error != BinaryFileInfoError.Ok)
        throw new InvalidDataException(error.ToString());
    }

    #endregion

    #region Public methods

    public SmartPacketBinaryInfo TryGetBinaryInfo(SmartPacketBinary binary)
      => binaries.TryGetValue(binary, out var info) ? info : null;

    public RendareltionInfoPacket TryGetCommissioningInfo()
      => commissioningInfo;

    #endregion

    #region Private methods

    private BinaryFileInfoError Read(byte[] data)
    {
      if (data.Length < HEADER_SIZE + 2 || BitConverter.ToUInt32(data, 0) > data.Length)
        return BinaryFileInfoError.HeaderInvalid;

      if (BitConverter.ToUInt32(data, 0) < data.Length)
        return BinaryFileInfoError.SizeMismatch;

      if (new Crc16().ComputeChecksum(data.Slice(0, data.Length - 2), 0) != BitConverter.ToUInt16(data, data.Length - 2))
        return BinaryFileInfoError.CrcMismatch;

      var signatures = new List<BinarySignatureInfo>();
      int index = HEADER_SIZE;

      for (int block = 0; block < BitConverter.ToUInt16(data, 4); block++)
      {
        if (index + BLOCK_HEADER_SIZE > data.Length - 2 || BitConverter.ToUInt32(data, index + 4) > data.Length - 2 - index - BLOCK_HEADER_SIZE)
          return BinaryFileInfoError.Invalid;

        short code = BitConverter.ToInt16(data, index);
        short subcode = BitConverter.ToInt16(data, index + 2);
        var payload = data.Slice(index + BLOCK_HEADER_SIZE, (int)BitConverter.ToUInt32(data, index + 4));
        index += BLOCK_HEADER_SIZE + payload.Length;

        if (code == BinaryBlockCodes.Security && subcode == BinaryBlockCodes.SecurityRsakey && payload.Length > 0)
          signatures.Add(new BinarySignatureInfo { Type = (BinaryType)payload[0], Value = Encoding.UTF8.GetString(payload, 1, payload.Length - 1), Description = nameof(BinaryBlockCodes.SecurityRsakey) });
        else if (code == BinaryBlockCodes.Commissioning && subcode == BinaryBlockCodes.CommissioningInfo && payload.Length >= 20)
          commissioningInfo = new RendareltionInfoPacket { Info = new ApplicationInfo { Guid = new Guid(payload.Slice(0, 16)), Crc = BitConverter.ToUInt32(payload, 16), Version = Encoding.UTF8.GetString(payload, 20, payload.Length - 20) } };
        else if (subcode == 0 && payload.Length >= 4 && ToBinary(code) != SmartPacketBinary.None)
          binaries[ToBinary(code)] = new SmartPacketBinaryInfo { Binary = ToBinary(code), Version = BitConverter.ToUInt32(payload, 0), Data = payload.Slice(4, payload.Length - 4) };
      }

      if (index != data.Length - 2 || binaries.Count == 0)
        return BinaryFileInfoError.Invalid;

      foreach (var signature in signatures)
      {
        var binary = TryGetBinaryInfo(signature.Type == BinaryType.Boot ? SmartPacketBinary.Boot : signature.Type == BinaryType.OS ? SmartPacketBinary.Firmware : SmartPacketBinary.Application);
        if (binary != null)
          binary.Signature = signature;
      }

      return BinaryFileInfoError.Ok;
    }

    private static SmartPacketBinary ToBinary(short code)
    {
      switch (code)
      {
        case BinaryBlockCodes.Bootloader: return SmartPacketBinary.Boot;
        case BinaryBlockCodes.Os: return SmartPacketBinary.Firmware;
        case BinaryBlockCodes.Application: return SmartPacketBinary.Application;
        default: return SmartPacketBinary.None;
      }
    }

    #endregion
  }
}
