/*
 * Builds the configure frame (command 0x41), whose payload packs several fields into shared bytes.
 * UB and InputFreq split send[1], polarization and band share the two low bits of send[3], AGC and
 * OutputFreq split send[4], and Bandwidth fills the low seven bits of send[6]. Each setter clamps
 * its value, masks out only its own bits so the neighbouring field survives, and then refreshes
 * the trailing checksum.
 */
using System.ComponentModel;

public class CFrameDlnbConfig : CDlnbFrame
{
    public static CFrameDlnbConfig fromArray(byte[] data)
    {
        CFrameDlnbConfig frame = new CFrameDlnbConfig();

        return frame.probe(data, 1, 5) ? frame : null;
    }
    /// <summary>
    /// Added to the 11-bit frequency words, so the encodable range is 300 to 2347 (300 + 2047).
    /// </summary>
    private static int FREQ_OFFSET = 300;

    public CFrameDlnbConfig()
    : base("Configure", 0x41, 8)
    {
        setCrc();
    }

    [Category("Properties")]
    public int UB
    {
        get
        {
            return m_frame.send[1]>>3;
        }
        set
        {
            if (value < 0)
                value = 0;
            else if (value > 31)
                value = 31;
            m_frame.send[1] = (byte)((value<<3) | (m_frame.send[1] & 0x07));
            setCrc();
        }
    }

    [Category("Properties")]
    public int InputFreq
    {
        get
        {
            return (((m_frame.send[1] & 0x07) << 8)|m_frame.send[2])+FREQ_OFFSET;
        }
        set
        {
            if (value < FREQ_OFFSET)
                value =FREQ_OFFSET;
            else if (value > 2347)
                value = 2347;
            // Stores value - 300 as 11 bits, e.g. 1210 gives 910 = 0x38E: the low bits of send[1]
            // become 3 and send[2] becomes 0x8E, while UB in the top five bits of send[1] is kept.
            value = value - FREQ_OFFSET;
            m_frame.send[1] = (byte)((m_frame.send[1] & 0xf8) | (value >> 8));
            m_frame.send[2] = (byte)(value);
            setCrc();
        }
    }

    [Category("Properties")]
    public POLARIZATION Polarization
    {
        get
        {
            POLARIZATION polar = POLARIZATION.HORIZONTAL;
            // Codes 0 and 3 mean vertical, 1 and 2 horizontal. Together with Band, where bit 1
            // clear means high, the four codes are the four polarization/band pairs that setSwitch
            // writes.
            switch (m_frame.send[3] & 0x03)
            {
                case 0:
                    polar = POLARIZATION.VERTICAL;
                    break;
                case 1:
                    polar = POLARIZATION.HORIZONTAL;
                    break;
                case 2:
                    polar = POLARIZATION.HORIZONTAL;
                    break;
                case 3:
                    polar = POLARIZATION.VERTICAL;
                    break;
            }
            return polar;
        }
        set
        {
           
            // Passes the current Band so changing polarization keeps the band, as Band's setter
            // does in reverse; setSwitch also refreshes the checksum.
            setSwitch(value, Band);
        }
    }

    [Category("Properties")]
    public BAND Band
    {
        get
        {
            return (0 == (m_frame.send[3] & 0x02)) ? BAND.HIGH : BAND.LOW;
        }
        set
        {
            setSwitch(Polarization,value);
        }
    }

    [Category("Properties")]
    public int AGC
    {
        get
        {
            return m_frame.send[4] >> 3;
        }
        set
        {
            if (value < 0)
                value = 0;
            else if (value > 31)
                value = 31;
            m_frame.send[4] = (byte)((m_frame.send[4] & 0x07) | (value << 3));
            setCrc();
        }
    }

    [Category("Properties")]
    public int OutputFreq
    {
        // Same 11-bit layout as InputFreq, but in the low three bits of send[4] and all of
        // send[5].
        get { return (((m_frame.send[4] & 0x07) << 8) | (m_frame.send[5])&0x3FF)+FREQ_OFFSET; }
        set
        {
            if (value < FREQ_OFFSET)
                value = FREQ_OFFSET;
            else if (value > 2347)
                value = 2347;
            value = value - FREQ_OFFSET;
            m_frame.send[4] = (byte)((m_frame.send[4] & 0xf8) | (value >> 8));
            m_frame.send[5] = (byte)(value);
            setCrc();
        }
    }

    [Category("Properties")]
    public int Bandwidth
    {
        get { return m_frame.send[6] & ~0x80; }
        set
        {
            if (value < 0)
                value = 0;
            else if (value > 127)
                value = 127;
            // Bit 7 of send[6] is left as it was.
            m_frame.send[6] = (byte)((m_frame.send[6] & 0x80) | value);
            setCrc();
        }
    }

    private void setSwitch(POLARIZATION polarization, BAND band)
    {
        int sw = 0;
        // Both switch bits are cleared first, so a polarization other than VERTICAL or HORIZONTAL
        // leaves code 0, which reads back as vertical, high band.
        m_frame.send[3] = (byte)(m_frame.send[3] & 0xfc);
        if (polarization == POLARIZATION.VERTICAL)
        {
            sw = (band == BAND.LOW) ? 3 : 0;
            m_frame.send[3] |= (byte)(sw);
        }
        else
        {
            if (polarization == POLARIZATION.HORIZONTAL)
            {
                sw = (band == BAND.HIGH) ? 1 : 2;
                m_frame.send[3] |= (byte)(sw);
            }
        }
        setCrc();
    }
}
