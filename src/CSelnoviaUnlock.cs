/*
 * Builds a fixed request in which send[1] becomes 0x55 and the payload is AA 55 AA.
 */
using System.Windows.Forms;

//
//	Base class
//
public class CSelnoviaUnlock : CCrcFrame
{
    public CSelnoviaUnlock()
		: base("Enter Secret Mode", 0xA2, 3, 0)
	{
		byte[] values = null;
		m_flag = 0x00020000;
		
		m_frame.send[1] = 0x55;
		
		values = new byte[3];
		values[0] = 0xAA;
		values[1] = 0x55;
		values[2] = 0xAA;
		setDataBuffer(values);
	}
};
