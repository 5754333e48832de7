namespace PeldaTia
{
	/// <summary>
	/// Same values as Mode; kept numeric 0 and 1 to match the routine.
	/// </summary>
	public enum LVEnum_1 : ushort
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
