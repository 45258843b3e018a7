/*
 * Parses version text into four integers, fills missing parts with zero, and compares versions
 * part by part from major to build. Equality, hashing and ToString all work on the same four
 * parts.
 */
using System;
using System.Text.RegularExpressions;

// A version "major.minor.revision.build"; a default-constructed one is "not set".
public class PTVersionNumber
{
	private int[] m_aParts = new int[4];
	private bool m_bNotSet;

	public PTVersionNumber()
	{
		m_bNotSet = true;
	}

	public PTVersionNumber(int iMajor, int iMinor, int iRevision, int iBuild, bool bNotSet)
	{
		m_aParts = new int[] { iMajor, iMinor, iRevision, iBuild };
		m_bNotSet = bNotSet;
	}

	// Reads the first dotted number in the string ("1.4.2", "iphone os 8.1" -> 8.1.0.0); none -> not set.
	public static PTVersionNumber ConvertFromString(string strVersion)
	{
		Match match = Regex.Match(strVersion == null ? string.Empty : strVersion, @"\d+(\.\d+){0,3}");
		if (!match.Success)
		{
			return new PTVersionNumber();
		}
		string[] aParts = match.Value.Split('.');
		int[] aValues = new int[4];
		for (int i = 0; i < aParts.Length; i++)
		{
			aValues[i] = int.Parse(aParts[i]);
		}
		return new PTVersionNumber(aValues[0], aValues[1], aValues[2], aValues[3], false);
	}

	public static string GetCurrentVersionNumberStr()
	{
		return AndroidVersionClass.AndroidAppVersion;
	}

	public static PTVersionNumber GetCurrentVersionNumber()
	{
		return ConvertFromString(GetCurrentVersionNumberStr());
	}

	public bool NotSet()
	{
		return m_bNotSet;
	}

	private static int Compare(PTVersionNumber a, PTVersionNumber b)
	{
		// Parts compare as numbers, so 1.10 is greater than 1.9. The not-set flag takes no part,
		// so a not-set version compares as 0.0.0.0.
		for (int i = 0; i < 4; i++)
		{
			if (a.m_aParts[i] != b.m_aParts[i])
			{
				return a.m_aParts[i] < b.m_aParts[i] ? -1 : 1;
			}
		}
		return 0;
	}

	public static bool operator >(PTVersionNumber a, PTVersionNumber b)
	{
		return Compare(a, b) > 0;
	}

	public static bool operator <(PTVersionNumber a, PTVersionNumber b)
	{
		return Compare(a, b) < 0;
	}

	public static bool operator ==(PTVersionNumber a, PTVersionNumber b)
	{
		// Two nulls are equal; a null and a version are not.
		if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
		{
			return ReferenceEquals(a, b);
		}
		return Compare(a, b) == 0;
	}

	public static bool operator !=(PTVersionNumber a, PTVersionNumber b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return (obj is PTVersionNumber) && this == (PTVersionNumber)obj;
	}

	public override int GetHashCode()
	{
		return ((m_aParts[0] * 100 + m_aParts[1]) * 100 + m_aParts[2]) * 1000 + m_aParts[3];
	}

	public override string ToString()
	{
		return string.Join(".", m_aParts);
	}
}
