namespace PeldaTia
{
	/// <summary>
	/// Sent as a 16-bit enum; 0 and 1 must match the routine's values.
	/// </summary>
	public enum Mode : ushort
	{
		/// <summary>
		/// RTU
		/// </summary>
		RTU = 0,
		/// <summary>
		/// ASCII
		/// </summary>
		ASCII = 1
	}
}
