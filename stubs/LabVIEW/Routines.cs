// Stand-in for the Platinum routines (the VIs of "Platinum TCP Modbus" and "Platinum Serial Modbus")
// that the LabVIEW run-time runs: real Modbus TCP, and Modbus RTU or ASCII over a serial line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace NationalInstruments.LabVIEW.Interop
{
	/// <summary>
	/// A Modbus exception reply.
	/// </summary>
	internal sealed class ModbusException : Exception
	{
		internal readonly byte Code;

		internal ModbusException(byte code) : base("Modbus exception " + code)
		{
			Code = code;
		}
	}

	/// <summary>
	/// The routines by VI path. Each reads and writes the terminal numbers of its generated method,
	/// and reports a failure in its error cluster.
	/// </summary>
	internal static class Routines
	{
		internal static readonly Dictionary<string, Action<DataSpace>> ByName = new Dictionary<string, Action<DataSpace>>();
		private static readonly Dictionary<uint, TcpClient> Connections = new Dictionary<uint, TcpClient>();
		private static readonly Dictionary<string, SerialPort> Ports = new Dictionary<string, SerialPort>();
		private static uint lastConnectionID;

		/// <summary>
		/// FlowControl's numbers as handshakes; System.IO.Ports has no DTR/DSR handshake, so 4 and 5
		/// keep only their XON/XOFF part.
		/// </summary>
		private static readonly Handshake[] Handshakes = { Handshake.None, Handshake.XOnXOff, Handshake.RequestToSend, Handshake.RequestToSendXOnXOff, Handshake.None, Handshake.XOnXOff };

		static Routines()
		{
			Add("Platinum Serial Modbus", "Platinum_MB_SerClose.vi", 0, SerClose);
			Add("Platinum Serial Modbus", "Platinum_MB_SerOpen.vi", 0, SerOpen);
			Add("Platinum Serial Modbus", "Platinum_MB_SerRead.vi", 10, SerRead);
			Add("Platinum Serial Modbus", "Platinum_MB_SerWrite.vi", 0, SerWrite);
			Add("Platinum TCP Modbus", "Platinum_MB_TcpWrite.vi", 0, TcpWrite);
			Add("Platinum TCP Modbus", "Platinum_MB_TcpOpen.vi", 0, TcpOpen);
			Add("Platinum TCP Modbus", "Platinum_MB_TcpRead.vi", 0, TcpRead);
			Add("Platinum TCP Modbus", "Platinum_MB_TcpClose.vi", 0, TcpClose);
		}

		private static void Add(string library, string vi, int errorTerminal, Action<DataSpace> routine)
		{
			ByName[library + "\\" + vi] = ds => {
				try {
					routine(ds);
				} catch (Exception e) {
					ds.Terminals[errorTerminal] = new ErrorCluster { Status = true, Code = CodeOf(e), Source = vi + ": " + e.Message };
				}
			};
		}

		/// <summary>
		/// A failure's LabVIEW code: 56 a timeout, 63 a refused connection, 5000 and up a Modbus
		/// exception reply (5000 plus its code), 1 any other.
		/// </summary>
		private static int CodeOf(Exception e)
		{
			return e switch {
				ModbusException modbus => 5000 + modbus.Code,
				TimeoutException => 56,
				IOException { InnerException: SocketException { SocketErrorCode: SocketError.TimedOut } } => 56,
				SocketException { SocketErrorCode: SocketError.ConnectionRefused } => 63,
				_ => 1
			};
		}

		private static byte[] ReadRequest(ushort register)
		{
			return new byte[] { 3, (byte)(register >> 8), (byte)register, 0, 1 };
		}

		private static byte[] WriteRequest(ushort register, string text)
		{
			if (!ushort.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out ushort value))
				throw new FormatException("'" + text + "' is no number 0 to 65535");
			return new byte[] { 6, (byte)(register >> 8), (byte)register, (byte)(value >> 8), (byte)value };
		}

		/// <summary>
		/// The reply to a request, unless it is an exception reply or answers another function.
		/// </summary>
		private static byte[] Checked(byte[] request, byte[] reply)
		{
			if (reply[0] == (request[0] | 0x80))
				throw new ModbusException(reply[1]);
			if (reply[0] != request[0])
				throw new InvalidDataException("reply to function " + reply[0]);
			return reply;
		}

		/// <summary>
		/// A read reply's register as decimal text.
		/// </summary>
		private static string Value(byte[] reply)
		{
			return (reply[2] << 8 | reply[3]).ToString(CultureInfo.InvariantCulture);
		}

		private static void Echoed(byte[] request, byte[] reply)
		{
			if (!reply.SequenceEqual(request))
				throw new InvalidDataException("the write was not echoed");
		}

		/// <summary>
		/// Inputs: address 11, port 10, timeout_ms 6, unit ID 5, transaction ID 7. Output: handle 3.
		/// </summary>
		private static void TcpOpen(DataSpace ds)
		{
			string address = ds.Get<string>(11);
			ushort port = ds.Get<ushort>(10);
			uint timeout = ds.Get<uint>(6);
			TcpClient client = new TcpClient();
			try {
				using (CancellationTokenSource cancel = new CancellationTokenSource((int)timeout))
					client.ConnectAsync(address, port, cancel.Token).AsTask().GetAwaiter().GetResult();
			} catch (OperationCanceledException) {
				client.Dispose();
				throw new TimeoutException("no connection to " + address + ":" + port + " within " + timeout + " ms");
			}
			uint connectionID;
			lock (Connections)
				Connections[connectionID = ++lastConnectionID] = client;
			ds.Terminals[3] = new object[] { address, port, timeout, new object[] { ds.Get<ushort>(7), ds.Get<byte>(5) }, connectionID };
		}

		private static TcpClient Connection(object[] handle)
		{
			lock (Connections)
				return Connections.TryGetValue((uint)handle[4], out TcpClient client) ? client : throw new IOException("no connection " + handle[4]);
		}

		/// <summary>
		/// Sends a request with the handle's MBAP header and returns the reply to it.
		/// </summary>
		private static byte[] TcpTransact(object[] handle, byte[] request)
		{
			object[] header = (object[])handle[3];
			NetworkStream stream = Connection(handle).GetStream();
			stream.ReadTimeout = (int)(uint)handle[2];
			stream.Write(ModbusFrame.Tcp((ushort)header[0], (byte)header[1], request));
			byte[] reply = ModbusFrame.ReadTcp(stream, out ushort transactionID, out _);
			if (transactionID != (ushort)header[0])
				throw new InvalidDataException("reply to transaction " + transactionID);
			return Checked(request, reply);
		}

		/// <summary>
		/// Inputs: handle 11, register 10. Output: value 2.
		/// </summary>
		private static void TcpRead(DataSpace ds)
		{
			ds.Terminals[2] = Value(TcpTransact(ds.Get<object[]>(11), ReadRequest(ds.Get<ushort>(10))));
		}

		/// <summary>
		/// Inputs: handle 11, register 10, value 9.
		/// </summary>
		private static void TcpWrite(DataSpace ds)
		{
			byte[] request = WriteRequest(ds.Get<ushort>(10), ds.Get<string>(9));
			Echoed(request, TcpTransact(ds.Get<object[]>(11), request));
		}

		/// <summary>
		/// Input: handle 11.
		/// </summary>
		private static void TcpClose(DataSpace ds)
		{
			object[] handle = ds.Get<object[]>(11);
			TcpClient client = Connection(handle);
			lock (Connections)
				Connections.Remove((uint)handle[4]);
			client.Dispose();
		}

		/// <summary>
		/// Inputs: resource name 11, slave address 7, mode 5, baud rate 10, parity 9, flow control 6,
		/// timeout_ms 4. Output: handle 3.
		/// </summary>
		private static void SerOpen(DataSpace ds)
		{
			string name = ds.Get<string>(11);
			ushort flowControl = ds.Get<ushort>(6);
			SerialPort port = new SerialPort(name, (int)ds.Get<uint>(10), (Parity)ds.Get<ushort>(9), 8, StopBits.One) {
				Handshake = Handshakes[flowControl],
				ReadTimeout = (int)ds.Get<uint>(4)
			};
			lock (Ports) {
				if (Ports.Remove(name, out SerialPort old))
					old.Close();
				port.Open();
				Ports[name] = port;
			}
			ds.Terminals[3] = new object[] { name, ds.Get<ushort>(5), ds.Get<uint>(4), flowControl, ds.Get<ushort>(9), ds.Get<uint>(10), ds.Get<byte>(7) };
		}

		private static SerialPort Port(object[] handle)
		{
			lock (Ports)
				return Ports.TryGetValue((string)handle[0] ?? "", out SerialPort port) ? port : throw new IOException("port " + handle[0] + " is not open");
		}

		/// <summary>
		/// Sends a request to the handle's slave address, framed in the handle's mode (0 RTU,
		/// 1 ASCII), and returns the reply to it.
		/// </summary>
		private static byte[] SerTransact(object[] handle, byte[] request)
		{
			SerialPort port = Port(handle);
			byte slave = (byte)handle[6];
			byte[] frame = new byte[] { slave }.Concat(request).ToArray();
			port.DiscardInBuffer();
			if ((ushort)handle[1] == 1) {
				port.Write(ModbusFrame.Ascii(frame));
				frame = ModbusFrame.FromAscii(port.ReadTo("\r\n"));
			} else {
				frame = ModbusFrame.Rtu(frame);
				port.Write(frame, 0, frame.Length);
				frame = ModbusFrame.FromRtu(ReadRtu(port.BaseStream));
			}
			if (frame[0] != slave)
				throw new InvalidDataException("reply from slave " + frame[0]);
			return Checked(request, frame[1..]);
		}

		/// <summary>
		/// Reads one RTU reply: its length follows from its function code.
		/// </summary>
		private static byte[] ReadRtu(Stream stream)
		{
			byte[] frame = new byte[260];
			stream.ReadExactly(frame, 0, 3);
			int length = (frame[1] & 0x80) != 0 ? 5 : frame[1] == 3 ? 5 + frame[2] : 8;
			stream.ReadExactly(frame, 3, length - 3);
			return frame[..length];
		}

		/// <summary>
		/// Inputs: handle 0, register 1. Output: value 8.
		/// </summary>
		private static void SerRead(DataSpace ds)
		{
			ds.Terminals[8] = Value(SerTransact(ds.Get<object[]>(0), ReadRequest(ds.Get<ushort>(1))));
		}

		/// <summary>
		/// Inputs: handle 11, register 10, value 9.
		/// </summary>
		private static void SerWrite(DataSpace ds)
		{
			byte[] request = WriteRequest(ds.Get<ushort>(10), ds.Get<string>(9));
			Echoed(request, SerTransact(ds.Get<object[]>(11), request));
		}

		/// <summary>
		/// Input: handle 11.
		/// </summary>
		private static void SerClose(DataSpace ds)
		{
			SerialPort port = Port(ds.Get<object[]>(11));
			lock (Ports)
				Ports.Remove(port.PortName);
			port.Close();
		}
	}
}
