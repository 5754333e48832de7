// Stand-in for a Platinum process controller (a device): 300 holding registers of 16 bits, answered
// over Modbus TCP on 127.0.0.1 and over Modbus RTU or ASCII on a pseudo-terminal.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using NationalInstruments.LabVIEW.Interop;

namespace PlatinumController
{
	/// <summary>
	/// Answers function 3 (read holding registers) and function 6 (write single register); an address
	/// past the last register gets exception 2, any other function exception 1.
	/// </summary>
	public sealed class Controller
	{
		private readonly ushort[] registers = new ushort[300];
		private readonly TcpListener listener;

		/// <summary>
		/// The TCP port it answers on.
		/// </summary>
		public readonly int Port;

		/// <summary>
		/// Listens on 127.0.0.1 at the port (0 picks a free one) and, given a path, links a
		/// pseudo-terminal's slave side there and answers the slave address on it.
		/// </summary>
		public Controller(int port, string linePath = null, byte slaveAddress = 1)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Start(() => {
				while (true) {
					TcpClient client = listener.AcceptTcpClient();
					Start(() => AnswerTcp(client));
				}
			});
			if (linePath != null) {
				FileStream line = OpenLine(linePath);
				Start(() => AnswerLine(line, slaveAddress));
			}
		}

		public static void Main(string[] args)
		{
			Controller controller = new Controller(int.Parse(args[0]), args.Length > 1 ? args[1] : null, args.Length > 2 ? byte.Parse(args[2]) : (byte)1);
			Console.WriteLine("Modbus TCP on 127.0.0.1:" + controller.Port + (args.Length > 1 ? ", serial line at " + args[1] : ""));
			Thread.Sleep(Timeout.Infinite);
		}

		private static void Start(ThreadStart work)
		{
			new Thread(work) { IsBackground = true }.Start();
		}

		/// <summary>
		/// The reply PDU to a request PDU.
		/// </summary>
		private byte[] Answer(byte[] request)
		{
			if (request[0] != 3 && request[0] != 6)
				return new byte[] { (byte)(request[0] | 0x80), 1 };
			int address = request[1] << 8 | request[2];
			int count = request[0] == 3 ? request[3] << 8 | request[4] : 1;
			if (address + count > registers.Length)
				return new byte[] { (byte)(request[0] | 0x80), 2 };
			lock (registers) {
				if (request[0] == 6) {
					registers[address] = (ushort)(request[3] << 8 | request[4]);
					return request;
				}
				byte[] reply = new byte[2 + 2 * count];
				reply[0] = 3;
				reply[1] = (byte)(2 * count);
				for (int i = 0; i < count; i++) {
					reply[2 + 2 * i] = (byte)(registers[address + i] >> 8);
					reply[3 + 2 * i] = (byte)registers[address + i];
				}
				return reply;
			}
		}

		/// <summary>
		/// Answers a connection until it ends or sends a frame that can't be read.
		/// </summary>
		private void AnswerTcp(TcpClient client)
		{
			using (client) {
				NetworkStream stream = client.GetStream();
				try {
					while (true) {
						byte[] request = ModbusFrame.ReadTcp(stream, out ushort transactionID, out byte unitID);
						stream.Write(ModbusFrame.Tcp(transactionID, unitID, Answer(request)));
					}
				} catch (Exception) {
				}
			}
		}

		[DllImport("libc", SetLastError = true)]
		private static extern int posix_openpt(int flags);

		[DllImport("libc", SetLastError = true)]
		private static extern int grantpt(int fd);

		[DllImport("libc", SetLastError = true)]
		private static extern int unlockpt(int fd);

		[DllImport("libc")]
		private static extern IntPtr ptsname(int fd);

		/// <summary>
		/// Opens a pseudo-terminal (read and write, not as controlling terminal), links its slave
		/// side at the path and returns its master side.
		/// </summary>
		private static FileStream OpenLine(string path)
		{
			int fd = posix_openpt(0x2 | 0x100);
			if (fd < 0 || grantpt(fd) != 0 || unlockpt(fd) != 0)
				throw new IOException("no pseudo-terminal: errno " + Marshal.GetLastPInvokeError());
			File.Delete(path);
			File.CreateSymbolicLink(path, Marshal.PtrToStringAnsi(ptsname(fd)));
			return new FileStream(new SafeFileHandle(fd, true), FileAccess.ReadWrite, 0);
		}

		/// <summary>
		/// The next byte from the line; while no program holds the line open, the read fails, and it
		/// waits and reads again.
		/// </summary>
		private static byte ReadByte(FileStream line)
		{
			while (true) {
				try {
					int b = line.ReadByte();
					if (b >= 0)
						return (byte)b;
				} catch (IOException) {
				}
				Thread.Sleep(20);
			}
		}

		/// <summary>
		/// Answers RTU frames (a request is 8 bytes) and ASCII frames (those that start with ':')
		/// addressed to the slave address; frames to other addresses, and frames with a bad CRC or LRC
		/// or that can't be read, get no answer.
		/// </summary>
		private void AnswerLine(FileStream line, byte slaveAddress)
		{
			while (true) {
				byte first = ReadByte(line);
				try {
					if (first == ':') {
						StringBuilder text = new StringBuilder();
						for (byte b = ReadByte(line); b != '\n'; b = ReadByte(line))
							text.Append((char)b);
						byte[] frame = ModbusFrame.FromAscii(text.ToString());
						if (frame[0] == slaveAddress)
							line.Write(Encoding.ASCII.GetBytes(ModbusFrame.Ascii(Reply(frame))));
					} else {
						byte[] frame = new byte[8];
						frame[0] = first;
						for (int i = 1; i < 8; i++)
							frame[i] = ReadByte(line);
						frame = ModbusFrame.FromRtu(frame);
						if (frame[0] == slaveAddress)
							line.Write(ModbusFrame.Rtu(Reply(frame)));
					}
				} catch (Exception) {
				}
			}
		}

		/// <summary>
		/// A serial frame's reply: the slave address and the answer to its PDU.
		/// </summary>
		private byte[] Reply(byte[] frame)
		{
			byte[] reply = Answer(frame[1..]);
			byte[] contents = new byte[reply.Length + 1];
			contents[0] = frame[0];
			reply.CopyTo(contents, 1);
			return contents;
		}
	}
}
