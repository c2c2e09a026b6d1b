/*
 * Run-length codes a byte array: a byte equal to the one before it is followed by a count of
 * further copies, at most 255. decode makes a sizing pass and then a fill pass with the same
 * rules.
 */
using System;

public class CRle
{
    public static byte[] decode(byte[] data)
    {
        int i, j, c, l;
        byte[] bytes = null;

        c = 0;
        l = -1;
        // A last byte with no count after it is taken as a plain byte, even when it repeats the
        // one before.
        for (i = j = 0; i < data.Length; )
        {
            c = data[i++];
            j++;
            if (i == data.Length)
                break;
            if (c == l)
            {
                j += data[i++];
            }
            else
                l = c;
        }
        bytes = new byte[j];

        for (i = j = 0, l = -1; i < data.Length; )
        {
            c = data[i++];
            bytes[j++] = (byte)c;
            if (i == data.Length)
                break;
            if (c == l)
            {
                int n = data[i++];
                while (n > 0)
                {
                    bytes[j++] = (byte)c;
                    n--;
                }
            }
            else
                l = c;
        }
        return bytes;
    }

    /// <summary>
    /// Returns null when the output would not be shorter than the input. For example, A A A A B C D
    /// E (8 bytes) gives A A 2 B C D E (7 bytes), but A A A B gives null.
    /// </summary>
    public static byte[] encode(byte[] data)
    {
        int i, j, n, c;
        byte[] bytes = null;

        bytes = new byte[data.Length];
        for (c = -1, i = j = n = 0; i < data.Length; )
        {
            int k = data[i++];
            bytes[j++] = (byte)k;
            if (j >= data.Length)
                return null;
            if (k == c)
            {
                n = 0;
                while (i < data.Length)
                {
                    k = data[i++];
                    if (k == c)
                    {
                        n++;
                        // A run is cut at 255 extra copies; c is kept, so an equal byte after the
                        // cut opens a new pair.
                        if (n == 0xFF)
                        {
                            bytes[j++] = (byte)n;
                            n = 0;
                            if (j >= data.Length)
                                return null;
                            break;
                        }
                    }
                    else
                    {
                        if (j + 2 >= data.Length)
                            return null;
                        bytes[j++] = (byte)n;
                        bytes[j++] = (byte)k;
                        n = 0;
                        c = k;
                        break;
                    }
                }
            }
            else
            {
                n = 0;
                c = k;
            }
        }
        // Writes the count for a run that the end of input cut short.
        if (n > 0)
            bytes[j++] = (byte)n;

        Array.Resize<byte>(ref bytes, j);
        return bytes;
    }
}
