/*
 * Maps raw DAC codes 0 to 31 to quarter steps, (code - 15) / 4 - 26, giving -29.75 to -22, and
 * derives AGC correction tilts from the current value.
 */
using System;
using m_enum = System.Int32;

public class ENTDacAttenuation : DataRange, CAgcCorrection
{
    public ENTDacAttenuation() : base(0, 31)
    {
        m_increment = (decimal)0.25;
        m_decimal = 2;
    }
    public virtual decimal getPositiveTilt()
    {
        const int INT_AGC_STEP = 4;
        const int INT_AGC_MAX = -22; // dB		
        decimal new_value;
        decimal old_value = convert_from(m_db_value);
        // Moves up by 4 but not past -22, so from -24 the target -20 is clamped and the result is
        // 2.
        new_value = old_value + (decimal)(INT_AGC_STEP);
        if (new_value > (decimal)INT_AGC_MAX)
            new_value = (decimal)INT_AGC_MAX;
        return new_value - old_value;
    }
    public virtual decimal getNegativeTilt()
    {
        const int INT_AGC_MIN = -30; // dB
        const int INT_AGC_STEP = 4;
        decimal new_value;
        decimal old_value = convert_from(m_db_value);
        // From -28 the target -32 is clamped to -30, giving -2.
        new_value = old_value - (decimal)(INT_AGC_STEP);
        if (new_value < (decimal)INT_AGC_MIN)
            new_value = (decimal)INT_AGC_MIN;
        return new_value - old_value;
    }

    protected override decimal convert_from(m_enum value) { return ((decimal)(value - 15)) / 4 - 26; }
    /// <summary>
    /// Inverse of convert_from, truncated toward zero, so -26 gives 15.
    /// </summary>
    protected override m_enum convert_to(decimal value) { return (int)((value + 26) * 4 + 15); }
}
