/// <summary>Bit helpers of the programmer logs.</summary>
public static class CBits
{
	/// <summary>"Find last set" of the low 8 bits, 1-based: 0x20 gives 6, 0 gives 0.</summary>
	public static int fls8(uint x)
	{
		int n = 0;
		for (x &= 0xFF; x != 0; x >>= 1)
			n++;
		return n;
	}
}
