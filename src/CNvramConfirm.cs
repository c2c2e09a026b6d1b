/*
 * Builds the confirm step of an NVRAM transfer, which carries a 24-bit length, and reports whether
 * the first reply byte is 1.
 */
using System.ComponentModel;

//
//	Base class
//

class CNvramConfirm : CNvramFilter
{
	static public int LENGTH_MIN = 0;
	static public int LENGTH_MAX = 0xFFFFFF;

	public static CNvramConfirm fromArray(byte[] data)
	{
		CNvramConfirm obj = new CNvramConfirm(0);
		
		return obj.probe(data, 2, 0) ? obj : null;
	}
	
    public CNvramConfirm(int length)
		: base("Confirm", 127, 32, 5, 2)
	{
        Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 9);
        Support[OS.BROADCOM] = Program.ToUInt32(0, 10, 0, 0);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);

		m_flag       |= 0x08;
		m_frame.term  = true;
		m_frame.sleep = 1;
		
		this.Length   = length;
	}
	
	[Category("Properties")]
	public int Length
	{
		set
		{
			if (value < LENGTH_MIN)
			{ 
				value = LENGTH_MIN;
			}
			if (value > LENGTH_MAX)
			{
				value = LENGTH_MAX;
			}
			
			// Clamped to 0..0xFFFFFF and stored big-endian over three bytes, so 0x012345 becomes
			// 01 23 45.
			m_frame.send[2] = (byte)(value >> 16);
			m_frame.send[3] = (byte)(value >> 8);
			m_frame.send[4] = (byte)(value >> 0);
		}
		get
		{
			return (m_frame.send[2] << 16) | (m_frame.send[3] << 8) | (m_frame.send[4] << 0);
		}
	}
	
	override protected int check_answer(byte[] answer)
	{
		// Returns 1 only when the base check returns 0 and the first reply byte is 1, and
		// otherwise returns 0, which inverts the base check's return value.
		return (base.check_answer(answer) == 0 && answer[0] == 1) ? 1 : 0;
	}
};
