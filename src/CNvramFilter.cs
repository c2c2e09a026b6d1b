/*
 * Base for proprietary commands: a command byte, then a sub-command in send[1], flagged LORNEREX,
 * with toggle off.
 */
using System;

public class CNvramFilter : CUnicableII
{
    protected static int MAX_FRAME_LENGTH = 32;

    protected CNvramFilter(String name, byte cmd, byte sub, int sendMax, int rcvMax)
    : base("[Proprietary] " + name, cmd, sendMax, rcvMax)
    {
        m_flag = (uint)CFilter.FLAG.LORNEREX;
        m_frame.toggle = false;
        m_frame.send[1] = sub;
    }
}
