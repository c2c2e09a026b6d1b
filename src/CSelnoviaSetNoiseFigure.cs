/*
 * Builds a three-byte noise figure test request, a 16-bit frequency followed by a polarization
 * byte, and expects an acknowledgement.
 */
using System.ComponentModel;
using System.Windows.Forms;

//
//	Base class
//
public class CSelnoviaSetNoiseFigure : CCrcFrame
{
    public CSelnoviaSetNoiseFigure()
		: base("Set Noise Figure Test Mode", 0x92, 3, 1)
	{
        Support[OS.SELLADOR] = Program.ToUInt32(2, 1, 1, 25);
		m_flag = 0x00020000;

		Frequency	= 0;
		Polarization	= POLARIZATION.VERTICAL;
	}

	[Category("Properties")]
	[Description("Value stored on 16 bits")]
	public int Frequency
	{
		set
		{
			// Capped at 0xFFFF and sent big-endian, so 10000 goes out as 27 10; the polarization
			// byte is copied from send[4] so that it survives.
			byte[] tmp = null;
			if(value > 0xFFFF)
			{
				value = 0xFFFF;
			}
			tmp = new byte[3];
			tmp[0] = (byte)(value >> 8);
			tmp[1] = (byte)(value >> 0);
			tmp[2] = m_frame.send[4];
			setDataBuffer(tmp);
		}
		
		get
		{
			return ((m_frame.send[2] << 8) + m_frame.send[3]);
		}
	}

	[Category("Properties")]
	public POLARIZATION Polarization
	{
		set
		{
			byte[] tmp = new byte[3];
			tmp[0] = m_frame.send[2];
			tmp[1] = m_frame.send[3];
			// HORIZONTAL is sent as 0x01 and anything else as 0x02; the getter tests only bit 0,
			// so 0x02 reads back as VERTICAL.
			tmp[2] = (byte)((value == POLARIZATION.HORIZONTAL) ? 0x01 : 0x02);
			setDataBuffer(tmp);
		}
		get
		{
			return ((m_frame.send[4] & 0x01) == 0) ? POLARIZATION.VERTICAL : POLARIZATION.HORIZONTAL;
		}
	}

	override protected int check_answer(byte[] answer)
	{
		return check_ack(answer);
	}
};
