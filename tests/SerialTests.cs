/*
 * Runs the serial Modbus calls against the controller fixture's pseudo-terminal, which answers
 * only slave address 1, in RTU or ASCII. The fixture is shared by the whole class, so the line and
 * its registers carry over from one test to the next. Each test closes its handle before it
 * asserts, so a failed assertion does not leave the port open for a later test.
 */
using System.Diagnostics;
using NationalInstruments.LabVIEW.Interop;
using Xunit;

namespace PeldaTia.Tests
{
	/// <summary>
	/// SerOpen, SerRead, SerWrite and SerClose on the controller stand-in's serial line.
	/// </summary>
	public class SerialTests : IClassFixture<ControllerFixture>
	{
		private readonly string line;

		public SerialTests(ControllerFixture fixture)
		{
			line = fixture.Line;
		}

		[Fact]
		public void SerOpenReturnsItsSettings()
		{
			SerHandle handle;
			// The handle is closed at once: it still holds the settings it was opened with, and
			// the assertions need no open port.
			Modbus.SerOpen(line, 1, Mode.ASCII, 19200, Parity.Even, FlowControl.RTS_CTS, 1500, out handle);
			Modbus.SerClose(handle);
			Assert.Equal(line, handle.vISAResourceName);
			Assert.Equal(LVEnum_1.ASCII, handle.mode);
			Assert.Equal(1500u, handle.timeout);
			Assert.Equal(LVEnum_2.RTS_CTS, handle.flowControl);
			Assert.Equal(LVEnum_3.Even, handle.parity);
			Assert.Equal(19200u, handle.baudRate);
			Assert.Equal(1, handle.slaveAddress);
		}

		[Theory]
		[InlineData(Mode.RTU)]
		[InlineData(Mode.ASCII)]
		public void SerWriteIsReadBackBySerRead(Mode mode)
		{
			SerHandle handle;
			string value;
			Modbus.SerOpen(line, 1, mode, 9600, Parity.None, FlowControl.None, 2000, out handle);
			// The two modes write different values, so the ASCII case can't pass on the value that
			// the RTU case left in the shared register.
			Modbus.SerWrite(handle, RegisterNames.RAMP_TIME, mode == Mode.RTU ? "4660" : "2024");
			Modbus.SerRead(handle, RegisterNames.RAMP_TIME, out value);
			Modbus.SerClose(handle);
			Assert.Equal(mode == Mode.RTU ? "4660" : "2024", value);
		}

		[Fact]
		public void SerOpenOfANameThatDoesNotOpenThrows()
		{
			SerHandle handle;
			// The empty name fails when the port is created, and the suffixed path fails when it
			// is opened, because nothing is linked there.
			Assert.Throws<VIAssemblyException>(() => Modbus.SerOpen("", 1, Mode.RTU, 9600, Parity.None, FlowControl.None, 2000, out handle));
			Assert.Throws<VIAssemblyException>(() => Modbus.SerOpen(line + ".none", 1, Mode.RTU, 9600, Parity.None, FlowControl.None, 2000, out handle));
		}

		[Fact]
		public void SerReadSerWriteAndSerCloseAfterSerCloseThrow()
		{
			SerHandle handle;
			string value;
			Modbus.SerOpen(line, 1, Mode.RTU, 9600, Parity.None, FlowControl.None, 2000, out handle);
			Modbus.SerClose(handle);
			// SerClose removed the name from the open ports, so each later call fails on the
			// lookup, and that failure surfaces as VIAssemblyException.
			Assert.Throws<VIAssemblyException>(() => Modbus.SerRead(handle, RegisterNames.DEVICE_ID, out value));
			Assert.Throws<VIAssemblyException>(() => Modbus.SerWrite(handle, RegisterNames.DEVICE_ID, "1"));
			Assert.Throws<VIAssemblyException>(() => Modbus.SerClose(handle));
		}

		[Fact]
		public void SerReadToAnUnansweredSlaveAddressThrowsAfterTheTimeout()
		{
			SerHandle handle;
			string value;
			// No device answers slave 9, so the read waits out the 500 ms read timeout.
			Modbus.SerOpen(line, 9, Mode.RTU, 9600, Parity.None, FlowControl.None, 500, out handle);
			Stopwatch watch = Stopwatch.StartNew();
			Assert.Throws<VIAssemblyException>(() => Modbus.SerRead(handle, RegisterNames.DEVICE_ID, out value));
			watch.Stop();
			Modbus.SerClose(handle);
			// 450 ms allows 50 ms of slack for timer granularity.
			Assert.True(watch.ElapsedMilliseconds >= 450, "threw after " + watch.ElapsedMilliseconds + " ms");
		}
	}
}
