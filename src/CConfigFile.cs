partial class CConfigFile : CLocalFile
{
    private byte[] m_arr = null;
    /// <summary>
    /// The base gets null and the options come from read(fileName) instead; a null result leaves
    /// m_arr null, so Length is 0 and read() returns null.
    /// </summary>
    public CConfigFile(string fileName) : base(null)
    {
        int[] option = read(fileName);
        if (option == null) return;
        m_arr = CSerialize.serialize(option);
    }

    public override int Length
    {
        get
        {
            return (m_arr != null) ? m_arr.Length : 0;
        }
    }

    public override byte[] read()
    {
        return m_arr;
    }
}
