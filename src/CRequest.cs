/*
 * Carries one unit of work: a TYPE plus payload fields, and each type uses its own fields.
 * Requests link through Next as a LIST, whose chain the array constructor builds. A
 * DEVICE_SEND_FRAME request instead carries a chain of Filter objects. ToString gives the display
 * text for the type.
 */
using System;

public class CRequest
{
    public enum TYPE
    {
        SCRIPT = 17,
        SELFTEST_SPECTRUM = 16,
        SELFTEST_LTL = 15,
        SELFTEST_BURNIN = 14,
        DEVICE_DUMP = 13,
        DEVICE_LOAD = 12,
        DEVICE_PROBE = 11,
        DEVICE_SEND_FRAME = 10,
        DEVICE_RESET = 9,
        PROGRAMMER_LOAD = 8,
        PROGRAMMER_SEND_FRAME = 7,
        PROGRAMMER_LEAVE_PROG = 6,
        PROGRAMMER_ENTER_PROG = 5,
        PROGRAMMER_TIMINGS = 4,
        PROGRAMMER_STATUS = 3,
        PROGRAMMER_DETECTION = 2,
        LIST = 1,
        EXIT = 0
    }
    /// <summary>
    /// This default applies to the CBurnIn constructor, the only one that leaves the type unset.
    /// </summary>
    private TYPE m_type = TYPE.SELFTEST_BURNIN;
    public Action<CRequest> Done;
    public Action<CLongTermLog[]> LongTermLog;
    public CVersion.Probe Probe;
    public CDevice[] Devices;
    public CPic.Status Status;
	public Int32[] Timings;
    public CFilter Filter;
    public CBurnIn BurnIn;
    public CSpectrum Spectrum;
    public String Filename;

    CRequest m_next;

    public CRequest(CRequest[] requests)
    {
        m_type = TYPE.LIST;

        
        // Each step walks to the tail of requests[i] and attaches requests[i + 1], so chains
        // already inside the array are kept: [A, B→C, D] becomes LIST→A→B→C→D. The array must not
        // be empty.
        m_next = requests[0];
        for (int i = 0; i < requests.Length - 1; i+=1)
        {
            CRequest r = null;
            for (r = requests[i]; r.m_next != null; r = r.m_next);

            r.m_next = requests[i + 1];
        }
    }
    public CRequest(CBurnIn burnIn)
    {
        BurnIn = burnIn;
    }
    public CRequest(CFilter[] filters)
    {
        m_type = TYPE.DEVICE_SEND_FRAME;
        for (int i = 0; i < filters.Length - 1; i+=1)
            filters[i].Next = filters[i + 1];

        // The last filter's Next is cleared so the chain ends there; this needs at least one
        // filter.
        filters[filters.Length - 1].Next = null;
        Filter = filters[0];
    }
    public CRequest(CFilter filter)
    {
        m_type = TYPE.DEVICE_SEND_FRAME;
        Filter = filter;
    }
    public CRequest(TYPE type)
    {
        m_type = type;
    }

    public TYPE Type { get { return m_type; } }
    public CRequest Next { get { return m_next; } }

    public override string ToString()
    {
        switch (Type)
        {
            case TYPE.EXIT: return "Exit";
            // A list has no text of its own.
            case TYPE.LIST: return "";
            case TYPE.PROGRAMMER_DETECTION: return "Detection";
            case TYPE.PROGRAMMER_STATUS: return "Programmer Status";
            case TYPE.PROGRAMMER_TIMINGS:
            case TYPE.PROGRAMMER_ENTER_PROG:
            case TYPE.PROGRAMMER_LEAVE_PROG: return "Programmer Timings";
            case TYPE.PROGRAMMER_SEND_FRAME: return "Sending DiSEqC Frame";
            case TYPE.PROGRAMMER_LOAD: return "Loading from Programmer";
            case TYPE.DEVICE_RESET: return "Restarting Device";
            case TYPE.DEVICE_SEND_FRAME: return "Sending DiSEqC Frame";
            case TYPE.DEVICE_PROBE: return "Device Identification";
            case TYPE.DEVICE_LOAD: return "Loading from Device";
            case TYPE.DEVICE_DUMP: return "Dump Device";
            case TYPE.SELFTEST_BURNIN: return "Reading Burn In data";
            case TYPE.SELFTEST_LTL: return "Reading Long Term Log";
            case TYPE.SELFTEST_SPECTRUM: return "Reading Spectrum Capture";
            // Types without a case, such as SCRIPT, show their enum name.
            default: return Type.ToString();
        }
    }
}
