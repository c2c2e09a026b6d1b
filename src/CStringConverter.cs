using System;
using System.Text;

/// <summary>
/// Text forms of frames, versions and programmer readings, and the line splitters of the .ini,
/// .dsq/script and XML readers.
/// </summary>
public static class CStringConverter
{
	/// <summary>Two upper-case hex digits per byte, separated by a space (the .dsq line form).</summary>
	public static string ToHex(byte[] data)
	{
		return data == null ? "" : ToHex(data, data.Length);
	}

	public static string ToHex(byte[] data, int count)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < count; i++)
			sb.Append(i == 0 ? "" : " ").Append(data[i].ToString("X2"));
		return sb.ToString();
	}

	/// <summary>The bytes up to the first 0 as ASCII text; null gives "".</summary>
	public static string ToAscii(byte[] data)
	{
		if (data == null)
			return "";
		int end = Array.IndexOf(data, (byte)0);
		return Encoding.ASCII.GetString(data, 0, end < 0 ? data.Length : end);
	}

	public static string ToName(sbyte[] name)
	{
		byte[] data = new byte[name.Length];
		Buffer.BlockCopy(name, 0, data, 0, data.Length);
		return ToAscii(data);
	}

	/// <summary>"a.b.c.d" in decimal, the bytes in the given order, sep between them.</summary>
	public static string firmware(byte[] version, char sep)
	{
		return version == null ? null : string.Join(sep.ToString(), version);
	}

	/// <summary>The packed version, most significant byte first.</summary>
	public static string firmware(uint version, char sep)
	{
		return firmware(new byte[] { (byte)(version >> 24), (byte)(version >> 16), (byte)(version >> 8), (byte)version }, sep);
	}

	/// <summary>Programmer voltages as the programmer tab shows them, e.g. "12.05 V, 13.1 V, 0 V".</summary>
	public static string ToVoltages(double[] voltages)
	{
		if (voltages == null)
			return "";
		string[] text = new string[voltages.Length];
		for (int i = 0; i < voltages.Length; i++)
			text[i] = Math.Round(voltages[i], 2) + " V";
		return string.Join(", ", text);
	}

	/// <summary>Programmer timings separated by spaces, the form "pic timings" takes.</summary>
	public static string ToTimings(int[] timings)
	{
		return timings == null ? "" : string.Join(" ", timings);
	}

	/// <summary>An .ini line without its ';' comment split at '=': one token for "[section]", two for key and value.</summary>
	public static string[] splitAssign(string line)
	{
		return line == null ? null : line.Split(';')[0].Trim().Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>A .dsq or script line: the text before ';' split at spaces and tabs; null stays null.</summary>
	public static string[] splitSpace(string line)
	{
		if (line == null)
			return null;
		int comment = line.IndexOf(';');
		if (comment >= 0)
			line = line.Substring(0, comment);
		return line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>An XML cell text split at any white space, no-break space included.</summary>
	public static string[] splitXmlSpace(string text)
	{
		return text.Split(new char[] { ' ', '\t', '\r', '\n', '\u00A0' }, StringSplitOptions.RemoveEmptyEntries);
	}
}
