/*
 * Wraps int, float, bool and string in serializable structs whose implicit conversions both ways
 * let a holder be assigned from, and passed as, its plain type; arithmetic and comparison act on
 * the converted value.
 */
using System;

// Plain value holders: each keeps its value in v and converts to and from the plain type.

[Serializable]
public struct AHInt
{
	public int v;

	public AHInt(int value) { v = value; }

	public static implicit operator int(AHInt a) { return a.v; }
	public static implicit operator AHInt(int value) { return new AHInt(value); }

	/// <summary>
	/// Each gives a new holder, so x++ on a field replaces it with a copy one higher, v of 4
	/// becoming 5.
	/// </summary>
	public static AHInt operator ++(AHInt a) { return new AHInt(a.v + 1); }
	public static AHInt operator --(AHInt a) { return new AHInt(a.v - 1); }

	public override string ToString() { return v.ToString(); }
}

[Serializable]
public struct AHFloat
{
	public float v;

	public AHFloat(float value) { v = value; }

	public static implicit operator float(AHFloat a) { return a.v; }
	public static implicit operator AHFloat(float value) { return new AHFloat(value); }

	/// <summary>
	/// Formats with the current culture, so 1.5 can print as "1,5".
	/// </summary>
	public override string ToString() { return v.ToString(); }
}

[Serializable]
public struct AHBool
{
	public bool v;

	public AHBool(bool value) { v = value; }

	public static implicit operator bool(AHBool a) { return a.v; }
	public static implicit operator AHBool(bool value) { return new AHBool(value); }

	public override string ToString() { return v.ToString(); }
}

[Serializable]
public struct AHString
{
	public string v;

	public AHString(string value) { v = value; }

	public static implicit operator string(AHString a) { return a.v; }
	public static implicit operator AHString(string value) { return new AHString(value); }

	/// <summary>
	/// Returns v itself, so a default AHString gives null.
	/// </summary>
	public override string ToString() { return v; }
}
