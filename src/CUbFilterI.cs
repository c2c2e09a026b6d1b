/*
 * Encodes EN50494-style frames: each one starts e0 00 cmd, and send[3] holds the user band in its
 * top three bits. CUbFilterI adds a header probe and the UB field. The two concrete frames share
 * command 0x5A, and the power-off parser alone also requires zero payload bits. The channel-change
 * frame keeps LO, transponder and frequency as fields and rebuilds send[3] and send[4] from them
 * in compute whenever one changes.
 */
using System;
using System.ComponentModel;

internal class CUnicableI : CFilter
{
    public static int USERBAND = 8;
    protected static int PIN_INCREMENT = 2;
    protected static int T_OFFSET = 350;
    protected CUnicableI(String name, byte cmd, int sendMax)
    : base(name, sendMax, 0)
    {
        m_flag = (uint)CFilter.FLAG.UNICABLE_I;
        m_frame.send[0] = (byte)0xe0;
        m_frame.send[1] = (byte)0x00;
        m_frame.send[2] = cmd;
    }
}

internal class CUbFilterI : CUnicableI
{
    protected CUbFilterI(int ub, String name, byte cmd, int sendMax)
        : base(name, cmd, sendMax)
    {
        Support[OS.SELLADOR] = Program.ToUInt32(2, 1, 1, 12);
        Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 7);
        Support[OS.BROADCOM] = Program.ToUInt32(0, 10, 0, 0);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
        UB = ub;
    }

    /// <summary>
    /// Accepts at least five bytes whose byte 0 and command byte 2 match this frame. Byte 1 may be
    /// 0x00, 0x10 or 0x11, so it is not compared with send[1].
    /// </summary>
    protected bool probe(byte[] data)
    {
        if (data == null || data.Length < 5)
            return false;

        if (m_frame.send[0] != data[0]
            || m_frame.send[2] != data[2])
            return false;

        if (data[1] != 0x00 && data[1] != 0x10 && data[1] != 0x11)
            return false;

        return true;
    }

    [Category("Properties"), Description("Value stored on 3 bits (from 0 to 7)")]
    public int UB
    {
        get { return m_frame.send[3]>>5; }
        set
        {
            if (value < 0)
                value = 0;
            else if (value >= 8)
                value = 7;
            // Only bits 5-7 change; the position, polarization and frequency bits below them stay.
            m_frame.send[3] = (byte)((value << 5) | (m_frame.send[3] & 0x1F));
        }
    }

    public override String ToString()
    {
        return "[EN50494] " + m_name + " (UB" + UB + ")";
    }
}

internal class CFramePowerOffI : CUbFilterI
{
    public static CFramePowerOffI fromArray(byte[] data)
    {
        CFramePowerOffI frame = new CFramePowerOffI(0);

        // Power-off and channel change share command 0x5A, so the array counts as power-off only
        // when the two low bits of byte 3 and all of byte 4 are zero.
        if (!frame.probe(data)
            || (data[3] & 0x03) != 0
            || data[4] != 0x00)
            return null;
        return frame.probe(data, 1, 1) ? frame : null;
    }

    public CFramePowerOffI(int ub)
        : base(ub, "Power OFF", 0x5A, 5)
    {
    }
}

internal class CFrameChannelChangeI : CUbFilterI
{
    private CBand m_band;
    private LO m_lo;
    private int m_frequency;
    private int m_transponder;

    public static CFrameChannelChangeI fromArray(byte[] data)
    {
        CFrameChannelChangeI frame = new CFrameChannelChangeI(0);

        if (!frame.probe(data))
            return null;
        return frame.probe(data, 1, 1) ? frame : null;
    }

    public CFrameChannelChangeI(int ub)
        : base(ub, "Channel Change", 0x5A, 5)
    {
        // Defaults to the band's low-band frequency, with Frequency set to the IF that the LO
        // gives for it; compute then fills the frame bytes.
        m_band = CBand.Ku();
        m_lo = LO.LO_9750_10600();
        m_transponder = m_band.get_Frequency(BAND.LOW);
        m_frequency = m_band.getIF(m_lo, m_transponder);
        compute();
    }

    [Category("Properties")]
    public LO Lo
    {
        get
        {
            return m_lo;
        }
        set
        {
            m_lo = value;
            compute();
        }
    }

    [Category("Properties")]
    public POSITION Position
    {
        get
        {
            POSITION ret = (0 == (m_frame.send[3] & 0x10))
            ? POSITION.A
            : POSITION.B;
            return ret;
        }
        set
        {
            // Only bit 4 is written, so C maps like A and D like B, and the getter returns only A
            // or B.
            int position = m_frame.send[3] & ~0x10;
            if (value == POSITION.B || value == POSITION.D)
            {
                position |= 0x10;
            }
            m_frame.send[3] = (byte)position;
        }
    }

    [Category("Properties")]
    public POLARIZATION Polarization
    {
        get
        {
            POLARIZATION ret =
            (0 == (m_frame.send[3] & 0x08))
                ? POLARIZATION.VERTICAL
                : POLARIZATION.HORIZONTAL;
            return ret;
        }
        set
        {
            int polarization = m_frame.send[3] & ~0x08;
            if (value == POLARIZATION.HORIZONTAL)
            {
                polarization |= 0x08;
            }
            m_frame.send[3] = (byte)polarization;
        }
    }

    [Category("Properties")]
    public int Frequency
    {
        get
        {
            return m_frequency;
        }
        set
        {
            m_frequency = value;
            compute();
        }
    }

    [Category("Properties")]
    public int Transponder
    {
        get
        {
            return m_transponder;
        }
        set
        {
            m_transponder = value;
            compute();
        }
    }

    private void compute()
    {
        int fBIF;
        int fDiff;
        // The band picks which LO value is subtracted. The absolute difference plus Frequency,
        // divided by 4, minus 350, gives a 10-bit word, with bit 10 set for the high band. E.g. a
        // difference of 1200 and Frequency 1400 give 2600/4 - 350 = 300 = 0x12C, so in the low
        // band the low bits of send[3] become 1 and send[4] becomes 0x2C.
        BAND band = m_band[m_transponder];
        fDiff = m_transponder - m_lo[band];/*MHz*/
        if (fDiff < 0) { fDiff=-fDiff; }
        fBIF = (fDiff + m_frequency)/4 - T_OFFSET;
        fBIF = fBIF & 0x3FF;
        
        if (band == BAND.HIGH) { fBIF = fBIF | 0x400;}
        
        // Bits 3-7 of send[3], holding UB, polarization and position, are kept.
        m_frame.send[3] = (byte)((m_frame.send[3] & 0xf8) | (fBIF >> 8));
        m_frame.send[4] = (byte)(fBIF & 0xff);
    }
}
