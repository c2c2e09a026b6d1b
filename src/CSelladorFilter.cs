using System;
using System.Windows.Forms;

//
//	Base class
//

internal class CSelladorFilter : CUnicableII
{
	static protected int MAX_FRAME_LENGTH = 32;
    
    protected CSelladorFilter(String name, byte cmd, int sendMax, int rcvMax)
        : base("[Sellador] " + name, cmd, sendMax, rcvMax)
	{
        Support[OS.SELLADOR] = Program.ToUInt32(2, 1, 1, 12);
		m_flag = 0x00020000;
		// The base name gets a "[Sellador]" prefix. Toggling is off for every frame in this
		// family.
		m_frame.toggle = false;
	}
};
