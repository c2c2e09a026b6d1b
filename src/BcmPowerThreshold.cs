/*
 * Converts raw thresholds from 367003 to 1048575 to whole 20 * log10(raw / 367002) values, which
 * run from 0 to 9, and back again; get returns 0 while Enabled is false.
 */
using System;
using m_enum = System.Int32;

public class BCMPowerThreshold : DataRange
{
    public BCMPowerThreshold() : base(367003, 1048575)
    {
    }

    public override m_enum get()
    {
        return (Enabled) ? base.get() : 0;
    }

    public override void set(m_enum value)
    {
        base.set(value);
    }

    protected override decimal convert_from(m_enum value) { return Convert.ToInt32(20 * Math.Log10((double)value / 367002.0)); }
    protected override m_enum convert_to(decimal value) { return Convert.ToInt32(367002 * Math.Pow(10, (double)(value / 20))); }
}
