/// <summary>
/// Command-188 frame for which no payload is set here, declared for two OS entries. Its reply is
/// checked only as an acknowledgement.
/// </summary>
public class CFrameSetGPADCHigh : CCrcFrame
{
    //
    // Constructor
    //
    public CFrameSetGPADCHigh()
        : base("Set GPADC High threshold", 188, 1)
    {
        Support[OS.BROADCOM] = Program.ToUInt32(0x00, 0x10, 0x00, 0x00);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0x00, 0x00, 0x00, 0x01);
    }

    //
    // From CCrcFrame
    //
    protected override int check_answer(byte[] answer)
    {
        return check_ack(answer);
    }
}
