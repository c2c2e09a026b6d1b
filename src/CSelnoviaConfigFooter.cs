/// <summary>
/// Command-166 frame that ORs 0x08 into m_flag and sets m_frame.term.
/// </summary>
internal class CSelnoviaConfigFooter : CSelladorFilter
{
	//
	// Constructor
	//
	public CSelnoviaConfigFooter()
		: base("Config Footer", 166, 1, 1)
	{
		m_flag |= 0x08;
		m_frame.term = true;
	}
}
