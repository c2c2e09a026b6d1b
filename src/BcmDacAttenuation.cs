/*
 * Maps raw codes 0 to 25 to -(code + 25): code 0 gives -25 and code 25 gives -50.
 */
using System;
using m_enum = System.Int32;

public class BCMDacAttenuation : DataRange
{
    public BCMDacAttenuation() : base(0, 25)
    {
    }

    protected override decimal convert_from(m_enum value) { return -(value + 25); }
    protected override m_enum convert_to(decimal value) { return (int)(-(25 + value)); }
}
