/*
 * Encodes EN50607-style frames and checks their replies. CUnicableII puts the command in send[0]
 * and, after CFilter's own check, accepts an empty answer or one starting with 0x74.
 * CUnicableQuery sends one byte and turns a five-byte reply into a 32-bit mask. CUbFilterII puts
 * the user band in the top five bits of send[1] and rejects replies that echo another band, and
 * its subclasses decode the reply into a stored value that they announce through an event. The
 * power-off and switch-on frames all use command 0x70 and differ only in the 11-bit word in
 * send[1..2], which their parsers test first.
 */
using System;
using System.ComponentModel;

public class CUnicableII : CFilter
{
    public static int USERBAND = 32;
    protected static int T_OFFSET = 100;

    protected CUnicableII(String name, byte cmd, int sendMax, int rcvMax)
    : base(name, sendMax, rcvMax)
    {
        m_flag = (uint)CFilter.FLAG.UNICABLE_II;
        m_frame.send[0] = cmd;
    }

    /// <summary>
    /// Runs the base check first and passes on any non-zero result unchanged. After that, an empty
    /// answer counts as success; otherwise the first byte must be 0x74, or -1 is returned.
    /// </summary>
    protected override Int32 check_answer(byte[] answer)
    {
        int ret = base.check_answer(answer);
        if (0 != ret)
            return ret;
        if (answer.Length == 0 || answer[0] == 0x74)
            return 0;

        return -1;
    }
}

internal class CUnicableQuery : CUnicableII
{
    protected uint m_mask = 0;
    protected CUnicableQuery(String name, byte cmd)
    : base(name, cmd, 1, 5)
    {
        Support[OS.SELLADOR] = Program.ToUInt32(2, 1, 1, 12);
        Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 7);
        Support[OS.BROADCOM] = Program.ToUInt32(0, 10, 0, 0);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
    }

    protected override Int32 check_answer(byte[] answer)
    {
        // Cleared first so a rejected answer leaves 0 in Mask and Hex.
        m_mask = 0;
        int ret = base.check_answer(answer);
        if (ret == 0)
        {
            // Bytes 1 to 4 of the answer, most significant first: 74 00 00 01 03 gives 0x00000103.
            m_mask =	(((uint)(answer[1]))<<24)
				|	(((uint)(answer[2]))<<16)
				|	(((uint)(answer[3])) << 8)
				|	 ((uint)(answer[4]))
						;
        }
        return ret;
    }

    [Browsable(false)]
    public uint Mask { get { return m_mask; } }

    [Category("Response")]
    [DisplayName("Mask")]
    public string Hex { get { return "0x" + m_mask.ToString("X8"); } }

    public override String ToString()
    {
        return "[EN50607] " + m_name;
    }
}

internal class CFrameUbAvail : CUnicableQuery
{
    public static CFrameUbAvail fromArray(byte[] data)
    {
        CFrameUbAvail frame = new CFrameUbAvail();

        return frame.probe(data, 1, 1) ? frame : null;
    }

    public CFrameUbAvail()
    : base("User Band Available", 0x7A)
    { }
}

internal class CFrameUbPin : CUnicableQuery
{
    public static CFrameUbPin fromArray(byte[] data)
    {
        CFrameUbPin frame = new CFrameUbPin();

        return frame.probe(data, 1, 1) ? frame : null;
    }

    public CFrameUbPin()
    : base("User Band pin protected", 0x7B)
    { }
}

internal class CFrameUbInUse : CUnicableQuery
{

    public static CFrameUbInUse fromArray(byte[] data)
    {
        CFrameUbInUse frame = new CFrameUbInUse();

        return frame.probe(data, 1, 1) ? frame : null;
    }

    public CFrameUbInUse()
    : base("User Band in use", 0x7C)
    { }
}


internal class CUbFilterII : CUnicableII
{
    /// <summary>
    /// Reads the 11-bit word from the low three bits of byte 1 and all of byte 2. Arrays shorter
    /// than four bytes give -1, which matches none of the values 0 to 3 that the parsers test.
    /// </summary>
    protected static int getTword(byte[] data)
    {
        if (data == null || data.Length < 4)
            return -1;

        return ((data[1] & 0x07) << 8) | data[2];
    }

    protected CUbFilterII(int ub, String name, byte cmd, int sendMax, int rcvMax)
        : base(name, cmd, sendMax, rcvMax)
    {
        Support[OS.SELLADOR] = Program.ToUInt32(2, 1, 1, 12);
        Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 7);
        Support[OS.BROADCOM] = Program.ToUInt32(0, 10, 0, 0);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
        UB = ub;
    }

    [Category("Properties"), Description("Value stored on 5 bits (from 0 to 31)")]
    public int UB
    {
        get { return m_frame.send[1] >> 3; }
        set
        {
            if (value < 0)
                value = 0;
            else if (value >= 32)
                value = 31;
            // Only bits 3-7 change; the low three bits of the frequency word stay.
            m_frame.send[1] = (byte)((value << 3) | (m_frame.send[1] & 0x07));
        }
    }

    protected override Int32 check_answer(byte[] answer)
    {
        int ret = base.check_answer(answer);
        if (0 != ret)
            return ret;

        if (answer.Length == 0)
            return 0;
        // The reply echoes the user band in the top five bits of byte 1, and a mismatch means the
        // reply belongs to another band.
        if ((answer[1] >> 3) != (m_frame.send[1] >> 3))
            return -1;

        return 0;
    }

    public override String ToString()
    {
        // Shows the band counting from 1, so UB 0 prints as UB1.
        return "[EN50607] " + m_name + " (UB" + (UB + 1) + ")";
    }
}

internal class CFrameUbFreq : CUbFilterII
{
    public static CFrameUbFreq fromArray(byte[] data)
    {
        CFrameUbFreq frame = new CFrameUbFreq(0);

        return frame.probe(data, 1, 1) ? frame : null;
    }

    public CFrameUbFreq(int ub)
        : base(ub, "Frequency", 0x7D, 2, 3)
    { }

    public delegate void FrequencyEventHandler(int ub, int frequency);

    public event FrequencyEventHandler Freq;

    protected void raise_Freq(int ub, int frequency) { if (null != Freq) Freq(ub, frequency);}

    private int m_frequency;

    [Category("Response")]
    public int Frequency { get { return m_frequency; } }

    protected override Int32 check_answer(byte[] answer)
    {
        m_frequency = 0;
        int ret = base.check_answer(answer);
        if (ret == 0)
        {
            // The 11-bit word plus 100; results under 203 are wrapped up by 0x800 (2048). E.g.
            // word 80 gives 180, then 2228, while word 1000 gives 1100.
            m_frequency = ((answer[1] & 0x07) << 8) | answer[2];
            m_frequency += T_OFFSET;
            if (m_frequency < 203)
            {
                m_frequency = m_frequency + 0x800;
            }
        }
        // Raised on every answer, with 0 when the check failed, so listeners also see failures.
        raise_Freq(UB, m_frequency);
        return ret;
    }
}

internal class CFrameUbSwitches : CUbFilterII
{
    public static CFrameUbSwitches fromArray(byte[] data)
    {
        CFrameUbSwitches frame = new CFrameUbSwitches(0);

        return frame.probe(data, 1, 1) ? frame : null;
    }

    public CFrameUbSwitches(int ub)
    : base(ub, "Switches", 0x7E, 2, 3)
    { }

    public delegate void SwitchesEventHandler(int ub, int switches);

    public event SwitchesEventHandler Switches;

    protected void raise_Switches(int ub, int sw) { if (null != Switches) Switches(ub, sw); }

    private int m_switch;

    [Category("Response")]
    public int Switch { get { return m_switch; } }

    protected override Int32 check_answer(byte[] answer)
    {
        m_switch = 0;
        int ret = base.check_answer(answer);
        if (ret == 0)
        {
            // The switch state is the whole of byte 2 of the reply.
            m_switch = answer[2];
        }
        raise_Switches(UB, m_switch);
        return ret;
    }
}

internal class CFrameUbBandwidth : CUbFilterII
{
    public CFrameUbBandwidth(int ub)
    : base(ub, "Bandwidth", 0x81, 2, 3)
    {
        // Reassigns two entries already set by the base constructor, and re-flags the frame as
        // SKY.
        Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 15);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
        m_flag = (uint)CFilter.FLAG.SKY;
    }

    public delegate void BandwidthEventHandler(int ub, int bw);

    public event BandwidthEventHandler BW;

    protected void raise_BW(int ub, int bw) { if (null != BW) BW(ub, bw); }

    private int m_bw;

    [Category("Response")]
    public int Bandwidth { get { return m_bw; } }

    public override String ToString()
    {
        return "[SKY] " + m_name + " (UB" + (UB + 1) + ")";
    }

    protected override Int32 check_answer(byte[] answer)
    {
        m_bw = 0;
        int ret = base.check_answer(answer);
        // The bandwidth is taken only from an answer starting with 0x74 that echoes this user
        // band.
        if (ret == 0 && answer[0] == 0x74 && (answer[1] >> 3) == (m_frame.send[1] >> 3))
        {
            m_bw = answer[2];
        }
        // Raised even when nothing was accepted, with 0.
        raise_BW(UB, m_bw);
        return ret;
    }
}

internal class CFramePowerOffII : CUbFilterII
{
    public static CFramePowerOffII fromArray(byte[] data)
    {
        CFramePowerOffII frame = null;

        // The word must be 0 for power-off. The CW and all-on frames below test 1, 2 and 3 the
        // same way, so one array maps to at most one of these four.
        if (getTword(data) != 0)
            return null;
        frame = new CFramePowerOffII(0);
        return frame.probe(data, 1, 1) ? frame : null;
    }

    public CFramePowerOffII(int ub)
        : base(ub, "Power OFF", 0x70, 4, 0)
    {
        // Byte 2 carries the low eight bits of the word, here 0.
        m_frame.send[2] = 0x00;
    }
}

internal class CFrameSwitchOnCwCenterII : CUbFilterII
{

    public static CFrameSwitchOnCwCenterII fromArray(byte[] data)
    {
        CFrameSwitchOnCwCenterII frame = null;

        if (getTword(data) != 1)
            return null;
        frame = new CFrameSwitchOnCwCenterII(0);
        return frame.probe(data, 1, 1) ? frame : null;
    }

    public CFrameSwitchOnCwCenterII(int ub)
        : base(ub, "CW tone a the center", 0x70, 4, 0)
    {
        m_frame.send[2] = 0x01;
    }
}

internal class CFrameSwitchOnCwCenter20MHZII : CUbFilterII
{
    public static CFrameSwitchOnCwCenter20MHZII fromArray(byte[] data)
    {
        CFrameSwitchOnCwCenter20MHZII frame = null;

        if (getTword(data) != 2)
            return null;
        frame = new CFrameSwitchOnCwCenter20MHZII(0);
        return frame.probe(data, 1, 1) ? frame : null;
    }

    public CFrameSwitchOnCwCenter20MHZII(int ub)
        : base(ub, "CW tone a the center + 20MHz", 0x70, 4, 0)
    {
        m_frame.send[2] = 0x02;
    }
}

internal class CFrameSwitchAllOnII : CUbFilterII
{
    public static CFrameSwitchAllOnII fromArray(byte[] data)
    {
        CFrameSwitchAllOnII frame = null;

        if (getTword(data) != 3)
            return null;
        frame = new CFrameSwitchAllOnII(0);
        return frame.probe(data, 1, 1) ? frame : null;
    }

    public CFrameSwitchAllOnII(int ub)
        : base(ub, "Switch ON All User Bands", 0x70, 4, 0)
    {
        m_frame.send[2] = 0x03;
    }

    public override String ToString()
    {
        return "[EN50607] " + m_name;
    }
}

internal class CFrameChannelChangeII : CUbFilterII
{
    private CBand m_band;
    private LO m_lo;

    /// <summary>
    /// Unlike the fixed-word frames, it does not test the word, so any array that probe accepts is
    /// taken as a channel change.
    /// </summary>
    public static CFrameChannelChangeII fromArray(byte[] data)
    {
        CFrameChannelChangeII frame = new CFrameChannelChangeII(0);

        return frame.probe(data, 1, 1) ? frame : null;
    }

    public CFrameChannelChangeII(int ub)
        : base(ub, "Channel Change", 0x70, 4, 0)
    {
        m_band = CBand.Ku();
        m_lo = LO.LO_9750_10600();
        // Goes through the Transponder setter, so m_band and m_lo must already be set; this writes
        // the frequency word and the band bit.
        Transponder = m_band.get_Frequency(BAND.LOW);
    }

    [Category("Properties")]
    public LO Lo
    {
        get
        {
            return m_lo;
        }
        // Only the field changes and the stored word stays, so Transponder then reads back with
        // the new LO value added.
        set
        {
            m_lo = value;
        }
    }

    [Category("Properties")]
    public POSITION Position
    {
        get
        {
            POSITION position;
            switch (m_frame.send[3] & 0x0c)
            {
                default:
                case 0x00:
                    position = POSITION.A;
                    break;
                case 0x04:
                    position = POSITION.B;
                    break;
                case 0x08:
                    position = POSITION.C;
                    break;
                case 0x0c:
                    position = POSITION.D;
                    break;
            }
            return position;
        }
        set
        {
            // The enum value is ORed in unshifted and unmasked, so it reads back only when it
            // equals the matching mask 0x00, 0x04, 0x08 or 0x0C.
            m_frame.send[3] = (byte)((m_frame.send[3] & ~0x0c) | (byte)(value));
        }
    }

    [Category("Properties")]
    public POLARIZATION Polarization
    {
        get
        {
            POLARIZATION ret =
            (0 == (m_frame.send[3] & 0x02))
                ? POLARIZATION.VERTICAL
                : POLARIZATION.HORIZONTAL;
            return ret;
        }
        set
        {
            // Bit 1 set means horizontal; the band bit 0 and the position bits 2-3 stay.
            int polarization = m_frame.send[3] & ~0x02;
            if (value == POLARIZATION.HORIZONTAL)
            {
                polarization |= 0x02;
            }
            m_frame.send[3] = (byte)polarization;
        }
    }

    [Category("Properties")]
    public int Transponder
    {
        get
        {
            BAND band;
            if ((m_frame.send[3] & 0x01) != 0)
                band = BAND.HIGH;
            else
                band = BAND.LOW;

            // Inverse of the setter: words below 0xD5 (213) were wrapped, so 0x7F6 (2038) is added
            // back before adding 100 and the LO of the band in bit 0.
            int bIF = ((m_frame.send[1] & 0x07) << 8)  | (m_frame.send[2]);
            if ( bIF < 0xd5)
                bIF += 0x07F6;
            return bIF + T_OFFSET +  m_lo[band];
        }
        set
        {
            // IF minus 100; values of 0x800 or more are wrapped down by 0x7F6. E.g. IF 1210 stores
            // 1110 = 0x456 (send[1] low bits 4, send[2] 0x56). IF 2200 gives 2100, stored as 62,
            // which the getter turns back into 2100.
            int fBIF = m_band.getIF (m_lo,value) - T_OFFSET;
            if (fBIF >= 0x0800)
            {
                fBIF = fBIF - 0x7F6;
            }
            fBIF = fBIF & 0x7FF;
            // Bit 0 marks the high band, as m_band classifies the same transponder value.
            int bits = m_frame.send[3] & ~0x01;
            if (m_band[value] == BAND.HIGH) { bits |= 0x01; }

            m_frame.send[1] = (byte)((m_frame.send[1] & 0xf8) | (fBIF >> 8));
            m_frame.send[2] = (byte)(fBIF & 0xff);
            m_frame.send[3] = (byte)bits;
        }
    }
}
