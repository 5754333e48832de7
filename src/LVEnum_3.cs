namespace PeldaTia
{
	/// <summary>
	/// Same numbers as Parity; values must stay 0 to 4.
	/// </summary>
	public enum LVEnum_3 : ushort
	{
		/// <summary>
		/// None
		/// </summary>
		None = 0,
		/// <summary>
		/// Odd
		/// </summary>
		Odd = 1,
		/// <summary>
		/// Even
		/// </summary>
		Even = 2,
		/// <summary>
		/// Mark
		/// </summary>
		Mark = 3,
		/// <summary>
		/// Space
		/// </summary>
		Space = 4
	}
}
