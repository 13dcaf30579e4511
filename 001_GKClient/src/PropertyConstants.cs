using System.Collections.Generic;

/// <summary>
/// Property constants.
/// </summary>
internal struct PropertyConstantsComparer : IEqualityComparer <PropertyConstants>
{
	/// <summary>
	/// Compares and hashes by the enum's integer value. Passing this to a dictionary avoids the
	/// default enum comparer.
	/// </summary>
	public bool Equals(PropertyConstants x, PropertyConstants y) {
		return x == y;
	}

	public int GetHashCode(PropertyConstants obj) {
		return (int) obj;
	}
}

internal struct PropertySourceConstantsComparer : IEqualityComparer <PropertySourceConstants>
{
	public bool Equals(PropertySourceConstants x, PropertySourceConstants y) {
		return x == y;
	}

	public int GetHashCode(PropertySourceConstants obj) {
		return (int) obj;
	}
}
