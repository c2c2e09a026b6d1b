/// <summary>
/// Reset command 170 that carries a fixed four-byte payload set in the constructor. It sets
/// m_frame.sleep to 5 and treats the reply only as an acknowledgement through check_ack. fromArray
/// returns a frame only when probe matches the given bytes against its send length.
/// </summary>
public class CFrameReset : CCrcFrame
{
    //
    // Constructor from data
    //
    public static CFrameReset fromArray(byte[] data)
    {
        CFrameReset f = new CFrameReset();

        return f.probe(data, f.m_frame.send.Length, 1) ? f : null;
    }

    //
    // Constructor
    //
    public CFrameReset()
      : base("Reset Device", 170, 4, 1)
    {
        byte[] data = null;

        Support[OS.SELLADOR] = Program.ToUInt32(0x02, 0x01, 0x01, 0x0c);
        Support[OS.ENTROPIC] = Program.ToUInt32(0x00, 0x00, 0x00, 0x08);
        Support[OS.BROADCOM] = Program.ToUInt32(0x00, 0x0c, 0x00, 0x00);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0x00, 0x00, 0x00, 0x01);

        m_frame.sleep = 5;
        data = new byte[4];
        data[0] = 0xDE;
        data[1] = 0xAD;
        data[2] = 0xBE;
        data[3] = 0xEF;

        setDataBuffer(data);
    }

    //
    // From CCrcFrame
    //
    protected override int check_answer(byte[] answer)
    {
        return check_ack(answer);
    }
}
