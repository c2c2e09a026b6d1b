public class CFrameSetGPADCLow : CCrcFrame
{
	//
	// Constructor
	//
	public CFrameSetGPADCLow()
		: base("Set GPADC Low threshold", 187, 1)
	{
		Support[(OS)UNIT.UCI] = CCompiler.bgc(0x00, 0x10, 0x00, 0x00);
		Support[(OS)UNIT.CKY] = CCompiler.bgc(0x00, 0x00, 0x00, 0x01);
	}

	//
	// From CCrcFrame
	//
	protected override int check_answer(byte[] answer)
	{
		// Only an acknowledge is checked; the reply carries no data.
		return check_ack(answer);
	}
}
