/*
 * Holds a transaction ID and unit ID at Index positions 0 and 1.
 */
using System;
using NationalInstruments.LabVIEW.Interop;

namespace PeldaTia
{
	public struct MBAP_Header
	{
		[NationalInstruments.LabVIEW.Interop.Index(0)]
		public ushort transaction__32ID;
		[NationalInstruments.LabVIEW.Interop.Index(1)]
		public byte unit__32ID;
	}
}
