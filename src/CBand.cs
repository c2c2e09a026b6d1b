using System;

/// <summary>
/// A satellite band (MHz): its edges, the split between its low and high part, and the IF of a
/// transponder behind a given LO.
/// </summary>
public class CBand
{
    private int m_low;

    private int m_split;

    private int m_high;

    public CBand(int low, int split, int high)
    {
        m_low = low;
        m_split = split;
        m_high = high;
    }

    public static CBand Ku()
    {
        return new CBand(10700, 11700, 12750);
    }

    public int get_Frequency(BAND band)
    {
        return band == BAND.LOW ? m_low : m_high;
    }

    public int Split
    {
        get
        {
            return m_split;
        }
    }

    public BAND this[int frequency]
    {
        get
        {
            return frequency < m_split ? BAND.LOW : BAND.HIGH;
        }
    }

    public int getIF(LO lo, int transponder)
    {
        return Math.Abs(transponder - lo[this[transponder]]);
    }
}
