using System;
using System.ComponentModel;

// Command 0x5B: byte 3 holds the user band (bits 7..5) and the sub-command (bits 4..0), byte 4
// the argument.
internal class CFrameConfigI : CUbFilterI
{
    protected CFrameConfigI(int ub, String name, int sub, int value)
        : base(ub, name, 0x5B, 5)
    {
        // sub is ORed in unmasked, so it must stay in 0..0x1F; a larger value would overwrite the
        // user band bits 7..5 that the mask keeps.
        m_frame.send[3] = (byte)((m_frame.send[3] & 0xE0) | sub);
        Value = value;
    }

    protected bool probeSub(byte[] data)
    {
        // The sub-command is compared on its low five bits only, apart from the user band bits
        // above it.
        return probe(data) && (data[3] & 0x1F) == (m_frame.send[3] & 0x1F) && probe(data, 1, 1);
    }

    [Category("Properties")]
    public int Value
    {
        get { return m_frame.send[4]; }
        // Only the low eight bits are kept, so 300 is stored and read back as 44.
        set { m_frame.send[4] = (byte)value; }
    }
}

internal class CFrameSwitchOnOscAndRefI : CFrameConfigI
{
    public CFrameSwitchOnOscAndRefI(int ub, int value)
        : base(ub, "Switch ON Oscillator and Reference", 0x00, value)
    { }
}

internal class CFrameSwitchOnPllI : CFrameConfigI
{
    public CFrameSwitchOnPllI(int ub, int value)
        : base(ub, "Switch ON PLL", 0x01, value)
    { }
}

internal class CFrameSwitchR1aI : CFrameConfigI
{
    public static CFrameSwitchR1aI fromArray(byte[] data)
    {
        // The template carries user band 0, and a match returns that template rather than a frame
        // holding the received user band.
        CFrameSwitchR1aI frame = new CFrameSwitchR1aI(0);
        return frame.probeSub(data) ? frame : null;
    }

    public CFrameSwitchR1aI(int ub)
        : base(ub, "Switch R1a", 0x02, 0)
    { }
}

internal class CFrameSwitchR2aI : CFrameConfigI
{
    public static CFrameSwitchR2aI fromArray(byte[] data)
    {
        CFrameSwitchR2aI frame = new CFrameSwitchR2aI(0);
        return frame.probeSub(data) ? frame : null;
    }

    public CFrameSwitchR2aI(int ub)
        : base(ub, "Switch R2a", 0x03, 0)
    { }
}
