// Stand-in for NI's NationalInstruments.LabVIEW.Interop assembly and the LabVIEW Run-Time Engine
// 13.0 that it loads: only the members that src/ calls. The routines that the real run-time loads
// from VIs are in Routines.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace NationalInstruments.LabVIEW.Interop
{
	/// <summary>
	/// Sets an element's place in the LabVIEW cluster that a struct crosses as.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class IndexAttribute : Attribute
	{
		internal readonly int Value;

		public IndexAttribute(int index)
		{
			Value = index;
		}
	}

	/// <summary>
	/// The LabVIEW error cluster: status, code and source.
	/// </summary>
	public struct ErrorCluster
	{
		public bool Status;
		public int Code;
		public string Source;
	}

	/// <summary>
	/// Thrown for a routine that reports an error, or that can't be found or called.
	/// </summary>
	public class VIAssemblyException : Exception
	{
		public VIAssemblyException(string message) : base(message)
		{
		}

		public VIAssemblyException(int code, string source, string viName, string methodName)
			: base(methodName + " (" + viName + ") returned error " + code + ": " + source)
		{
		}
	}

	/// <summary>
	/// The messages of the exceptions that the generated methods throw.
	/// </summary>
	public static class Exceptionstrings
	{
		public static string FailedinCopyDefForLVDLL => "The routine could not be called.";
	}

	/// <summary>
	/// The record that a caller allocates for one call: it points at the call's data space.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct EntryPointDSRec
	{
		internal IntPtr DataSpace;
	}

	/// <summary>
	/// One call's terminal values, by terminal number.
	/// </summary>
	internal sealed class DataSpace
	{
		internal readonly Dictionary<int, object> Terminals = new Dictionary<int, object>();

		internal static DataSpace Of(IntPtr record)
		{
			return (DataSpace)GCHandle.FromIntPtr(Marshal.PtrToStructure<EntryPointDSRec>(record).DataSpace).Target;
		}

		internal T Get<T>(int terminal)
		{
			return Terminals.TryGetValue(terminal, out object value) ? (T)value : default(T);
		}
	}

	/// <summary>
	/// Keeps one routine for each entry-point name it is given, and runs them for the generated methods.
	/// </summary>
	public sealed class LVRuntime
	{
		private readonly string[] names;
		private readonly Action<DataSpace>[] routines;

		public LVRuntime(string[] entryPointNames, string assemblyLocation, string version)
		{
			names = entryPointNames;
			routines = entryPointNames.Select(name => Routines.ByName.GetValueOrDefault(name)).ToArray();
			LVClientPtr = GCHandle.ToIntPtr(GCHandle.Alloc(this));
		}

		/// <summary>
		/// The pointer through which the static functions find this runtime.
		/// </summary>
		public IntPtr LVClientPtr { get; }

		private static Action<DataSpace> Routine(int entryPoint, IntPtr client)
		{
			return ((LVRuntime)GCHandle.FromIntPtr(client).Target).routines[entryPoint];
		}

		public static int ReserveEntryPointDataSpaceFunc(int entryPoint, IntPtr client, IntPtr record)
		{
			if (Routine(entryPoint, client) == null)
				return 1;
			Marshal.StructureToPtr(new EntryPointDSRec { DataSpace = GCHandle.ToIntPtr(GCHandle.Alloc(new DataSpace())) }, record, false);
			return 0;
		}

		public static int CallVIFromDllFunc(int entryPoint, IntPtr client, IntPtr record)
		{
			try {
				Routine(entryPoint, client)(DataSpace.Of(record));
				return 0;
			} catch (Exception) {
				return 1;
			}
		}

		public static int ReleaseEntryPointDataSpaceFunc(int entryPoint, IntPtr client, IntPtr record)
		{
			GCHandle.FromIntPtr(Marshal.PtrToStructure<EntryPointDSRec>(record).DataSpace).Free();
			return 0;
		}

		public void throwMissingDependencyException()
		{
			throw new VIAssemblyException("No routine for " + string.Join(", ", names.Where((name, i) => routines[i] == null)));
		}
	}

	/// <summary>
	/// Writes a call's inputs into its data space and reads its outputs back. Clusters cross as their
	/// elements in Index order, enums as their 16-bit values.
	/// </summary>
	public static class DataMarshal
	{
		public static void MarshalInputString(IntPtr record, string value, int terminal)
		{
			DataSpace.Of(record).Terminals[terminal] = value;
		}

		public static void MarshalInputByte(IntPtr record, byte value, int terminal)
		{
			DataSpace.Of(record).Terminals[terminal] = value;
		}

		public static void MarshalInputUInt16(IntPtr record, ushort value, int terminal)
		{
			DataSpace.Of(record).Terminals[terminal] = value;
		}

		public static void MarshalInputUInt32(IntPtr record, uint value, int terminal)
		{
			DataSpace.Of(record).Terminals[terminal] = value;
		}

		public static void MarshalInputEnum16(IntPtr record, Enum value, int terminal)
		{
			DataSpace.Of(record).Terminals[terminal] = Convert.ToUInt16(value);
		}

		public static void MarshalInputCluster(IntPtr record, object cluster, int terminal, IntPtr client)
		{
			DataSpace.Of(record).Terminals[terminal] = Elements(cluster);
		}

		public static string MarshalOutputString(IntPtr record, int terminal)
		{
			return DataSpace.Of(record).Get<string>(terminal) ?? "";
		}

		/// <summary>
		/// An error output that the routine left unset reads as no error.
		/// </summary>
		public static ErrorCluster MarshalOutputErrorClusterNew(IntPtr record, int terminal)
		{
			ErrorCluster error = DataSpace.Of(record).Get<ErrorCluster>(terminal);
			error.Source ??= "";
			return error;
		}

		public static object MarshalOutputCluster(IntPtr record, Type type, int terminal, IntPtr client)
		{
			return Cluster(type, DataSpace.Of(record).Get<object[]>(terminal));
		}

		private static IEnumerable<FieldInfo> Fields(Type type)
		{
			return type.GetFields().OrderBy(field => field.GetCustomAttribute<IndexAttribute>().Value);
		}

		private static object[] Elements(object cluster)
		{
			return Fields(cluster.GetType()).Select(field => field.GetValue(cluster)).Select(value =>
				value is Enum ? Convert.ToUInt16(value) : value is ValueType && !value.GetType().IsPrimitive ? Elements(value) : value).ToArray();
		}

		private static object Cluster(Type type, object[] elements)
		{
			object cluster = Activator.CreateInstance(type);
			if (elements == null)
				return cluster;
			int i = 0;
			foreach (FieldInfo field in Fields(type)) {
				object element = elements[i++];
				field.SetValue(cluster, field.FieldType.IsEnum ? Enum.ToObject(field.FieldType, element)
					: element is object[] nested ? Cluster(field.FieldType, nested) : Convert.ChangeType(element, field.FieldType));
			}
			return cluster;
		}
	}
}
