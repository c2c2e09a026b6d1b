/*
 * Requests a temperature with a frame that checks its own reply; the second reply byte becomes the
 * reading when the reply passes.
 */
using System.ComponentModel;
using System.Windows.Forms;

//
//	Base class
//

public class CLornerexGetTemperature : CCrcFrame
{
	public static int INVALID_TEMPERATURE = 256;
	protected int m_temperature;
	
	public static CLornerexGetTemperature fromArray(byte[] data)
	{
		CLornerexGetTemperature f = new CLornerexGetTemperature();
		return f.probe(data, f.m_frame.send.Length, 1) ? f : null;
	}

	public CLornerexGetTemperature()
		: base("Get Temperature", unchecked((byte)0xA1), 0, 2)
	{
        Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 8);
        Support[OS.BROADCOM] = Program.ToUInt32(0, 13, 0, 0);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);
        m_flag = 0x00010000;
	}

	[Category("Response")]
	public int Temperature
	{
		get
		{
			return m_temperature;
		}
	}
	
	override protected int check_answer(byte[] answer)
	{
		// Set before any check, so each rejected reply, whether null, the wrong length or not led
		// by 0x74, leaves 256.
		m_temperature = INVALID_TEMPERATURE;
		
		if (answer == null || answer.Length != m_frame.receive || answer[0] != 0x74)
		{
			return -1;
		}
			
		// This takes the value at index 1, whereas the base-checked temperature frame reads index
		// 2.
		m_temperature = answer[1];

		return 0;
	}
};
