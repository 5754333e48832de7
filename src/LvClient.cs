/*
 * Wraps eight external routines as static Modbus methods for serial and TCP connections. Each
 * routine is loaded through one shared runtime object. LvClient's static constructor registers the
 * routine paths in a fixed order and caches the runtime and its client pointer, and every Modbus
 * method passes that pointer along. Each method follows the same sequence: allocate a native
 * record, reserve the routine's data space by index, write inputs into numbered slots, call the
 * routine, read outputs, release and free the space, then turn error statuses into exceptions. The
 * Open methods return a handle through an out parameter, and the Read, Write and Close methods of
 * the same transport take that handle as input.
 */
using System;
using System.Resources;
using NationalInstruments.LabVIEW.Interop;
using System.Reflection;
namespace PeldaTia
{
	/// <summary>
	/// Holds process-wide state for the runtime; the private constructor prevents instances, so all
	/// access goes through the static fields.
	/// </summary>
	internal sealed class LvClient
	{
		/// <summary>
		/// Routine paths in index order. The position of each path is the index that the matching
		/// Modbus method passes to the reserve, call and release functions, so reordering or
		/// inserting entries would send calls to the wrong routine.
		/// </summary>
		internal static string[] EPointNames;
		/// <summary>
		/// Single runtime instance shared by all Modbus calls; it also supplies
		/// throwMissingDependencyException, which each method calls when a reserve fails.
		/// </summary>
		internal static LVRuntime LVRuntimeInst;
		/// <summary>
		/// Client pointer copied from the runtime once and then passed to every reserve, call,
		/// release and cluster marshalling call.
		/// </summary>
		internal static System.IntPtr LVClient;
		internal static ResourceManager StringResource;
		
		private LvClient()
		{
		}
		
		/// <summary>
		/// Runs once, before the first use of any LvClient field, and the first Modbus call
		/// triggers it by reading LvClient.LVClient. If it throws, the type fails to initialize and
		/// later uses of these fields raise TypeInitializationException.
		/// </summary>
		static LvClient()
		{
			// Serial routines come first (close, open, read, write), then TCP routines (write,
			// open, read, close). The Modbus methods hard-code indices 0 to 7 against this order
			// and repeat each path in their exception messages.
			PeldaTia.LvClient.EPointNames = new string[8]{"Platinum Serial Modbus\\Platinum_MB_SerClose.vi", "Platinum Serial Modbus\\Platinum_MB_SerOpen.vi", "Platinum Serial Modbus\\Platinum_MB_SerRead.vi", "Platinum Serial Modbus\\Platinum_MB_SerWrite.vi", "Platinum TCP Modbus\\Platinum_MB_TcpWrite.vi", "Platinum TCP Modbus\\Platinum_MB_TcpOpen.vi", "Platinum TCP Modbus\\Platinum_MB_TcpRead.vi", "Platinum TCP Modbus\\Platinum_MB_TcpClose.vi"};
			
			PeldaTia.LvClient.StringResource = new System.Resources.ResourceManager("NationalInstruments.LabVIEW.Interop.Exceptionstrings",typeof (NationalInstruments.LabVIEW.Interop.Exceptionstrings).Assembly);
			// The runtime receives the path list, the on-disk location of this assembly and a
			// version string; it is built after EPointNames is filled because it takes that array
			// in its constructor.
			PeldaTia.LvClient.LVRuntimeInst = new NationalInstruments.LabVIEW.Interop.LVRuntime(PeldaTia.LvClient.EPointNames, System.Reflection.Assembly.GetAssembly(typeof (PeldaTia.LvClient)).Location, "13.0");
			// Depends on LVRuntimeInst having been created on the line above.
			PeldaTia.LvClient.LVClient = PeldaTia.LvClient.LVRuntimeInst.LVClientPtr;
		}
	}
	
	/// <summary>
	/// Every method is static and keeps no state apart from the LvClient fields; each call
	/// allocates and frees its own native record, so no data space is held between calls.
	/// </summary>
	public sealed class Modbus
	{
		/// <summary>
		/// Closes a serial connection by running routine index 0 with the handle obtained from
		/// SerOpen. It returns the status cluster only when neither error status is set; otherwise
		/// it throws with the code, source, routine path and method name.
		/// </summary>
		public static ErrorCluster SerClose(SerHandle serHandle)
		{
			int EntryPointRetVal=0;
			// Native block sized to EntryPointDSRec; the reserve call fills it, and the later
			// runtime calls use it to address this routine's data space. It is unmanaged memory,
			// so each of the explicit exit paths below frees it with FreeHGlobal.
			IntPtr EPDataSpace = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof (EntryPointDSRec)));
			// A non-zero result means the routine or something it depends on could not be loaded,
			// and the method frees the record and throws before any input is written.
			EntryPointRetVal = LVRuntime.ReserveEntryPointDataSpaceFunc(0,PeldaTia.LvClient.LVClient,EPDataSpace);
			if (EntryPointRetVal!=0) {
				System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
				PeldaTia.LvClient.LVRuntimeInst.throwMissingDependencyException();
			}
			
			// The last numeric argument is the slot in the data space that the routine reads. Slot
			// numbers are fixed per routine and not shared: SerRead puts the handle in slot 0,
			// while this method uses slot 11.
			DataMarshal.MarshalInputCluster(EPDataSpace,serHandle,11,PeldaTia.LvClient.LVClient);
			// A non-zero result releases the reserved space and then frees the block, the reverse
			// of the order in which they were obtained, before throwing a generic failure message.
			EntryPointRetVal = LVRuntime.CallVIFromDllFunc(0,PeldaTia.LvClient.LVClient,EPDataSpace);
			if (EntryPointRetVal!=0) {
				LVRuntime.ReleaseEntryPointDataSpaceFunc(0,PeldaTia.LvClient.LVClient,EPDataSpace);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(Exceptionstrings.FailedinCopyDefForLVDLL);
			}
			ErrorCluster error;
			ErrorCluster my_error;
			ErrorCluster OperationStatus;
			
			// All three clusters are read from the same slot, 0 here. This must happen before the
			// release below, because the values live in the reserved space.
			error = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			my_error = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			OperationStatus = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			EntryPointRetVal = LVRuntime.ReleaseEntryPointDataSpaceFunc(0,PeldaTia.LvClient.LVClient,EPDataSpace);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
			// Throwing happens only after the native memory is freed, so an error status does not
			// leak the data space; a failed reserve or call frees it before its own throw.
			if (error.Status) {
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(error.Code,error.Source, "Platinum Serial Modbus\\Platinum_MB_SerClose.vi", "SerClose");
			}
			
			// error is checked first, so when both statuses are set the exception carries error's
			// code and source.
			if (my_error.Status) {
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(my_error.Code,my_error.Source, "Platinum Serial Modbus\\Platinum_MB_SerClose.vi", "SerClose");
			}
			
			return OperationStatus;
		}
		
		/// <summary>
		/// Opens a serial connection with routine index 1 and returns the new handle through
		/// serHandle. Mode, Parity and FlowControl are ushort-backed and go in as 16-bit enum
		/// values, so the routine receives their numbers, for example 2 for Parity.Even.
		/// </summary>
		public static ErrorCluster SerOpen(string portName, byte slaveAddress, PeldaTia.Mode mode, uint baudRate, PeldaTia.Parity parity,PeldaTia.FlowControl flowControl, uint timeout_ms,out SerHandle serHandle)
		{
			int EntryPointRetVal=0;
			IntPtr EPDataSpace = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof (EntryPointDSRec)));
			EntryPointRetVal = LVRuntime.ReserveEntryPointDataSpaceFunc(1,PeldaTia.LvClient.LVClient,EPDataSpace);
			if (EntryPointRetVal!=0) {
				System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
				PeldaTia.LvClient.LVRuntimeInst.throwMissingDependencyException();
			}
			
			// Inputs go into slots that do not follow argument order: portName goes to slot 11 and
			// timeout_ms to slot 4. Each value must land in the slot the routine expects.
			DataMarshal.MarshalInputString(EPDataSpace,portName,11);
			DataMarshal.MarshalInputByte(EPDataSpace,slaveAddress,7);
			DataMarshal.MarshalInputEnum16(EPDataSpace,mode,5);
			DataMarshal.MarshalInputUInt32(EPDataSpace,baudRate,10);
			DataMarshal.MarshalInputEnum16(EPDataSpace,parity,9);
			DataMarshal.MarshalInputEnum16(EPDataSpace,flowControl,6);
			DataMarshal.MarshalInputUInt32(EPDataSpace,timeout_ms,4);
			EntryPointRetVal = LVRuntime.CallVIFromDllFunc(1,PeldaTia.LvClient.LVClient,EPDataSpace);
			if (EntryPointRetVal!=0) {
				LVRuntime.ReleaseEntryPointDataSpaceFunc(1,PeldaTia.LvClient.LVClient,EPDataSpace);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(Exceptionstrings.FailedinCopyDefForLVDLL);
			}
			ErrorCluster error;
			ErrorCluster my_error;
			ErrorCluster OperationStatus;
			
			error = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			my_error = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			OperationStatus = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			// The handle is read from slot 3 as a SerHandle cluster while the space is still
			// reserved.
			serHandle = (PeldaTia.SerHandle)DataMarshal.MarshalOutputCluster(EPDataSpace,typeof (PeldaTia.SerHandle),3,PeldaTia.LvClient.LVClient);
			EntryPointRetVal = LVRuntime.ReleaseEntryPointDataSpaceFunc(1,PeldaTia.LvClient.LVClient,EPDataSpace);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
			if (error.Status) {
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(error.Code,error.Source, "Platinum Serial Modbus\\Platinum_MB_SerOpen.vi", "SerOpen");
			}
			
			if (my_error.Status) {
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(my_error.Code,my_error.Source, "Platinum Serial Modbus\\Platinum_MB_SerOpen.vi", "SerOpen");
			}
			
			return OperationStatus;
		}
		
		/// <summary>
		/// Reads the register chosen by registerNames over a serial handle with routine index 2 and
		/// returns its value as a string through value.
		/// </summary>
		public static ErrorCluster SerRead(SerHandle serHandle, RegisterNames registerNames,out string value)
		{
			int EntryPointRetVal=0;
			IntPtr EPDataSpace = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof (EntryPointDSRec)));
			EntryPointRetVal = LVRuntime.ReserveEntryPointDataSpaceFunc(2,PeldaTia.LvClient.LVClient,EPDataSpace);
			if (EntryPointRetVal!=0) {
				System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
				PeldaTia.LvClient.LVRuntimeInst.throwMissingDependencyException();
			}
			
			// This routine has its own layout: handle in slot 0, register in slot 1, error
			// clusters in slot 10 and the string result in slot 8. Every other routine here reads
			// its errors from slot 0.
			DataMarshal.MarshalInputCluster(EPDataSpace,serHandle,0,PeldaTia.LvClient.LVClient);
			DataMarshal.MarshalInputEnum16(EPDataSpace,registerNames,1);
			EntryPointRetVal = LVRuntime.CallVIFromDllFunc(2,PeldaTia.LvClient.LVClient,EPDataSpace);
			if (EntryPointRetVal!=0) {
				LVRuntime.ReleaseEntryPointDataSpaceFunc(2,PeldaTia.LvClient.LVClient,EPDataSpace);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(Exceptionstrings.FailedinCopyDefForLVDLL);
			}
			ErrorCluster error;
			ErrorCluster my_error;
			ErrorCluster OperationStatus;
			
			error = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,10);
			my_error = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,10);
			OperationStatus = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,10);
			value = DataMarshal.MarshalOutputString(EPDataSpace,8);
			EntryPointRetVal = LVRuntime.ReleaseEntryPointDataSpaceFunc(2,PeldaTia.LvClient.LVClient,EPDataSpace);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
			if (error.Status) {
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(error.Code,error.Source, "Platinum Serial Modbus\\Platinum_MB_SerRead.vi", "SerRead");
			}
			
			if (my_error.Status) {
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(my_error.Code,my_error.Source, "Platinum Serial Modbus\\Platinum_MB_SerRead.vi", "SerRead");
			}
			
			return OperationStatus;
		}
		
		/// <summary>
		/// Writes value to the register chosen by registerNames over a serial handle with routine
		/// index 3. It shares its input layout (handle 11, register 10, value 9) with TcpWrite.
		/// </summary>
		public static ErrorCluster SerWrite(SerHandle serHandle, RegisterNames registerNames, string value)
		{
			int EntryPointRetVal=0;
			IntPtr EPDataSpace = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof (EntryPointDSRec)));
			EntryPointRetVal = LVRuntime.ReserveEntryPointDataSpaceFunc(3,PeldaTia.LvClient.LVClient,EPDataSpace);
			if (EntryPointRetVal!=0) {
				System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
				PeldaTia.LvClient.LVRuntimeInst.throwMissingDependencyException();
			}
			
			DataMarshal.MarshalInputCluster(EPDataSpace,serHandle,11,PeldaTia.LvClient.LVClient);
			DataMarshal.MarshalInputEnum16(EPDataSpace,registerNames,10);
			DataMarshal.MarshalInputString(EPDataSpace,value,9);
			EntryPointRetVal = LVRuntime.CallVIFromDllFunc(3,PeldaTia.LvClient.LVClient,EPDataSpace);
			if (EntryPointRetVal!=0) {
				LVRuntime.ReleaseEntryPointDataSpaceFunc(3,PeldaTia.LvClient.LVClient,EPDataSpace);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(Exceptionstrings.FailedinCopyDefForLVDLL);
			}
			ErrorCluster error;
			ErrorCluster my_error;
			ErrorCluster OperationStatus;
			
			error = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			my_error = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			OperationStatus = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			EntryPointRetVal = LVRuntime.ReleaseEntryPointDataSpaceFunc(3,PeldaTia.LvClient.LVClient,EPDataSpace);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
			if (error.Status) {
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(error.Code,error.Source, "Platinum Serial Modbus\\Platinum_MB_SerWrite.vi", "SerWrite");
			}
			
			if (my_error.Status) {
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(my_error.Code,my_error.Source, "Platinum Serial Modbus\\Platinum_MB_SerWrite.vi", "SerWrite");
			}
			
			return OperationStatus;
		}
		
		/// <summary>
		/// TCP counterpart of SerWrite, using routine index 4. The TCP routines are registered in
		/// the order write, open, read, close, so their indices do not follow the serial pattern.
		/// </summary>
		public static ErrorCluster TcpWrite(TcpHandle tcpHandle, RegisterNames registerNames, string value)
		{
			int EntryPointRetVal=0;
			IntPtr EPDataSpace = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof (EntryPointDSRec)));
			// Reserve, call and release all pass the same index, 4 here, which is this routine's
			// position in EPointNames.
			EntryPointRetVal = LVRuntime.ReserveEntryPointDataSpaceFunc(4,PeldaTia.LvClient.LVClient,EPDataSpace);
			if (EntryPointRetVal!=0) {
				System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
				PeldaTia.LvClient.LVRuntimeInst.throwMissingDependencyException();
			}
			
			DataMarshal.MarshalInputCluster(EPDataSpace,tcpHandle,11,PeldaTia.LvClient.LVClient);
			DataMarshal.MarshalInputEnum16(EPDataSpace,registerNames,10);
			DataMarshal.MarshalInputString(EPDataSpace,value,9);
			EntryPointRetVal = LVRuntime.CallVIFromDllFunc(4,PeldaTia.LvClient.LVClient,EPDataSpace);
			if (EntryPointRetVal!=0) {
				LVRuntime.ReleaseEntryPointDataSpaceFunc(4,PeldaTia.LvClient.LVClient,EPDataSpace);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(Exceptionstrings.FailedinCopyDefForLVDLL);
			}
			ErrorCluster error;
			ErrorCluster my_error;
			ErrorCluster OperationStatus;
			
			error = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			my_error = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			OperationStatus = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			EntryPointRetVal = LVRuntime.ReleaseEntryPointDataSpaceFunc(4,PeldaTia.LvClient.LVClient,EPDataSpace);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
			if (error.Status) {
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(error.Code,error.Source, "Platinum TCP Modbus\\Platinum_MB_TcpWrite.vi", "TcpWrite");
			}
			
			if (my_error.Status) {
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(my_error.Code,my_error.Source, "Platinum TCP Modbus\\Platinum_MB_TcpWrite.vi", "TcpWrite");
			}
			
			return OperationStatus;
		}
		
		/// <summary>
		/// Opens a TCP connection with routine index 5 and returns the new handle through
		/// tcpHandle. unitID and transactionID are passed as a byte and a ushort, the same types as
		/// the fields of MBAP_Header.
		/// </summary>
		public static ErrorCluster TcpOpen(string remoteIPAddress, ushort remotePort, uint timeout_ms, byte unitID, ushort transactionID,out TcpHandle tcpHandle)
		{
			int EntryPointRetVal=0;
			IntPtr EPDataSpace = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof (EntryPointDSRec)));
			EntryPointRetVal = LVRuntime.ReserveEntryPointDataSpaceFunc(5,PeldaTia.LvClient.LVClient,EPDataSpace);
			if (EntryPointRetVal!=0) {
				System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
				PeldaTia.LvClient.LVRuntimeInst.throwMissingDependencyException();
			}
			
			// Slots again differ from argument order: address 11, port 10, timeout 6, unit ID 5,
			// transaction ID 7.
			DataMarshal.MarshalInputString(EPDataSpace,remoteIPAddress,11);
			DataMarshal.MarshalInputUInt16(EPDataSpace,remotePort,10);
			DataMarshal.MarshalInputUInt32(EPDataSpace,timeout_ms,6);
			DataMarshal.MarshalInputByte(EPDataSpace,unitID,5);
			DataMarshal.MarshalInputUInt16(EPDataSpace,transactionID,7);
			EntryPointRetVal = LVRuntime.CallVIFromDllFunc(5,PeldaTia.LvClient.LVClient,EPDataSpace);
			if (EntryPointRetVal!=0) {
				LVRuntime.ReleaseEntryPointDataSpaceFunc(5,PeldaTia.LvClient.LVClient,EPDataSpace);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(Exceptionstrings.FailedinCopyDefForLVDLL);
			}
			ErrorCluster error;
			ErrorCluster my_error;
			ErrorCluster OperationStatus;
			
			error = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			my_error = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			OperationStatus = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			// As in SerOpen, the handle is taken from slot 3 before the data space is released.
			tcpHandle = (PeldaTia.TcpHandle)DataMarshal.MarshalOutputCluster(EPDataSpace,typeof (PeldaTia.TcpHandle),3,PeldaTia.LvClient.LVClient);
			EntryPointRetVal = LVRuntime.ReleaseEntryPointDataSpaceFunc(5,PeldaTia.LvClient.LVClient,EPDataSpace);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
			if (error.Status) {
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(error.Code,error.Source, "Platinum TCP Modbus\\Platinum_MB_TcpOpen.vi", "TcpOpen");
			}
			
			if (my_error.Status) {
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(my_error.Code,my_error.Source, "Platinum TCP Modbus\\Platinum_MB_TcpOpen.vi", "TcpOpen");
			}
			
			return OperationStatus;
		}
		
		/// <summary>
		/// Reads the register chosen by registerNames over a TCP handle with routine index 6.
		/// Unlike SerRead, it puts the handle in slot 11 and the register in slot 10, and reads
		/// errors from slot 0 and the string result from slot 2.
		/// </summary>
		public static ErrorCluster TcpRead(TcpHandle tcpHandle, RegisterNames registerNames,out string value)
		{
			int EntryPointRetVal=0;
			IntPtr EPDataSpace = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof (EntryPointDSRec)));
			EntryPointRetVal = LVRuntime.ReserveEntryPointDataSpaceFunc(6,PeldaTia.LvClient.LVClient,EPDataSpace);
			if (EntryPointRetVal!=0) {
				System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
				PeldaTia.LvClient.LVRuntimeInst.throwMissingDependencyException();
			}
			
			DataMarshal.MarshalInputCluster(EPDataSpace,tcpHandle,11,PeldaTia.LvClient.LVClient);
			DataMarshal.MarshalInputEnum16(EPDataSpace,registerNames,10);
			EntryPointRetVal = LVRuntime.CallVIFromDllFunc(6,PeldaTia.LvClient.LVClient,EPDataSpace);
			if (EntryPointRetVal!=0) {
				LVRuntime.ReleaseEntryPointDataSpaceFunc(6,PeldaTia.LvClient.LVClient,EPDataSpace);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(Exceptionstrings.FailedinCopyDefForLVDLL);
			}
			ErrorCluster error;
			ErrorCluster my_error;
			ErrorCluster OperationStatus;
			
			error = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			my_error = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			OperationStatus = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			value = DataMarshal.MarshalOutputString(EPDataSpace,2);
			EntryPointRetVal = LVRuntime.ReleaseEntryPointDataSpaceFunc(6,PeldaTia.LvClient.LVClient,EPDataSpace);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
			if (error.Status) {
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(error.Code,error.Source, "Platinum TCP Modbus\\Platinum_MB_TcpRead.vi", "TcpRead");
			}
			
			if (my_error.Status) {
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(my_error.Code,my_error.Source, "Platinum TCP Modbus\\Platinum_MB_TcpRead.vi", "TcpRead");
			}
			
			return OperationStatus;
		}
		
		/// <summary>
		/// Closes a TCP connection with routine index 7, taking the handle returned by TcpOpen in
		/// slot 11; its only outputs are the error clusters.
		/// </summary>
		public static ErrorCluster TcpClose(TcpHandle tcpHandle)
		{
			int EntryPointRetVal=0;
			IntPtr EPDataSpace = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof (EntryPointDSRec)));
			EntryPointRetVal = LVRuntime.ReserveEntryPointDataSpaceFunc(7,PeldaTia.LvClient.LVClient,EPDataSpace);
			if (EntryPointRetVal!=0) {
				System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
				PeldaTia.LvClient.LVRuntimeInst.throwMissingDependencyException();
			}
			
			DataMarshal.MarshalInputCluster(EPDataSpace,tcpHandle,11,PeldaTia.LvClient.LVClient);
			EntryPointRetVal = LVRuntime.CallVIFromDllFunc(7,PeldaTia.LvClient.LVClient,EPDataSpace);
			if (EntryPointRetVal!=0) {
				LVRuntime.ReleaseEntryPointDataSpaceFunc(7,PeldaTia.LvClient.LVClient,EPDataSpace);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(Exceptionstrings.FailedinCopyDefForLVDLL);
			}
			ErrorCluster error;
			ErrorCluster my_error;
			ErrorCluster OperationStatus;
			
			error = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			my_error = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			OperationStatus = DataMarshal.MarshalOutputErrorClusterNew(EPDataSpace,0);
			EntryPointRetVal = LVRuntime.ReleaseEntryPointDataSpaceFunc(7,PeldaTia.LvClient.LVClient,EPDataSpace);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(EPDataSpace);
			// Both exceptions quote the path stored at EPointNames index 7, so this string must
			// stay in step with that array entry.
			if (error.Status) {
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(error.Code,error.Source, "Platinum TCP Modbus\\Platinum_MB_TcpClose.vi", "TcpClose");
			}
			
			if (my_error.Status) {
				throw new NationalInstruments.LabVIEW.Interop.VIAssemblyException(my_error.Code,my_error.Source, "Platinum TCP Modbus\\Platinum_MB_TcpClose.vi", "TcpClose");
			}
			
			return OperationStatus;
		}
	}
}
