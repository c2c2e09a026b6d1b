/*
 * Runs one worker loop that takes chained requests from the IPC object and executes them against
 * the programmer (CPic) and the device version helper. For each new chain, init_progress sizes a
 * progress tracker from an estimated step count per request type. Each request is then dispatched
 * by type, its Done callback runs, and the loop follows request.Next, raising a null progress when
 * the chain ends. Results travel back inside the request itself (Status, Timings, Probe) before
 * Done is called. The loop ends only after handling an EXIT request.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;


public class CWorker
{
    public delegate void DetectionEventHandler(bool detected);
    public delegate void ProgressEventHandler(CProgress progress);

    // Events
    public event DetectionEventHandler Detection;
    public event ProgressEventHandler Progress;

    /// <summary>
    /// The worker creates and owns its programmer, resource and version helpers. Only the IPC
    /// object is supplied from outside.
    /// </summary>
    public CWorker(CIPC ipc)
    {
        m_ipc = ipc;
        m_pic = new CPic();
        m_resource = new CResource();
        m_version = new CVersion();
    }

    // Properties
    public CIPC IPC
    {
        get { return m_ipc; }
    }

    public CResource Resource
    {
        get { return m_resource; }
    }

    public uint Dll
    {
        get { return m_pic.Dll; }
    }

    /// <summary>
    /// The value read by the last PROGRAMMER_DETECTION. It stays 0 before any detection runs.
    /// </summary>
    public UInt16 Firmware
    {
        get { return m_firmware; }
    }

    public CVersion Version
    {
        get { return m_version; }
    }

    protected void raise_Detection(bool detected)
    {
        DetectionEventHandler handler = Detection;

        if (handler != null)
        {
            handler(detected);
        }
    }

    protected void raise_Progress(CProgress progress)
    {
        ProgressEventHandler handler = Progress;

        if (handler != null)
        {
            handler(progress);
        }
    }

    /// <summary>
    /// Handles one request per iteration. A new chain is fetched only when the previous one is
    /// exhausted, and its whole progress plan is built at that point.
    /// </summary>
    public void entryPoint()
    {
        CRequest request = null;
        bool bCondition = true;

        request = null;
        while (bCondition)
        {
            if (request == null)
            {
                request = m_ipc.Request;
                m_progress = init_progress(request);
            }
            if (request != null)
            {
                // Progress is raised before each request, so listeners see the current step before
                // the work starts.
                raise_Progress(m_progress);
                switch (request.Type)
                {
                    case CRequest.TYPE.EXIT: // Exit
                        // The loop condition is only checked after this iteration finishes, so
                        // jump, Done and the move to Next still run for the EXIT request.
                        bCondition = false;
                        break;
                    case CRequest.TYPE.LIST: // List ports
                        break;
                    case CRequest.TYPE.PROGRAMMER_DETECTION: // Programmer detection
                        PROGRAMMER_DETECTION(request);
                        break;
                    case CRequest.TYPE.PROGRAMMER_STATUS: // Programmer status
                        PROGRAMMER_STATUS(request);
                        break;
                    case CRequest.TYPE.PROGRAMMER_TIMINGS: // Programmer timings
                        PROGRAMMER_TIMINGS(request);
                        break;
                    case CRequest.TYPE.PROGRAMMER_ENTER_PROG: // Programmer enter prog
                        PROGRAMMER_ENTER_PROG(request);
                        break;
                    case CRequest.TYPE.PROGRAMMER_LEAVE_PROG: // Programmer leave prog
                        PROGRAMMER_LEAVE_PROG(request);
                        break;
                    case CRequest.TYPE.PROGRAMMER_SEND_FRAME: // Programmer send frame
                        PROGRAMMER_SEND_FRAME(request);
                        break;
                    case CRequest.TYPE.PROGRAMMER_LOAD: // Programmer load
                        PROGRAMMER_LOAD(request);
                        break;
                    case CRequest.TYPE.DEVICE_RESET: // DEVICE reset
                        DEVICE_RESET(request);
                        break;
                    case CRequest.TYPE.DEVICE_SEND_FRAME: // DEVICE send frame
                        DEVICE_SEND_FRAME(request);
                        break;
                    case CRequest.TYPE.DEVICE_PROBE: // DEVICE probe
                        DEVICE_PROBE(request);
                        break;
                    case CRequest.TYPE.DEVICE_LOAD: // DEVICE load
                        DEVICE_LOAD(request);
                        break;
                    case CRequest.TYPE.DEVICE_DUMP: // DEVICE dump
                        DEVICE_DUMP(request);
                        break;
                    case CRequest.TYPE.SELFTEST_BURNIN: // Selftest burn-in
                        SELFTEST_BURNIN(request);
                        break;
                    case CRequest.TYPE.SELFTEST_LTL: // Selftest ltl
                        SELFTEST_LTL(request);
                        break;
                    case CRequest.TYPE.SELFTEST_SPECTRUM: // Selftest spectrum
                        SELFTEST_SPECTRUM(request);
                        break;
                    case CRequest.TYPE.SCRIPT: // Script
                        SCRIPT(request);
                        break;
                    default:
                        Console.WriteLine("[CWorker] Invalid request {0}", request.Type);
                        break;
                }
                // jump is called after every request, including failed or unknown ones.
                m_progress.jump();
                if (null != request.Done)
                {
                    // Done runs on this worker thread, so UI code it calls must marshal itself, as
                    // the tab handlers do with Invoke.
                    request.Done(request);
                }
                request = request.Next;
                if (request == null)
                {
                    // A null progress tells listeners the chain is complete.
                    raise_Progress(null);
                }
            }
        }
        Console.WriteLine("[CWorker] Bye ...");
    }

    /// <summary>
    /// Disconnects any previous console before replacing it, and gives the same console to CPic.
    /// Passing null detaches the console.
    /// </summary>
    public void console_add(CConsole console)
    {
        if (m_console != null) // Can happen since entry point thread is not started
        {
            m_console.disconnect();
        }
        m_console = console;
        m_pic.Console = console;
    }

    /// <summary>
    /// Detaches only if the given console is the current one, so a stale console cannot remove a
    /// newer one.
    /// </summary>
    public void console_del(CConsole console)
    {
        if (console == m_console)
        {
            console_add(null);
        }
    }
    /// <summary>
    /// Walks the chain and adds one progress entry per request, weighted by the expected steps.
    /// Frame requests use count_frames. For example, DEVICE_PROBE followed by a DEVICE_SEND_FRAME
    /// with frames of sleep 0 and 3 gives entries 6 and 5.
    /// </summary>
    private CProgress init_progress(CRequest req)
    {
        CProgress res = new CProgress();

        res.Notify = onProgress;
        while (req != null)
        {
            switch (req.Type)
            {
                case CRequest.TYPE.PROGRAMMER_SEND_FRAME:
                    res.add(req.ToString(), count_frames(req.Filter));
                    break;
                case CRequest.TYPE.PROGRAMMER_LOAD:
                    res.add(req.ToString(), 256);
                    break;
                case CRequest.TYPE.DEVICE_RESET:
                    res.add(req.ToString(), 7);
                    break;
                case CRequest.TYPE.DEVICE_SEND_FRAME:
                    res.add(req.ToString(), count_frames(req.Filter));
                    break;
                case CRequest.TYPE.DEVICE_PROBE:
                    res.add(req.ToString(), 6);
                    break;
                case CRequest.TYPE.DEVICE_LOAD:
                    res.add(req.ToString(), 28);
                    break;
                case CRequest.TYPE.DEVICE_DUMP:
                    res.add(req.ToString(), 28);
                    break;
                case CRequest.TYPE.SELFTEST_BURNIN:
                    res.add(req.ToString(), 262);
                    break;
                case CRequest.TYPE.SELFTEST_LTL:
                    res.add(req.ToString(), 2054);
                    break;
                case CRequest.TYPE.SELFTEST_SPECTRUM:
                    res.add(req.ToString(), 256);
                    break;
                default:
                    res.add(req.ToString(), 1);
                    break;
            }
            req = req.Next;
        }

        return res;
    }

    /// <summary>
    /// Each frame counts as one step plus its sleep. Every filter in the chain must be a
    /// CPic.Frame, or the cast throws.
    /// </summary>
    private int count_frames(CFilter filter)
    {
        int res;
        CPic.Frame frame = null;

        res = 0;
        while (filter != null)
        {
            frame = (CPic.Frame)filter;
            res += (int)frame.sleep + 1;
            filter = filter.Next;
        }

        return res;
    }

    /// <summary>
    /// Any notification from an atom re-raises the whole progress object.
    /// </summary>
    private void onProgress(CProgress.CAtom atom)
    {
        raise_Progress(m_progress);
    }

    /// <summary>
    /// A firmware value of 0 is reported as no programmer detected.
    /// </summary>
    private void PROGRAMMER_DETECTION(CRequest req)
    {
        m_firmware = m_pic.read_firmware();
        raise_Detection(m_firmware != 0);
        return;
    }

    /// <summary>
    /// If the request carries a status, voltage, 22 kHz and loop settings are written first,
    /// followed by a 500 ms wait. The status is always read back into req.Status.
    /// </summary>
    private void PROGRAMMER_STATUS(CRequest req)
    {
        if (req.Status != null)
        {
            // write commands to pic
            m_pic.send_cmd(req.Status.sta_voltage);
            m_pic.send_cmd(req.Status.sta_22kHz ? CPic.CFG.CFG_SET_22kHz_ON : CPic.CFG.CFG_SET_22kHz_OFF);
            m_pic.send_cmd(req.Status.sta_loop ? CPic.CFG.CFG_SET_LNB_LOOP_ON : CPic.CFG.CFG_SET_LNB_LOOP_OFF);
            Thread.Sleep(500);
        }
        req.Status = m_pic.read_status();

        return;
    }

    private void PROGRAMMER_TIMINGS(CRequest req)
    {
        // A null Timings means read, and the result is stored in the request. A non-null Timings
        // is written to the programmer.
        if (req.Timings == null) // Read timings
        {
            req.Timings = m_pic.read_timings();
        }
        else // Write timings
        {
            m_pic.send_timings(req.Timings);
        }

        return;
    }

    private void PROGRAMMER_ENTER_PROG(CRequest req)
    {
        // Leaving programming mode calls timing_restore.
        m_pic.timing_set(1000);

        return;
    }

    private void PROGRAMMER_LEAVE_PROG(CRequest req)
    {
        m_pic.timing_restore();

        return;
    }

    /// <summary>
    /// Copies up to NB_FRAMES_MAX frames while counting every frame in the chain and summing the
    /// send bytes. Too many frames, or more bytes than CEeprom.SIZE, makes i 0, so an empty frame
    /// list is written. For example, NB_FRAMES_MAX + 1 frames give i = NB_FRAMES_MAX + 1, then 0.
    /// </summary>
    private void PROGRAMMER_SEND_FRAME(CRequest req)
    {
        int i, j;
        CFilter filter;
        CPic.Frame[] frame;
        CPic.CEeprom eeprom = null;

        frame = null;
        filter = null;
        eeprom = m_pic.Eeprom;
        eeprom.Progress = m_progress.Atom;
        frame = new CPic.Frame[CPic.CEeprom.NB_FRAMES_MAX];

        // Fill command list from filter
        filter = req.Filter;
        i = 0;
        j = 0;
        while (filter != null)
        {
            // The bound keeps the array index in range while i keeps counting, so an overflowing
            // chain is still detected.
            if (i < CPic.CEeprom.NB_FRAMES_MAX)
            {
                frame[i] = (CPic.Frame)filter;
                j += frame[i].send.Length;
            }
            i++;
            filter = filter.Next;
        }
        if ((i > CPic.CEeprom.NB_FRAMES_MAX) || (j > CPic.CEeprom.SIZE))
        {
            i = 0;
        }
        Array.Resize(ref frame, i);

        eeprom.write(frame);

        return;
    }

    private void PROGRAMMER_LOAD(CRequest req)
    {
        CPic.CEeprom eeprom = m_pic.Eeprom;

        eeprom.Progress = m_progress.Atom;
        // Reads the configuration stored in the programmer's EEPROM, parses it and loads it
        // through the version helper. The resulting probe is returned in req.Probe.
        req.Probe = m_version.load(CRequestParser.Config(CProbeFilter.load(eeprom)));
    }

    private void DEVICE_RESET(CRequest req)
    {
        CFrameReset filter = new CFrameReset();

        // A non-zero result from onAnswer, the same value DEVICE_SEND_FRAME stops on, makes it
        // fall back to reset_device.
        if (0 != filter.onAnswer(m_pic.send_frame(filter, m_progress.Atom)))
        {
            m_pic.reset_device();
        }
    }

    /// <summary>
    /// Sends the chain frame by frame and stops at the first non-zero answer. The step index
    /// advances by 1 + Sleep per frame, matching the weight count_frames gave this request.
    /// </summary>
    private void DEVICE_SEND_FRAME(CRequest req)
    {
        CFilter filter = null;
        int i;

        filter = req.Filter;
        i = 0;
        while (filter != null)
        {
            CProgress.CAtom.setStep(m_progress.Atom, filter.ToString(), i++);
            raise_Progress(m_progress);
            if (0 != filter.onAnswer(m_pic.send_frame((CPic.Frame)filter, m_progress.Atom)))
            {
                break;
            }
            i += (int)filter.Sleep;
            filter = filter.Next;
        }
    }

    private void DEVICE_PROBE(CRequest req)
    {
        req.Probe = m_version.probe(m_pic, m_progress.Atom);
    }

    private void DEVICE_LOAD(CRequest req)
    {
        req.Probe = m_version.load(m_pic, m_progress.Atom);
    }

    /// <summary>
    /// If a dump is produced, it is written to req.Filename, creating or truncating the file. The
    /// finally block closes the writer even if the write throws. A null dump writes nothing.
    /// </summary>
    private void DEVICE_DUMP(CRequest req)
    {
        BinaryWriter bw;
        byte[] dump = null;

        bw = null;
        dump = m_version.dump(m_pic, m_progress.Atom);
        if (dump != null)
        {
            bw = new BinaryWriter(File.Open(req.Filename, FileMode.Create));
            try
            {
                bw.Write(dump);
            }
            finally
            {
                bw.Close();
            }
        }
    }

    /// <summary>
    /// Runs burn-in over each BURNIN block of the probed memory layout. It returns without testing
    /// if the probe finds no single OS.
    /// </summary>
    private void SELFTEST_BURNIN(CRequest req)
    {
        int index, length;
        Block[] layout = null;
        CDeviceReader.Params param = null;
        CVersion.Probe probe = null;

        layout = null;
        param = null;
        probe = m_version.probe(m_pic, m_progress.Atom);
        if (probe.Os == OS.UNKNOWN)
        {
            return;
        }
        layout = CMemory.getLayout(probe.Os)[Block.TYPE.BURNIN];
        param = new CDeviceReader.Params();
        param.BurnIn = req.BurnIn;

        for (index = 0; index < layout.Length; index++)
        {
            // Block bounds are inclusive and clamped to 4008 bytes. For example, Begin 0x100 and
            // End 0x1FFF give 7936, which is cut to 4008.
            length = (int)layout[index].End - (int)layout[index].Begin + 1;
            if (length > 4008)
            {
                length = 4008;
            }
            // Each block gets its own slice of the request's progress atom.
            param.Progress = Program.SetBlock(m_progress.Atom, index, layout.Length);
            CDeviceReader.BurnIn(m_pic, (int)layout[index].Begin, length, param);
        }
    }

    /// <summary>
    /// Like burn-in, it returns when the probed OS is unknown. It allocates one CLongTermLog per
    /// LTL block, and param.Index serves as both the loop counter and the block index passed to the
    /// reader.
    /// </summary>
    private void SELFTEST_LTL(CRequest req)
    {
        CDeviceReader.Params param = null;
        Block[] layout = null;
        int length;
        CVersion.Probe probe = null;

        layout = null;
        param = null;
        probe = m_version.probe(m_pic, m_progress.Atom);
        if (probe.Os == OS.UNKNOWN)
        {
            return;
        }
        layout = CMemory.getLayout(probe.Os)[Block.TYPE.LTL];
        param = new CDeviceReader.Params();
        param.LongTermLog = req.LongTermLog;
        param.LTL = new CLongTermLog[layout.Length];
        for (param.Index = 0; param.Index < layout.Length; param.Index++)
        {
            param.LTL[param.Index] = new CLongTermLog();
            // Inclusive length clamped to 4096 bytes.
            length = (int)layout[param.Index].End - (int)layout[param.Index].Begin + 1;
            if (length > 4096)
            {
                length = 4096;
            }
            param.Progress = Program.SetBlock(m_progress.Atom, param.Index, layout.Length);
            CDeviceReader.LongTermLog(m_pic, (int)layout[param.Index].Begin, length, param);
        }
    }

    /// <summary>
    /// Clears the spectrum for the probed OS and enters capture mode. It then keeps asking for the
    /// remaining bytes until a read fails, returns nothing or completes the expected size.
    /// burst_term runs after the loop in every case. For example, a length of 1000 with a first
    /// read of 600 reports 60%, then requests 400.
    /// </summary>
    private void SELFTEST_SPECTRUM(CRequest req)
    {
        CNvramRead filter = null;
        int size, length, count;
        CVersion.Probe probe = null;

        filter = null;
        probe = m_version.probe(m_pic, m_progress.Atom);
        req.Spectrum.clear(probe.Os);
        m_pic.send_frame(new CNvramEnterCaptureRo());
        size = 0;
        length = req.Spectrum.Size;
        filter = new CNvramRead();
        filter.Count = length;
        while (0 == filter.onAnswer(m_pic.send_frame(filter)))
        {
            req.Spectrum.add(filter.Data);
            count = filter.Data.Length;
            size += count;
            CProgress.CAtom.setPercent(m_progress.Atom, null, (size * 100) / length);
            if ((count == 0) || (size == length))
            {
                break;
            }
            filter.Count = length - size;
        }
        m_pic.burst_term();
    }

    /// <summary>
    /// The script object is built from the file name, programmer and version helper. Nothing else
    /// is done with it here.
    /// </summary>
    private void SCRIPT(CRequest req)
    {
        CScript script = new CScript(req.Filename, m_pic, m_version);
    }

    private CIPC m_ipc;
    private CPic m_pic;
    private CResource m_resource;
    private UInt16 m_firmware;

    private CVersion m_version;

    private CProgress m_progress;
    private CConsole m_console;

    /// <summary>
    /// Step is clamped to Count, and Percent is integer-truncated. For example, Count 8 with Step 3
    /// gives 37, and Count 0 gives 0.
    /// </summary>
    public class ProgressBar
    {
        public string Text;
        public int Count;

        private int m_step;

        public ProgressBar(string text, int step, int count)
        {
            Text = text;
            Count = count;
            // Count is assigned before Step so that the clamp uses the new Count.
            Step = step;
        }

        public int Step
        {
            get { return m_step; }
            set
            {
                if (value > Count)
                {
                    value = Count;
                }
                m_step = value;
            }
        }

        public int Percent
        {
            get
            {
                int res;

                if (Count == 0)
                {
                    res = 0;
                }
                else
                {
                    res = (m_step * 100) / Count;
                }
                return res;
            }
        }
    }
}
