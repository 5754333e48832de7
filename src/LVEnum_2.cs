namespace PeldaTia
{
	/// <summary>
	/// Same numbers as FlowControl; changing one without the other makes them differ.
	/// </summary>
	public enum LVEnum_2 : ushort
	{
		/// <summary>
		/// None
		/// </summary>
		None = 0,
		/// <summary>
		/// XON_XOFF
		/// </summary>
		XON_XOFF = 1,
		/// <summary>
		/// RTS_CTS
		/// </summary>
		RTS_CTS = 2,
		/// <summary>
		/// XON_XOFF_and_RTS_CTS
		/// </summary>
		XON_XOFF_and_RTS_CTS = 3,
		/// <summary>
		/// DTR_DSR
		/// </summary>
		DTR_DSR = 4,
		/// <summary>
		/// XON_XOFF_and_DTR_DSR
		/// </summary>
		XON_XOFF_and_DTR_DSR = 5
	}
}
