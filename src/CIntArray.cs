/*
 * Static int-array helpers. Compare treats two nulls as equal and otherwise needs the same length
 * and every element equal. Copy writes src into dst starting at index and returns src's length.
 */
using System;
using System.Collections.Generic;

public class CIntArray
{
    private int[] m_data;
    //  for size only
    public static bool Compare(int[] @ref, int[] arr)
    {
        int n, l;
        bool res = true;
        if (@ref == null)
            return (arr == null);
        if (arr == null || @ref.Length != arr.Length)
            return false;
        l = @ref.Length;
        for (n = 0; n < l; n++)
            if (@ref[n] != arr[n])
                res = false;
        return res;
    }
    public static int Copy(int[] src, int[] dst, int index)
    {
        src.CopyTo(dst, index);
        return src.Length;
    }
    public int Length
    {
        get {
            return m_data.Length;
        }
    }
}
