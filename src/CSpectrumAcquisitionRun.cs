/*
 * Builds a spectrum acquisition request. send[2] packs the band, polarization, position and
 * wideband bits, bytes 3 to 5 pack the 12-bit start and stop frequencies, and send[6] holds the
 * sample count. The Start and Stop setters keep Start no greater than Stop.
 */
using System.ComponentModel;

//
//	Acquisition
//

public class CSpectrumAcquisitionRun : CNvramFilter
{
	// 	Define limits

	static public int FREQ_MIN    = 0;
	static public int FREQ_MAX    = 4095;
	static public int SAMPLES_MIN = 16;
	static public int SAMPLES_MAX = 4096;
	
    public CSpectrumAcquisitionRun()
		: base("Spectrum Acquisition Run", 127, 0x07, 7, 0)
	{
		CBand band = null;
		LO lo      = null;
		
		// Init	

		m_flag    = 0x00010000;
		m_frame.toggle = true;
		
		band      = CBand.Ku();
		lo        = LO.LO_9750_10600();
		
		this.Samples  = 1200;
		// Start is set before Stop; if needed it raises Stop, and the following Stop assignment
		// then gives the final pair.
		this.Start    = band.getIF(lo, band.get_Frequency(BAND.LOW));		// Whole band
		this.Stop     = band.getIF(lo, band.get_Frequency(BAND.HIGH));		// Whole band
	}
	
	// 	Define properties

	[Category("Properties")]
	public POSITION Position
	{
		set
		{
			// The enum value is ORed in unshifted, so POSITION values must already sit in bits 2
			// and 3 (0x04, 0x08, 0x0C) for the getter to read them back.
			m_frame.send[2] = (byte)((m_frame.send[2] & ~(0x03 << 2)) | (int)value);
		}
		get
		{
		    POSITION p = POSITION.A;
		    
		    switch (m_frame.send[2] & (0x03 << 2))
		    {
		        default      : p = POSITION.A; break;
		        case 0x04    : p = POSITION.B; break;
		        case 0x08    : p = POSITION.C; break;
		        case 0x0C    : p = POSITION.D; break;
		    }
		    return p;
		}
	}

	[Category("Properties")]
	public POLARIZATION Polarization
	{
		set
		{
			m_frame.send[2] = (byte)((m_frame.send[2] & ~(0x01 << 1)) | (int)value);
		}
		get
		{
			return (m_frame.send[2] & (0x01 << 1)) == 0 ? POLARIZATION.VERTICAL : POLARIZATION.HORIZONTAL;
		}
	}

	[Category("Properties")]
	public bool Wideband
	{
		set
		{
			if (value)
			{
				m_frame.send[2] = (byte)(m_frame.send[2] | (0x01 << 6));
			}
			else
			{
				m_frame.send[2] = (byte)(m_frame.send[2] & ~(0x01 << 6));
			}
		}
		get
		{
			return (m_frame.send[2] & (0x01 << 6)) != 0;
		}
	}
	
	[Category("Properties")]
	public BAND Band
	{
		set
		{
			m_frame.send[2] = (byte)((m_frame.send[2] & ~(0x01 << 0)) | (int)value);
		}
		get
		{
			return (m_frame.send[2] & (0x01 << 0)) == 0 ? BAND.LOW : BAND.HIGH;
		}
	}
	
	[Category("Properties")]
	[DisplayName("Start Frequency")]
	public int Start
	{
		set
		{
			if (value < FREQ_MIN)
			{ 
				value = FREQ_MIN;
			}
			if (value > FREQ_MAX)
			{
				value = FREQ_MAX;
			}
			
			// A 12-bit value spans one and a half bytes: 0xABC puts AB in send[3] and C in the
			// high nibble of send[4], leaving Stop's low nibble intact.
			m_frame.send[3] = (byte)(value >> 4);
			m_frame.send[4] = (byte)(((value & 0xF) << 4) | (m_frame.send[4] & 0xF));
			
			// Raising Stop to match keeps Start at most Stop. Stop's setter does the mirror step,
			// and neither recurses further because the two values are then equal.
			if (value > Stop)
			{
				Stop = value;
			}
		}
		get
		{
			return (m_frame.send[3] << 4) | (m_frame.send[4] >> 4);
		}
	}

	[Category("Properties")]
	[DisplayName("End Frequency")]
	public int Stop
	{
		set
		{
			if (value < FREQ_MIN)
			{ 
				value = FREQ_MIN;
			}
			if (value > FREQ_MAX)
			{
				value = FREQ_MAX;
			}
			
			m_frame.send[4] = (byte)((m_frame.send[4] & ~0x0F) | ((value >> 8) & 0xF));
			m_frame.send[5] = (byte)(value);

			if (value < Start)
			{
				Start = value;
			}
		}
		get
		{
			return ((m_frame.send[4] & 0xF) << 8) | m_frame.send[5];
		}
	}

	[Category("Properties")]
	[Description("Value from 16 to 4096 (with a 16 step)")]
	public int Samples
	{
		set
		{
			if (value < SAMPLES_MIN)
			{
				value = SAMPLES_MIN;
			}
			if (value > SAMPLES_MAX)
			{
				value = SAMPLES_MAX;
			}
		
			// Stored in steps of 16, less one: 1200 becomes 74 and reads back as 1200, 4096
			// becomes 255, and 1210 rounds down to 1200.
			m_frame.send[6] = (byte)((value >> 4) - 1);
		}
		get
		{
			return ((m_frame.send[6] + 1) << 4);
		}
	}
};
