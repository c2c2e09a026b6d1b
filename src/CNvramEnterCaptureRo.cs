//
//	Spectrum - Enter Capture
//

class CNvramEnterCaptureRo : CNvramFilter
{
	public CNvramEnterCaptureRo()
		: base("Enter Capture Area (Read)", 127, 0x07, 3, 0)
	{
		// Assigns m_flag outright, replacing any value the base constructor set.
		m_flag    = 0x00010000;
		
		m_frame.init    = true;
		m_frame.send[2] = 0x80;										// 10000000
	}
};
