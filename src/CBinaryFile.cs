/*
 * Reads raw bytes from the base class's stream through a BinaryReader, either a given count or
 * Length bytes at once, and returns null when Length is 0.
 */
using System.IO;

public class CBinaryFile : CLocalFile
{
    private BinaryReader m_br = null;
    public CBinaryFile(string fileName) : base(fileName)
    {
        if (m_fs == null) return;
        m_br = new BinaryReader(m_fs);
    }

    public byte[] read(int length)
    {
        return (Length == 0) ? null : m_br.ReadBytes(length);
    }

    public override byte[] read()
    {
        // Reads the whole file in one call.
        return read(Length);
    }
}
