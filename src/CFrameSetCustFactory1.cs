/*
 * Sends a customer factory version-1 block held in the send buffer and expects only an
 * acknowledgement in reply.
 */
using System.ComponentModel;
using System.Windows.Forms;

//
//	Base class
//

public class CFrameSetCustFactory1 : CCrcFrame
{
    public CFrameSetCustFactory1()
		: base("Set Customer Factory Version-1", 151, 13, 1)
	{
        Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 11);
        Support[OS.BROADCOM] = Program.ToUInt32(0, 16, 0, 0);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
        m_flag = 0x00010000;
	}

	[Category("Properties")]
	public byte[] Data
	{
		set
		{
			setDataBuffer(value);
		}
		get
		{
			// Reads the payload back out of the send buffer, so it reflects whatever the setter
			// last stored.
			return (byte[])getDataBuffer(m_frame.send);
		}
	}
	
	override protected int check_answer(byte[] answer)
	{
		return check_ack(answer);
	}
};
