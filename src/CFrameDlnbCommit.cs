/*
 * Builds the commit frame (command 0x42), marked with term, with ID, a CRC field and Version at
 * send[1..3]. Every setter refreshes the trailing checksum, and fromArray yields a default
 * instance only if probe accepts the bytes.
 */
using System;
using System.ComponentModel;

public class CFrameDlnbCommit : CDlnbFrame
{
    public static CFrameDlnbCommit fromArray(byte[] data)
    {
        CFrameDlnbCommit frame = new CFrameDlnbCommit();

        return frame.probe(data, 1, 5) ? frame : null;
    }

    public CFrameDlnbCommit()
    : base("Commit", 0x42, 5)
    {
        m_frame.term = true;
        setCrc();
    }

    [Category("Properties"), DisplayName("STB ID")]
    public byte ID
    {
        get
        {
            return m_frame.send[1];
        }
        set
        {
            m_frame.send[1] = value;
            setCrc();
        }
    }

    /// <summary>
    /// A payload byte of its own, distinct from the checksum that setCrc writes into the last byte.
    /// </summary>
    [Category("Properties")]
    public byte CRC
    {
        get
        {
            return m_frame.send[2];
        }
        set
        {
            m_frame.send[2] = value;
            setCrc();
        }
    }


    [Category("Properties")]
    public byte Version
    {
        get { return m_frame.send[3]; }
        set
        {
            m_frame.send[3] = value;
            setCrc();
        }
    }
}
