/*
 * Reads the long-term log with command 184. On success, check_answer decodes two 24-bit big-endian
 * counters and two temperature bytes. On failure, the defaults set beforehand remain.
 */
using System.ComponentModel;

public class CNvramLtlStatus : CCrcFrame
{
	//
	// Constructor
	//
	public CNvramLtlStatus()
		: base("Long Term Log Status", 184, 11)
	{
		m_flag = 0x10000;
	}

	//
	// Properties
	//
	[Category("Response")]
	public int Reboot {
		get {
			return m_reboot;
		}
	}

	[Category("Response")]
	public int Hours {
		get {
			return m_hours;
		}
	}

	public static int TEMPERATURE_MIN = -54;
	public static int TEMPERATURE_MAX = 200;

	[Category("Response")]
	public int MinTemperature {
		get {
			return m_Tmin;
		}
	}

	[Category("Response")]
	public int MaxTemperature {
		get {
			return m_Tmax;
		}
	}

	//
	// From CCrcFrame
	//
	protected override int check_answer(byte[] answer)
	{
		int ret;

		m_reboot = 0;
		m_hours = 0;
		// The defaults are inverted, with the minimum at 200 and the maximum at -54, so after a
		// failed read MinTemperature exceeds MaxTemperature.
		m_Tmin = TEMPERATURE_MAX;
		m_Tmax = TEMPERATURE_MIN;

		ret = base.check_answer(answer);
		if (ret == 0) {
			m_reboot = answer[2] << 16 | answer[3] << 8 | answer[4];
			m_hours = answer[5] << 16 | answer[6] << 8 | answer[7];
			// Each byte counts steps of 2 from -54: 0 gives -54, 40 gives 26 and 127 gives 200.
			m_Tmin = (answer[8] * 2) + TEMPERATURE_MIN;
			m_Tmax = (answer[9] * 2) + TEMPERATURE_MIN;
		}

		return ret;
	}

	// protected
	protected int	m_reboot;
	protected int	m_hours;
	protected int	m_Tmin;
	protected int	m_Tmax;
}
