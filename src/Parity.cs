namespace PeldaTia
{
	/// <summary>
	/// Sent as a 16-bit enum; values 0 to 4 must match the routine.
	/// </summary>
	public enum Parity : ushort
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
