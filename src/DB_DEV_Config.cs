/*
 * Holds the editable settings of one device channel, mixing plain public fields with properties
 * that clamp values and announce changes. The Frequency, Bandwidth and Transponder setters clamp
 * against the CRange in Range, which must be assigned before any of them is set. The Standard and
 * Index setters do not store their value. They pass it to StandardChanged or MapChanged
 * subscribers and then raise ConfigChanged, so _Standard and _Index change only when something
 * writes those public fields. AGC is kept as a raw integer code and converted to and from a
 * decimal value.
 */
using System;
using System.Drawing;

public class DB_DEV_Config
{
	public bool Available;

	public int Group;

	public CRange Range;

	public bool Handled;

	public int _Channel;

	public int _Index;

	public STANDARD _Standard;

	public int _AGC;

	public string Warnings;

	public string Errors;

	public event MapChangedEventHandler MapChanged;
	
	protected void raise_MapChanged(DB_DEV_Config sender, int index)
	{
		// The delegate is read into a local once, so the null check and the call use the same
		// handler list.
		MapChangedEventHandler handler = MapChanged;
		if (handler != null)
		{
			handler(sender, index);
		}
	}

	public event StandardChangedEventHandler StandardChanged;
	
	protected void raise_StandardChanged(DB_DEV_Config sender, STANDARD standard)
	{
		StandardChangedEventHandler handler = StandardChanged;
		if (handler != null)
		{
			handler(sender, standard);
		}
	}

	public event ConfigChangedEventHandler ConfigChanged;
	
	protected void raise_ConfigChanged(DB_DEV_Config sender)
	{
		ConfigChangedEventHandler handler = ConfigChanged;
		if (handler != null)
		{
			handler(sender);
		}
	}

	public DB_DEV_Config(int index)
	{
		// The channel number stays zero-based while the Channelizer label shows it one-based, so
		// index 0 becomes "1".
		_Channel = index;
		++index;
		Channelizer = index.ToString();
	}

	private string _Channelizer;

	public string Channelizer
	{
		get
		{
			return _Channelizer;
		}
		set
		{
			_Channelizer = value;
		}
	}

	private string _EN50494;

	public string EN50494
	{
		get
		{
			return _EN50494;
		}
		set
		{
			_EN50494 = value;
		}
	}

	private string _EN50607;

	public string EN50607
	{
		get
		{
			return _EN50607;
		}
		set
		{
			_EN50607 = value;
		}
	}

	private Image _Checked;

	public Image Checked
	{
		get
		{
			return _Checked;
		}
		set
		{
			_Checked = value;
		}
	}

	private POSITION _Position;

	public POSITION Position
	{
		get
		{
			return _Position;
		}
		set
		{
			_Position = value;
		}
	}

	private POLARIZATION _Polarization;

	public POLARIZATION Polarization
	{
		get
		{
			return _Polarization;
		}
		set
		{
			_Polarization = value;
		}
	}

	private int _Pin;

	public int Pin
	{
		get
		{
			return _Pin;
		}
		set
		{
			_Pin = value;
		}
	}

	public STANDARD Standard
	{
		get
		{
			return _Standard;
		}
		set
		{
			raise_StandardChanged(this, value);
			raise_ConfigChanged(this);
		}
	}

	public int Index
	{
		get
		{
			return _Index;
		}
		set
		{
			raise_MapChanged(this, value);
			raise_ConfigChanged( this );
		}
	}

	private int m_frequency;

	public int Frequency
	{
		get
		{
			return m_frequency;
		}
		set
		{
			// This clamps to Range.OutFreqMin and Range.OutFreqMax, not to the IF limits that
			// CRange.getFrequency uses.
			if (value < Range.OutFreqMin)
				value = Range.OutFreqMin;
			if (value > Range.OutFreqMax)
				value = Range.OutFreqMax;
			m_frequency = value;
			raise_ConfigChanged(this);
		}
	}

	private int m_bandwidth;

	public int Bandwidth
	{
		get
		{
			return m_bandwidth;
		}
		set
		{
			m_bandwidth = Range.getBandwidth(value);
			raise_ConfigChanged( this );
		}
	}

	private int m_transponder;

	public int Transponder
	{
		get
		{
			return m_transponder;
		}
		set
		{
			// Unlike the other clamped setters, this one raises no ConfigChanged.
			m_transponder = Range.getTransponder(value);
		}
	}

	public Decimal AGC
	{
		get
		{
			// Raw code 0 reads as 0. Any other code reads as (code − 1024) / 4, so 1034 reads as
			// 2.5.
			if (_AGC == 0)
				return 0;
			else
				return Convert.ToDecimal(_AGC - 1024) / 4;
		}
		set
		{
			// Without an AgcCorrection the value is encoded unclamped.
			if (Range.AgcCorrection != null)
			{
				Decimal negativeTilt = Range.AgcCorrection.getNegativeTilt();
				if (value < negativeTilt)
					value = negativeTilt;
				Decimal positiveTilt = Range.AgcCorrection.getPositiveTilt();
				if (value > positiveTilt)
					value = positiveTilt;
			}
			// Encodes as 1024 + 4 × value, truncated by Decimal.ToInt32, so 2.5 gives 1034 and 0.3
			// gives 1025, which reads back as 0.25. A value of 0 stores 0.
			_AGC = value != 0 ? Decimal.ToInt32(1024 + value * 4) : 0;
		}
	}

	private int m_power;

	public int Power
	{
		get
		{
			return m_power;
		}
		set
		{
			m_power = value;
		}
	}

	public delegate void StandardChangedEventHandler(DB_DEV_Config sender, STANDARD standard);
	public delegate void MapChangedEventHandler(DB_DEV_Config sender, int index);
	public delegate void ConfigChangedEventHandler(DB_DEV_Config sender);
}
