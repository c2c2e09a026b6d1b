using System;

/// <summary>
/// A local-oscillator pair in MHz, one value per band. Two LOs are equal when both bands are.
/// </summary>
public class LO
{
    private int m_low;

    private int m_high;

    public LO(int low, int high)
    {
        m_low = low;
        m_high = high;
    }

    public int this[BAND band]
    {
        get
        {
            // Any band other than LOW gives the high value.
            return band == BAND.LOW ? m_low : m_high;
        }
    }

    public static LO LO_9750_10600()
    {
        return new LO(9750, 10600);
    }

    public static LO LO_10400()
    {
        // A single-LO pair has the same value for both bands, so the indexer returns it for either
        // band and ToString prints it once.
        return new LO(10400, 10400);
    }

    public static LO LO_10750()
    {
        return new LO(10750, 10750);
    }

    public static bool operator ==(LO a, LO b)
    {
        // Two nulls are equal; a null is never equal to an LO.
        if ((object)a == null || (object)b == null)
            return (object)a == (object)b;
        return a.m_low == b.m_low && a.m_high == b.m_high;
    }

    public static bool operator !=(LO a, LO b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return this == (obj as LO);
    }

    public override int GetHashCode()
    {
        // Equal pairs always give equal hashes. For 9750/10600: (10600 << 16) ^ 9750 = 694691350.
        return (m_high << 16) ^ m_low;
    }

    public override string ToString()
    {
        if (m_low == m_high)
            return m_low + " MHz";
        // For example, this prints "9750 / 10600 MHz".
        return m_low + " / " + m_high + " MHz";
    }
}
