/*
 * Describes one reference transponder by frequency in MHz, symbol rate in kS/s, roll-off as a
 * whole percentage and polarization. Country and provider default to "Unknown". Top and Bottom
 * derive integer widths from the symbol rate and roll-off.
 */
using System;

[Serializable]
public class DB_Ref_Transponder
{
	private string _Country;

	private string _Provider;

	private double _Frequency;

	private int _SymbolRate;

	private int _RollOff;

	private POLARIZATION _Polarization;

	public DB_Ref_Transponder(double frequency, int symbolRate, int rollOff, POLARIZATION polarization)
	{
		Country = "Unknown";
		Provider = "Unknown";
		Frequency = frequency;
		SymbolRate = symbolRate;
		RollOff = rollOff;
		Polarization = polarization;
	}

	public DB_Ref_Transponder()
	{
		Country = "Unknown";
		Provider = "Unknown";
		Frequency = 0;
		SymbolRate = 0;
		RollOff = 0;
		Polarization = POLARIZATION.VERTICAL;
	}

	public string Country
	{ 
		get
		{
			return _Country;
		}
		set
		{
			_Country = value;
		}
	}

	public string Provider
	{
		get
		{
			return _Provider;
		}
		set
		{
			_Provider = value;
		}
	}

	public double Frequency
	{
		get
		{
			return _Frequency;
		}
		set
		{
			_Frequency = value;
		}
	}

	public int SymbolRate
	{
		get
		{
			return _SymbolRate;
		}
		set
		{
			_SymbolRate = value;
		}
	}

	public int RollOff
	{
		get
		{
			return _RollOff;
		}
		set
		{
			_RollOff = value;
		}
	}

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

	public int Top
	{
		get
		{
			// Integer arithmetic truncates: symbol rate 27500 with roll-off 35 gives 27500 × 65 /
			// 100000 = 17.
			return SymbolRate * ( 100 - RollOff ) / 100000;
		}
	}

	public int Bottom
	{
		get
		{
			// With the same inputs this gives 27500 × 135 / 100000 = 37. The product is computed
			// in int, so very large symbol rates overflow before the division.
			return SymbolRate * ( RollOff + 100 ) / 100000;
		}
	}

	public override string ToString()
	{
		string rollOff = "";

		// A zero roll-off is left out of the text. Roll-off 35 appears as "0.35", formatted with
		// the current culture.
		if (RollOff != 0)
		{
			rollOff = ", Roll Off: " + ( (float)RollOff / 100 ).ToString( "F2" );
		}

		return "Frequency: " + Frequency +
			"MHz, Symbol Rate: " + SymbolRate +
			"kS/s" + rollOff +
			", Polarization: " + Polarization;
	}
}
