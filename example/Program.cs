using System;
using PeldaTia;

namespace Example
{
	/// <summary>
	/// Writes and reads a controller's registers over Modbus TCP and, given a serial line, over Modbus RTU.
	/// Arguments: host, port, and optionally the serial line's path and slave address.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			TcpHandle tcpHandle;
			string setpoint, input;
			Modbus.TcpOpen(args[0], ushort.Parse(args[1]), 2000, 1, 1, out tcpHandle);
			Modbus.TcpWrite(tcpHandle, RegisterNames.CONTROL_SETPOINT, "250");
			Modbus.TcpRead(tcpHandle, RegisterNames.CONTROL_SETPOINT, out setpoint);
			Modbus.TcpRead(tcpHandle, RegisterNames.CURRENT_INPUT_VALUE, out input);
			Console.WriteLine("TCP: CONTROL_SETPOINT " + setpoint + ", CURRENT_INPUT_VALUE " + input);
			Modbus.TcpClose(tcpHandle);
			if (args.Length < 3)
				return;

			SerHandle serHandle;
			string alarm;
			Modbus.SerOpen(args[2], args.Length > 3 ? byte.Parse(args[3]) : (byte)1, Mode.RTU, 9600, Parity.None, FlowControl.None, 2000, out serHandle);
			Modbus.SerWrite(serHandle, RegisterNames.ABSOLUTE_ALARM_1_HIGH, "300");
			Modbus.SerRead(serHandle, RegisterNames.ABSOLUTE_ALARM_1_HIGH, out alarm);
			Console.WriteLine("Serial: ABSOLUTE_ALARM_1_HIGH " + alarm);
			Modbus.SerClose(serHandle);
		}
	}
}
