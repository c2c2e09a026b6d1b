/*
 * Same read path as CFrameGetCustSerial1 but with command 178. The reply is validated by the base
 * class, its payload bytes are kept in m_data, and Hex shows them in hexadecimal.
 */
using System;
using System.ComponentModel;

public class CFrameGetCustSerial2 : CCrcFrame
{
    //
    // Constructor
    //
    public CFrameGetCustSerial2()
        : base("Get Customer Serial Version-2", 178, 11)
    {
        Support[OS.SELLADOR] = Program.ToUInt32(0x02, 0x01, 0x01, 0x0c);
        Support[OS.ENTROPIC] = Program.ToUInt32(0x00, 0x00, 0x00, 0x0b);
        Support[OS.BROADCOM] = Program.ToUInt32(0x00, 0x0e, 0x00, 0x00);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0x00, 0x00, 0x00, 0x01);
    }

    //
    // Properties
    //
    [Category("Response")]
    [DisplayName("Data")]
    public string Hex {
        get {
            return CStringConverter.ToHex(m_data);
        }
    }

    //
    // From CCrcFrame
    //
    protected override int check_answer(byte[] answer)
    {
        byte[] data;

        int ret = base.check_answer(answer);
        if (ret != 0) {
            data = null;
        }
        else {
            data = getDataBuffer(answer);
        }
        // Overwritten on every call. On a nonzero base result it becomes null, so Hex never
        // reflects an earlier successful reply.
        m_data = data;
        return ret;
    }

    // protected
    protected byte[] m_data;
}
