/*
 * Kinds of damage or healing, with None as the zero default.
 */
namespace Definition
{
	public enum DamageKindType : int {
		None = 0,
		Physical = 1,
		Magic = 2,
		HpHeal = 3,
		PhysicalHpHeal = 4,
	}
}
