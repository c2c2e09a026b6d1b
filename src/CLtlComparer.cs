/*
 * Orders objects by their Hours value; null or anything not exactly a CLongTermLog counts as
 * Int32.MaxValue, so it sorts last.
 */
using System;
using System.Collections;
using System.Collections.Generic;

class CLtlComparer : IComparer
{
	int IComparer.Compare(object x, object y)
	{
		int hoursA = Int32.MaxValue, hoursB = Int32.MaxValue;

		if ((x != null) && (x.GetType() == typeof(CLongTermLog)))
			hoursA = (x as CLongTermLog).Hours;

		if ((y != null) && (y.GetType() == typeof(CLongTermLog)))
			hoursB = (y as CLongTermLog).Hours;

		return hoursA.CompareTo(hoursB);
	}
}
