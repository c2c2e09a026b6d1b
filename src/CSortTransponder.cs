/*
 * Compares transponder records by the field chosen at construction and falls back to frequency
 * when that field ties. FREQUENCY has no case in the switch, so it goes straight to the frequency
 * comparison. If either argument is null or not exactly a DB_Ref_Transponder, the result is 0 and
 * the pair counts as equal.
 */
using System;
using System.Collections;
using System.Collections.Generic;

class CSortTransponder : IComparer
{
	public enum MODE : int
	{
		FREQUENCY = 0, 	COUNTRY = 1, PROVIDER = 2, POLARIZATION = 3, ROLL_OFF = 4, SYMBOL_RATE = 5
	}

	private MODE m_mode;

	public CSortTransponder(MODE mode)
	{
		m_mode = mode;
	}

	int IComparer.Compare(object x, object y)
	{
		DB_Ref_Transponder Xtp = null, Ytp=null;

		int result = 0;

		if ((x != null) && (x.GetType() == typeof(DB_Ref_Transponder)))
		{
			Xtp = (DB_Ref_Transponder)x;
		}

		if ((y != null) && (y.GetType() == typeof(DB_Ref_Transponder)))
		{
			Ytp = (DB_Ref_Transponder)y;
		}

		if ((Xtp != null) && (Ytp != null))
		{
			switch (m_mode)
			{
				case MODE.COUNTRY: result = Xtp.Country.CompareTo(Ytp.Country); break;
				case MODE.PROVIDER: result = Xtp.Provider.CompareTo(Ytp.Provider); break;
				case MODE.POLARIZATION: result = Xtp.Polarization.CompareTo(Ytp.Polarization); break;
				case MODE.ROLL_OFF: result = Xtp.RollOff.CompareTo(Ytp.RollOff); break;
				case MODE.SYMBOL_RATE: result = Xtp.SymbolRate.CompareTo(Ytp.SymbolRate); break;
			}
			if (result == 0)
			{
				result = Xtp.Frequency.CompareTo(Ytp.Frequency);
			}
		}
		return result;
	}
}
