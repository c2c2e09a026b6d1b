/*
 * A one-slot mailbox guarded by Monitor: post stores a request and wakes the thread blocked in the
 * Request getter, which takes the request and empties the slot. An exit posted while the slot is
 * busy is kept as a flag instead.
 */
using System;
using System.Threading;

public class CIPC
{
    CRequest m_req;
    bool m_exit;

    public CIPC()
    {
        m_req = null;
        m_exit = false;
    }

    public CRequest Request
    {
        get
        {
            CRequest req = null;
            Monitor.Enter(this);
            try
            {
                // A pending exit replaces whatever is queued. The flag is never cleared, so this
                // read and every later one returns EXIT.
                if (m_exit == true)
                    m_req = new CRequest(CRequest.TYPE.EXIT);
                if (m_req == null)
                    Monitor.Wait(this);
            }
            catch (ThreadInterruptedException e)
            {
                System.Console.WriteLine("ProcessMessage interrupted {0}", e);
                goto finish;
            }
            req = m_req;
        finish:
            m_req = null;
            Monitor.Exit(this);
            return (req);
        }
    }

    public int post(CRequest req)
    {
        int retval = -1;

        Monitor.Enter(this);
        if (m_req == null)
        {
            m_req = req;
            Monitor.Pulse(this);
            retval = 0;
        }
        else if (req.Type == CRequest.TYPE.EXIT)
        {
            // post still returns −1 here, even though the exit will be delivered.
            m_exit = true;
        }
        else
            System.Console.WriteLine("BUSY: " + m_req.ToString());

        Monitor.Exit(this);
        return (retval);
    }
}
