/// <summary>
/// Command-187 frame built like the high-threshold one: no payload set here, and the reply is
/// accepted through check_ack.
/// </summary>
public class CFrameSetGPADCLow : CCrcFrame
{
	//
	// Constructor
	//
	public CFrameSetGPADCLow()
		: base("Set GPADC Low threshold", 187, 1)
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
