/*
 * Maps raw codes 0 to 31 to -15 - 2 * code, from -15 down to -77, in steps of 2.
 */
using System;
using m_enum = System.Int32;

public class SELNOVIADacAttenuation : DataRange
{
    public SELNOVIADacAttenuation() : base(0, 31)
    {
        decimal v = (decimal)2;
        m_increment = v;
    }
    protected override decimal convert_from(m_enum value) { return -15 - value * 2; }
    protected override m_enum convert_to(decimal value) { return (int)(-(15 + value) / 2); }
}
