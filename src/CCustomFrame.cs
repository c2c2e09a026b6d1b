/// <summary>
/// Sends a caller-supplied raw byte frame with its own toggle, init, term and sleep settings;
/// check_answer accepts every answer, even null.
/// </summary>
public class CCustomFrame : CFilter
{
	public CCustomFrame(byte[] frame, int rcv, bool toggle, bool init, bool term, int sleep)
		: base("Custom User Frame", frame.Length, rcv) {
		for (int idx = 0; idx < frame.Length; idx++) {
			m_frame.send[idx] = frame[idx];
		}
		m_frame.toggle = toggle; 
		m_frame.init = init;  
		m_frame.term = term;  
		m_frame.sleep = (uint)sleep;
	}

	override protected int check_answer(byte[] answer) {
		int rc = 0;
		return rc;
	}
}
