/// <summary>
/// Holds the limits for one band and LO pairing. The constructor fixes the transponder range from
/// the band and derives the matching IF range through the band's getIF, and the get methods clamp a
/// requested value into these ranges. The bandwidth limits, output-frequency limits and AGC
/// correction are public fields that callers fill in after construction.
/// </summary>
public class CRange
{
	public int BandwidthMin;

	public int BandwidthMax;

	public int OutFreqMin;

	public int OutFreqMax;

	public CAgcCorrection AgcCorrection;

	private CBand m_band;

	private LO m_lo;

	private int m_fLow;

	private int m_fHigh;

	private int m_tLow;

	private int m_tHigh;

	public CRange(CBand band, LO lo)
	{
		m_band = band;
		m_lo = lo;
		m_tLow = band.get_Frequency(BAND.LOW);
		// When the band's low edge lies below the LO's LOW value, the transponder range starts at
		// the band's Split instead.
		if (m_tLow < lo[BAND.LOW])
			m_tLow = band.Split;
		m_tHigh = band.get_Frequency(BAND.HIGH);
		// The IF limits come from the already adjusted transponder limits, so they follow the
		// Split substitution.
		m_fLow = band.getIF(lo, m_tLow);
		m_fHigh = band.getIF(lo, m_tHigh);
	}

	public LO Lo
	{
		get
		{
			return m_lo;
		}
	}

	[System.Runtime.CompilerServices.IndexerName("Band")]
	public BAND this[int freq]
	{
		get
		{
			return m_band[freq];
		}
	}

	public int TransponderMin
	{
		get
		{
			return m_tLow;
		}
	}

	public int TransponderMax
	{
		get
		{
			return m_tHigh;
		}
	}

	public int FrequencyMin
	{
		get
		{
			return m_fLow;
		}
	}

	public int FrequencyMax
	{
		get
		{
			return m_fHigh;
		}
	}

	public int getFrequency(int frequency)
	{
		if (frequency < m_fLow)
			frequency = m_fLow;
		if (frequency > m_fHigh)
			frequency = m_fHigh;
		return frequency;
	}

	public int getTransponder(int frequency)
	{
		if (frequency < m_tLow)
			frequency = m_tLow;
		if (frequency > m_tHigh)
			frequency = m_tHigh;
		return frequency;
	}

	/// <summary>
	/// Clamps the low end first and then the high end, so while BandwidthMin and BandwidthMax are
	/// both still zero every input returns 0.
	/// </summary>
	public int getBandwidth(int bandwidth)
	{
		if (bandwidth < BandwidthMin)
			bandwidth = BandwidthMin;
		if (bandwidth > BandwidthMax)
			bandwidth = BandwidthMax;
		return bandwidth;
	}
}
