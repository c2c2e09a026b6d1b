/*
 * Reads a text file line by line and turns each line of space-separated two-digit hex tokens into
 * a byte array, using the two static parse overloads.
 */
using System.IO;
using System.Runtime.InteropServices;

public class CDiseqcFile : CLocalFile
{
    StreamReader m_sr = null;
    public CDiseqcFile(string fileName) : base(fileName)
    {
        if (m_fs == null) return;
        m_sr = new StreamReader(m_fs);
    }

    public static byte[] parse(string[] split, int offset)
    {
        byte[] data = null;
        // An offset equal to split.Length gives an empty array, and a single bad token makes the
        // whole line null.
        if ((split == null) || (offset > split.Length)) return null;
        data = new byte[split.Length - offset];
        for (int i = offset; i < split.Length; i++)
        {
            byte val = 0;
            if (!parse(split[i], ref val)) return null;
            data[i - offset] = val;
        }
        return data;
    }

    [return:MarshalAs(UnmanagedType.U1)]
    public static bool parse(string str, ref byte val)
    {
        // Exactly two characters are required, so "A" or "0A1" fail.
        if (str.Length != 2)
        {
            return false;
        }
        val = 0;
        for (int i = 0; i < 2; i++)
        {
            char c = str[i];
            // Each digit shifts the value left four bits, so "1A" gives 1 and then 16 | 10 = 26.
            if (('0' <= c) && (c <= '9')) val = (byte)((val << 4) | (byte)(c - '0'));
            else if (('A' <= c) && (c <= 'F')) val = (byte)((val << 4) | (byte)(c - 'A' + 10));
            else if (('a' <= c) && (c <= 'f')) val = (byte)((val << 4) | (byte)(c - 'a' + 10));
            else
            {
                return false;
            }
        }
        return true;
    }

    public override byte[] readLine()
    {
        return (m_sr == null) ? null : parse(CStringConverter.splitSpace(m_sr.ReadLine()), 0);
    }
}
