using System;
using System.ComponentModel;

internal class CFrameChannelPresetChangeII : CUbFilterII
{
    public CFrameChannelPresetChangeII(int ub, int preset)
        : base(ub, "Channel Preset Change", 0x72, 3, 0)
    {
        // The setter keeps only the low eight bits of the preset.
        Preset = preset;
    }

    [Category("Properties")]
    public int Preset
    {
        get { return m_frame.send[2]; }
        set { m_frame.send[2] = (byte)value; }
    }
}

// Command 0x77: byte 1 holds the user band (bits 7..3) and the setting group (bits 2..0), byte 2
// the value.
internal class CFrameConfigII : CUbFilterII
{
    protected CFrameConfigII(int ub, String name, int group, int value)
        : base(ub, name, 0x77, 3, 0)
    {
        // group is ORed in unmasked, so it must stay in 0..7; a larger value would spill into the
        // user band bits 7..3 kept by the 0xF8 mask.
        m_frame.send[1] = (byte)((m_frame.send[1] & 0xF8) | group);
        Value = value;
    }

    /* The same command, setting group and value as this frame. */
    protected bool probeValue(byte[] data)
    {
        // The length must be exactly 3. Because the value byte is compared too, each burst
        // subclass matches only the one value it was built with. Bits 7..3 of byte 1 take no part
        // in the masked comparison.
        return data.Length == 3 && data[0] == m_frame.send[0] && (data[1] & 0x07) == (m_frame.send[1] & 0x07)
            && data[2] == m_frame.send[2] && probe(data, 1, 1);
    }

    [Category("Properties")]
    public int Value
    {
        get { return m_frame.send[2]; }
        // Only the low eight bits are kept, so 256 is stored as 0.
        set { m_frame.send[2] = (byte)value; }
    }
}

internal class CFrameConfigPinAndMiscellaneousII : CFrameConfigII
{
    public CFrameConfigPinAndMiscellaneousII(int ub, int value)
        : base(ub, "Config PIN and Miscellaneous", 0, value)
    { }
}

internal class CFrameConfigBandwidthAndLfII : CFrameConfigII
{
    public CFrameConfigBandwidthAndLfII(int ub, int value)
        : base(ub, "Config Bandwidth and LF", 1, value)
    { }
}

internal class CFrameConfigExtendedII : CFrameConfigII
{
    public CFrameConfigExtendedII(int ub, int value)
        : base(ub, "Config Extended", 3, value)
    { }
}

// Group 2; the DiSEqC burst settings below are its values: bit 0 high band, bits 2..1 disabled (0),
// even (1) or position (2).
internal class CFrameMiscellaneousII : CFrameConfigII
{
    /// <summary>
    /// The public form names the frame after its group; the protected one lets fixed-value
    /// subclasses give their own name.
    /// </summary>
    public CFrameMiscellaneousII(int ub, int value)
        : this(ub, "Miscellaneous", value)
    { }

    protected CFrameMiscellaneousII(int ub, String name, int value)
        : base(ub, name, 2, value)
    { }
}

internal class CFrameDiseqcBurstDisLoII : CFrameMiscellaneousII
{
    public static CFrameDiseqcBurstDisLoII fromArray(byte[] data)
    {
        CFrameDiseqcBurstDisLoII frame = new CFrameDiseqcBurstDisLoII(0);
        // A match returns this template with user band 0, not the user band of the received bytes.
        return frame.probeValue(data) ? frame : null;
    }

    public CFrameDiseqcBurstDisLoII(int ub)
        : base(ub, "DiSEqC Burst Disabled, Low", 0x00)
    { }
}

internal class CFrameDiseqcBurstDisHiII : CFrameMiscellaneousII
{
    public static CFrameDiseqcBurstDisHiII fromArray(byte[] data)
    {
        CFrameDiseqcBurstDisHiII frame = new CFrameDiseqcBurstDisHiII(0);
        return frame.probeValue(data) ? frame : null;
    }

    public CFrameDiseqcBurstDisHiII(int ub)
        : base(ub, "DiSEqC Burst Disabled, High", 0x01)
    { }
}

internal class CFrameDiseqcBurstEvenLoII : CFrameMiscellaneousII
{
    public static CFrameDiseqcBurstEvenLoII fromArray(byte[] data)
    {
        CFrameDiseqcBurstEvenLoII frame = new CFrameDiseqcBurstEvenLoII(0);
        return frame.probeValue(data) ? frame : null;
    }

    /// <summary>
    /// Even (1) in bits 2..1 gives 2; low band leaves bit 0 clear, so the value is 0x02.
    /// </summary>
    public CFrameDiseqcBurstEvenLoII(int ub)
        : base(ub, "DiSEqC Burst Even, Low", 0x02)
    { }
}

internal class CFrameDiseqcBurstEvenHiII : CFrameMiscellaneousII
{
    public static CFrameDiseqcBurstEvenHiII fromArray(byte[] data)
    {
        CFrameDiseqcBurstEvenHiII frame = new CFrameDiseqcBurstEvenHiII(0);
        return frame.probeValue(data) ? frame : null;
    }

    public CFrameDiseqcBurstEvenHiII(int ub)
        : base(ub, "DiSEqC Burst Even, High", 0x03)
    { }
}

internal class CFrameDiseqcBurstPosHiII : CFrameMiscellaneousII
{
    public static CFrameDiseqcBurstPosHiII fromArray(byte[] data)
    {
        CFrameDiseqcBurstPosHiII frame = new CFrameDiseqcBurstPosHiII(0);
        return frame.probeValue(data) ? frame : null;
    }

    /// <summary>
    /// Position (2) in bits 2..1 gives 4, and high band sets bit 0, so the value is 0x05.
    /// </summary>
    public CFrameDiseqcBurstPosHiII(int ub)
        : base(ub, "DiSEqC Burst Position, High", 0x05)
    { }
}
