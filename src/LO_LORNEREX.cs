/// <summary>
/// Builds an LO from one 32-bit value, or packs it back into one, with the low band in bits 0–15
/// and the high band in bits 16–31.
/// </summary>
public class LO_LORNEREX : LO
{
    public LO_LORNEREX(LO lo)
        : base(lo[BAND.LOW], lo[BAND.HIGH])
    {
    }

    public LO_LORNEREX(uint value)
        : base(
            (int)((value) & 0xffff),
            (int)((value >> 16) & 0xffff)
        )
    {
    }

    public uint ToValue()
    {
        uint value;
        uint h = (uint)(this[BAND.HIGH] & 0xffff);
        uint l = (uint)(this[BAND.LOW] & 0xffff);
        value = ((h << 16) | l);
        return value;
    }
}
