/*
 * Requests the output port number and takes it from the second byte of the reply, using its own
 * reply check in place of the base one.
 */
using System.ComponentModel;
using System.Windows.Forms;

//
//	Base class
//

public class CFrameGetOutputPort : CCrcFrame
{
	protected int m_port;
	
	public static CFrameGetOutputPort fromArray(byte[] data)
	{
		CFrameGetOutputPort f = new CFrameGetOutputPort();
		return f.probe(data, f.m_frame.send.Length, 1) ? f : null;
	}

	public CFrameGetOutputPort()
		: base("Get Output Port Number", unchecked((byte)0xA2), 0, 2)
	{
        Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 8);
        Support[OS.BROADCOM] = Program.ToUInt32(0, 13, 0, 0);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
        m_flag = 0x00010000;
	}

	[Category("Response")]
	public int Port
	{
		get
		{
			return m_port;
		}
	}
	
	override protected int check_answer(byte[] answer)
	{
		// The reply must be non-null, exactly m_frame.receive bytes long and start with 0x74; on
		// rejection m_port keeps its previous value.
		if (answer == null || answer.Length != m_frame.receive || answer[0] != 0x74)
		{
			return -1;
		}
			
		m_port = answer[1];

		return 0;
	}
};
