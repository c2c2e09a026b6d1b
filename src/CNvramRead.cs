/*
 * Requests a block read from NVRAM and keeps the reply's bytes after its 0x74 lead byte as Data.
 */
using System;
using System.ComponentModel;

//
//	Base class
//

class CNvramRead : CNvramFilter
{
	protected byte[] m_data;

	public CNvramRead()
		: base("Read", 127, 17, 3, 32)
	{
        Support[OS.ENTROPIC] = Program.ToUInt32(0, 0, 0, 7);
        Support[OS.BROADCOM] = Program.ToUInt32(0, 10, 0, 0);
        Support[OS.MXLLORNEREX] = Program.ToUInt32(0, 0, 0, 1);

		m_flag |= 0x02;
		Count   = m_frame.receive;
	}
	
	[Category("Properties")]
	public int Count
	{
		set
		{
			// Limited to 31, so the constructor's Count = m_frame.receive is cut to 31 whenever
			// receive is 32 or more.
			if (value + 1 > 32)
			{
				value = (32 - 1);
			}
			m_frame.send[2] = (byte)value;
		}
		get
		{
			return m_frame.send[2];
		}
	}
	
	[Browsable(false)]
	public byte[] Data
	{
		get
		{
			return m_data;
		}
	}

	[DisplayName("Data")]
	[Category("Response")]
	public String Hex
	{
		get
		{
			return CStringConverter.ToHex(m_data);
		}
	}

	protected override int check_answer(byte[] answer)
	{
		// Cleared first, so any rejected reply leaves Data and Hex empty and not stale.
		m_data = null;
		
		if (answer == null)
		{
			return -1;
		}
		else
		{
			if (answer.Length == 0  || answer[0] != 0x74)
			{
				return -1;
			}
			else
			{
				m_data = CContainer.Sub(answer, 1);
			}
		}
		return 0;
	}
};
