/*
 * Runs the TCP Modbus calls against the fixture's controller on a free loopback port. Open
 * connects with unit ID 7 and transaction ID 42. The controller echoes both of these, and the
 * reply's transaction ID must match the request's. The tests check that writes are read back, and
 * that failures surface as VIAssemblyException.
 */
using System.Net;
using System.Net.Sockets;
using NationalInstruments.LabVIEW.Interop;
using Xunit;

namespace PeldaTia.Tests
{
	/// <summary>
	/// TcpOpen, TcpRead, TcpWrite and TcpClose against the controller stand-in.
	/// </summary>
	public class TcpTests : IClassFixture<ControllerFixture>
	{
		private readonly ushort port;

		public TcpTests(ControllerFixture fixture)
		{
			port = (ushort)fixture.Controller.Port;
		}

		private TcpHandle Open()
		{
			TcpHandle handle;
			Modbus.TcpOpen("127.0.0.1", port, 2000, 7, 42, out handle);
			return handle;
		}

		[Fact]
		public void TcpOpenReturnsItsSettingsAndAConnection()
		{
			TcpHandle handle = Open();
			Assert.Equal("127.0.0.1", handle.remoteIPAddress);
			Assert.Equal(port, handle.remotePort);
			Assert.Equal(2000u, handle.timeout_ms);
			Assert.Equal(42, handle.mBAP_Header.transaction__32ID);
			Assert.Equal(7, handle.mBAP_Header.unit__32ID);
			// Connection IDs come from a counter that is incremented before use, so the first one
			// is 1.
			Assert.NotEqual(0u, handle.connectionID);
			Modbus.TcpClose(handle);
		}

		[Fact]
		public void TcpWriteIsReadBackByTcpRead()
		{
			TcpHandle handle = Open();
			string setpoint, last;
			Modbus.TcpWrite(handle, RegisterNames.CONTROL_SETPOINT, "1234");
			// 65535 is the largest text that a write accepts, so both bytes of the register must
			// survive the round trip.
			Modbus.TcpWrite(handle, RegisterNames.SIM_AUX_INPUT_C3, "65535");
			Modbus.TcpRead(handle, RegisterNames.CONTROL_SETPOINT, out setpoint);
			Modbus.TcpRead(handle, RegisterNames.SIM_AUX_INPUT_C3, out last);
			Assert.Equal("1234", setpoint);
			Assert.Equal("65535", last);
			Modbus.TcpClose(handle);
		}

		[Fact]
		public void TcpReadAndTcpCloseAfterTcpCloseThrow()
		{
			TcpHandle handle = Open();
			string value;
			Modbus.TcpClose(handle);
			// After TcpClose the connection ID is gone from the table, so the lookup throws.
			Assert.Throws<VIAssemblyException>(() => Modbus.TcpRead(handle, RegisterNames.DEVICE_ID, out value));
			Assert.Throws<VIAssemblyException>(() => Modbus.TcpClose(handle));
		}

		[Fact]
		public void TcpOpenWhereNothingListensThrows()
		{
			// Binding to port 0 picks a free port. Stopping the listener frees it, so connecting
			// there is refused.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			ushort free = (ushort)((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			TcpHandle handle;
			Assert.Throws<VIAssemblyException>(() => Modbus.TcpOpen("127.0.0.1", free, 2000, 1, 1, out handle));
		}

		[Fact]
		public void TcpWriteOfTextThatIsNoNumberThrowsAndLeavesTheRegister()
		{
			TcpHandle handle = Open();
			string value;
			Modbus.TcpWrite(handle, RegisterNames.PID_P_, "77");
			// The text fails to parse before any request is sent, so the register keeps 77.
			Assert.Throws<VIAssemblyException>(() => Modbus.TcpWrite(handle, RegisterNames.PID_P_, "7x"));
			Modbus.TcpRead(handle, RegisterNames.PID_P_, out value);
			Assert.Equal("77", value);
			Modbus.TcpClose(handle);
		}

		[Fact]
		public void TcpReadPastTheLastRegisterThrowsTheExceptionReply()
		{
			TcpHandle handle = Open();
			string value;
			// There are 300 registers, 0 to 299. Address 300 plus a count of 1 goes past the end,
			// so the controller replies with exception 2.
			VIAssemblyException e = Assert.Throws<VIAssemblyException>(() => Modbus.TcpRead(handle, (RegisterNames)300, out value));
			Assert.Contains("Modbus exception 2", e.Message);
			Modbus.TcpClose(handle);
		}
	}
}
