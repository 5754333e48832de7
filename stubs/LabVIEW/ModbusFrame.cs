// Stand-in code, shared by the run-time stand-in and the controller stand-in (linked into both):
// the Modbus framing over TCP (MBAP header), RTU (CRC-16) and ASCII (LRC).
using System;
using System.IO;

namespace NationalInstruments.LabVIEW.Interop
{
	/// <summary>
	/// Builds and checks Modbus frames. A serial frame's contents are the slave address and the PDU.
	/// </summary>
	internal static class ModbusFrame
	{
		/// <summary>
		/// The MBAP header (transaction ID, protocol 0, length, unit ID) and the PDU.
		/// </summary>
		internal static byte[] Tcp(ushort transactionID, byte unitID, byte[] pdu)
		{
			byte[] frame = new byte[7 + pdu.Length];
			frame[0] = (byte)(transactionID >> 8);
			frame[1] = (byte)transactionID;
			frame[4] = (byte)((pdu.Length + 1) >> 8);
			frame[5] = (byte)(pdu.Length + 1);
			frame[6] = unitID;
			pdu.CopyTo(frame, 7);
			return frame;
		}

		/// <summary>
		/// Reads one Modbus TCP frame and returns its PDU.
		/// </summary>
		internal static byte[] ReadTcp(Stream stream, out ushort transactionID, out byte unitID)
		{
			byte[] header = new byte[7];
			stream.ReadExactly(header);
			transactionID = (ushort)(header[0] << 8 | header[1]);
			unitID = header[6];
			byte[] pdu = new byte[(header[4] << 8 | header[5]) - 1];
			stream.ReadExactly(pdu);
			return pdu;
		}

		internal static ushort Crc16(byte[] data, int count)
		{
			int crc = 0xFFFF;
			for (int i = 0; i < count; i++) {
				crc ^= data[i];
				for (int bit = 0; bit < 8; bit++)
					crc = (crc & 1) != 0 ? crc >> 1 ^ 0xA001 : crc >> 1;
			}
			return (ushort)crc;
		}

		internal static byte Lrc(byte[] data, int count)
		{
			int sum = 0;
			for (int i = 0; i < count; i++)
				sum += data[i];
			return (byte)-sum;
		}

		/// <summary>
		/// The contents and their CRC-16, low byte first.
		/// </summary>
		internal static byte[] Rtu(byte[] contents)
		{
			ushort crc = Crc16(contents, contents.Length);
			byte[] frame = new byte[contents.Length + 2];
			contents.CopyTo(frame, 0);
			frame[^2] = (byte)crc;
			frame[^1] = (byte)(crc >> 8);
			return frame;
		}

		/// <summary>
		/// An RTU frame's contents, once its CRC is checked.
		/// </summary>
		internal static byte[] FromRtu(byte[] frame)
		{
			if (Crc16(frame, frame.Length - 2) != (frame[^2] | frame[^1] << 8))
				throw new InvalidDataException("bad CRC");
			return frame[..^2];
		}

		/// <summary>
		/// ':', the contents and their LRC in hex, CR LF.
		/// </summary>
		internal static string Ascii(byte[] contents)
		{
			return ":" + Convert.ToHexString(contents) + Lrc(contents, contents.Length).ToString("X2") + "\r\n";
		}

		/// <summary>
		/// An ASCII frame's contents, once its LRC is checked; the text may keep its ':' and CR LF.
		/// </summary>
		internal static byte[] FromAscii(string text)
		{
			byte[] bytes = Convert.FromHexString(text.Trim().TrimStart(':'));
			if (bytes.Length < 2 || Lrc(bytes, bytes.Length - 1) != bytes[^1])
				throw new InvalidDataException("bad LRC");
			return bytes[..^1];
		}
	}
}
