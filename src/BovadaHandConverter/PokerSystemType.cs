/*
 * Names poker system kinds; None is the zero default value.
 */
namespace BovadaHandConverter
{
	public enum PokerSystemType
	{
		HoldEm = 1,
		/// <summary>
		/// Implicitly valued 2.
		/// </summary>
		PotLimit,
		None = 0
	}
}
