/*
 * Builds the config-request frame (command 0x40) with three one-byte fields at send[1..3]. Each
 * setter rewrites the trailing checksum so the buffer stays consistent, and fromArray returns a
 * default instance only when probe accepts the raw bytes, otherwise null.
 */
using System;
using System.ComponentModel;

public class CFrameDlnbCfgRequest : CDlnbFrame
{
    public static CFrameDlnbCfgRequest fromArray(byte[] data)
    {
        CFrameDlnbCfgRequest frame = new CFrameDlnbCfgRequest();
        return frame.probe(data, 1, 5) ? frame : null;
    }

    public CFrameDlnbCfgRequest()
        : base("Config Request", 0x40, 5)
    {
        m_frame.init = true;
        // Computed here so a frame sent without touching any property already carries a matching
        // checksum.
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

    [Category("Properties")]
    public byte Version
    {
        get { return m_frame.send[2]; }
        set
        {
            m_frame.send[2] = value;
            setCrc();
        }
    }

    [Category("Properties")]
    public byte Packets
    {
        get
        {
           return m_frame.send[3];
        }
        set
        {
            m_frame.send[3] = value;
            setCrc();
        }
    }
}
