/*
 * Holds one UB row for a grid. Selected, UB and the three images are plain stored values. The
 * Frequency, Transponder, Position, Polarization and Pin setters never store anything; they raise
 * the matching event with the new value. The getters return the public lowercase fields, so a
 * value changes only when a subscriber or other code writes those fields.
 */
using System.Drawing;

public class DB_UB_Config
{
	private bool _Selected;

	private string _UB;

	private Image _Available;

	private Image _Used;

	private Image _Protected;

	/// <summary>
	/// These public fields are what the capitalized properties read back, and only outside code
	/// writes them.
	/// </summary>
	public STANDARD standard;

	public int ub;

	public int frequency;

	public int transponder;

	public POLARIZATION polarization;

	public POSITION position;

	public int pin;

	public event FrequencyChangedEventHandler FrequencyChanged;
	
	/// <summary>
	/// With no subscriber attached, nothing is invoked and the assigned value is dropped.
	/// </summary>
	protected void raise_FrequencyChanged(DB_UB_Config sender, int frequency)
	{
		if (FrequencyChanged != null)
		{
			FrequencyChanged(sender, frequency);
		}
	}

	public event TransponderChangedEventHandler TransponderChanged;
	
	protected void raise_TransponderChanged(DB_UB_Config sender, int transponder)
	{
		if (TransponderChanged != null)
		{
			TransponderChanged(sender, transponder);
		}
	}

	public event PositionChangedEventHandler PositionChanged;
	
	protected void raise_PositionChanged(DB_UB_Config sender, POSITION position)
	{
		if (PositionChanged != null)
		{
			PositionChanged(sender, position);
		}
	}

	public event PolarizationChangedEventHandler PolarizationChanged;
	
	protected void raise_PolarizationChanged(DB_UB_Config sender, POLARIZATION polarization)
	{
		if (PolarizationChanged != null)
		{
			PolarizationChanged(sender, polarization);
		}
	}

	public event PinChangedEventHandler PinChanged;
	
	protected void raise_PinChanged(DB_UB_Config sender, int pin)
	{
		if (PinChanged != null)
		{
			PinChanged(sender, pin);
		}
	}

	public bool Selected
	{
		get
		{
			return _Selected;
		}
		set
		{
			_Selected = value;
		}
	}

	public string UB
	{
		get
		{
			return _UB;
		}
		set
		{
			_UB = value;
		}
	}

	public Image Available
	{
		get
		{
			return _Available;
		}
		set
		{
			_Available = value;
		}
	}

	public Image Used
	{
		get
		{
			return _Used;
		}
		set
		{
			_Used = value;
		}
	}

	public Image Protected
	{
		get
		{
			return _Protected;
		}
		set
		{
			_Protected = value;
		}
	}


	public int Frequency
	{
		get
		{
			return frequency;
		}
		set
		{
			// Assigning Frequency does not change what the getter returns unless a
			// FrequencyChanged handler writes the field frequency.
			raise_FrequencyChanged(this, value);
		}
	}

	public int Transponder
	{
		get
		{
			return transponder;
		}
		set
		{
			raise_TransponderChanged(this, value);
		}
	}

	public POSITION Position
	{
		get
		{
			return position;
		}
		set
		{
			raise_PositionChanged(this, value);
		}
	}

	public POLARIZATION Polarization
	{
		get
		{
			return polarization;
		}
		set
		{
			raise_PolarizationChanged(this, value);
		}
	}

	public int Pin
	{
		get
		{
			return pin;
		}
		set
		{
			// As with the other event-backed setters, Pin reads back unchanged until a handler
			// writes pin.
			raise_PinChanged(this, value);
		}
	}

	public delegate void FrequencyChangedEventHandler(DB_UB_Config sender, int frequency);
	public delegate void TransponderChangedEventHandler(DB_UB_Config sender, int transponder);
	public delegate void PositionChangedEventHandler(DB_UB_Config sender, POSITION position);
	public delegate void PolarizationChangedEventHandler(DB_UB_Config sender, POLARIZATION polarization);
	public delegate void PinChangedEventHandler(DB_UB_Config sender, int pin);
}
