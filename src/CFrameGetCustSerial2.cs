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
        Support[(OS)UNIT.SX2] = CCompiler.bgc(0x02, 0x01, 0x01, 0x0c);
        Support[(OS)UNIT.STB] = CCompiler.bgc(0x00, 0x00, 0x00, 0x0b);
        Support[(OS)UNIT.UCI] = CCompiler.bgc(0x00, 0x0e, 0x00, 0x00);
        Support[(OS)UNIT.CKY] = CCompiler.bgc(0x00, 0x00, 0x00, 0x01);
    }

    //
    // Properties
    //
    [Category("Response")]
    [DisplayName("Data")]
    public string Hex {
        get {
            string s = CStringConverter.ToHex(m_data);
            return s;
        }
    }

    //
    // From CCrcFrame
    //
    protected override int check_answer(byte[] answer)
    {
        byte[] data;

        int ret = base.check_answer(answer);
        // A failed answer resets m_data to null, so Hex never shows a serial left from an earlier
        // read.
        if (ret != 0) {
            data = null;
        }
        else {
            data = getDataBuffer(answer);
        }
        m_data = data;
        return ret;
    }

    // protected
    protected byte[] m_data;
}
