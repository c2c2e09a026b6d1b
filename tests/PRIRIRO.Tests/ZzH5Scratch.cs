using System;
using System.Linq;
using System.Threading;
using Xunit;
using Xunit.Abstractions;

public class ZzH5Scratch
{
    ITestOutputHelper o;
    public ZzH5Scratch(ITestOutputHelper o) { this.o = o; }
    void T(string x){ System.IO.File.AppendAllText("/tmp/h5/trace.txt", x+"\n"); }
    CRequest Run(CWorker w, CRequest req)
    {
        var done = new ManualResetEventSlim();
        CRequest last = req; while (last.Next != null) last = last.Next;
        last.Done = r => done.Set();
        T("run "+req.Type+" "+req.Next?.Type); Assert.Equal(0, w.IPC.post(req));
        Assert.True(done.Wait(120000));
        return req;
    }
    [Fact]
    public void Dump()
    {
        var w = new CWorker(new CIPC());
        new Thread(w.entryPoint) { IsBackground = true }.Start();
        var p = Run(w, new CRequest(CRequest.TYPE.DEVICE_PROBE)).Probe;
        o.WriteLine($"probe answer={p.Answer} fw={p.Firmware:X8} cfg={p.Configuration:X8} name={p.FriendlyName} os={p.Os} group={p.Group} devs={string.Join(",", p.Devices.Select(d => d.Item))}");
        var l = Run(w, new CRequest(CRequest.TYPE.DEVICE_LOAD)).Probe;
        o.WriteLine($"load: {(l == null ? "null" : l.FriendlyName + " devs=" + string.Join(",", l.Devices.Select(d => d.Item)))}");
        // write a renamed configuration to the device, then load back
        var dev = l.Devices[0];
        var dsq = dev.ToDsq("RENAMED");
        var reqs = new CRequest[] { new CRequest(CRequest.TYPE.PROGRAMMER_ENTER_PROG), dsq, new CRequest(CRequest.TYPE.PROGRAMMER_LEAVE_PROG) };
        Run(w, new CRequest(reqs));
        var l2 = Run(w, new CRequest(CRequest.TYPE.DEVICE_LOAD)).Probe;
        o.WriteLine($"after write: {(l2 == null ? "null" : l2.FriendlyName + " devs=" + l2.Devices.Length)}");
        var fn = new CFrameFriendlyName();
        Run(w, new CRequest(fn)); o.WriteLine("friendly " + fn.Ascii);
        var av = new CFrameUbAvail(); var iu = new CFrameUbInUse(); var pin = new CFrameUbPin();
        Run(w, new CRequest(new CFilter[] { av, iu, pin }));
        o.WriteLine($"avail {av.Hex} inuse {iu.Hex} pin {pin.Hex}");
        var cc = new CFrameChannelChangeII(1); cc.Transponder = 11000;
        var fq = new CFrameUbFreq(1); var sw = new CFrameUbSwitches(1); var iu2 = new CFrameUbInUse();
        var t = new CFrameGetTemperature(); var pw = new CFrameGetChannelPower(); pw.UB = 2;
        Run(w, new CRequest(new CFilter[] { cc, fq, sw, iu2, t, pw }));
        o.WriteLine($"freq {fq.Frequency} sw {sw.Switch} inuse {iu2.Hex} temp {t.Temperature} power {pw.Power}");
        var rs = Run(w, new CRequest(CRequest.TYPE.DEVICE_RESET));
        var ltl = new CNvramLtlStatus(); var bi = new CNvramBurnInStatus(); var sv = new CFrameGetSwVersion(); var cv = new CFrameGetCfgVersion(); var op = new CFrameGetOutputPort();
        Run(w, new CRequest(new CFilter[] { ltl, bi, sv, cv, op }));
        o.WriteLine($"ltl reboot {ltl.Reboot} hours {ltl.Hours} T {ltl.MinTemperature}..{ltl.MaxTemperature}; bi {bi.Set} {bi.Completed}; sw {sv.Dec} cfg {cv.Dec} port {op.Port}");
        var run = new CNvramBurnInRun(); run.Run = true; run.Duration = 30;
        Run(w, new CRequest(run));
        var b = new CBurnIn();
        var brq = new CRequest(b);
        Run(w, brq);
        o.WriteLine($"burnin samples {((CBurnIn.Samples)b)?.Count} T {((CBurnIn.Samples)b)?.MinTemperature}..{((CBurnIn.Samples)b)?.MaxTemperature}");
        CLongTermLog[] logs = null;
        var lr = new CRequest(CRequest.TYPE.SELFTEST_LTL); lr.LongTermLog = x => logs = x;
        Run(w, lr);
        o.WriteLine($"ltl logs {logs?.Length} samples {(logs == null ? 0 : ((CLongTermLog.Samples)logs[0]).Count)}");
        var sp = new CSpectrum(); var acq = new CSpectrumAcquisitionRun();
        Run(w, new CRequest(acq));
        var sr = new CRequest(CRequest.TYPE.SELFTEST_SPECTRUM); sr.Spectrum = sp; Run(w, sr);
        var ss = (CSpectrum.Samples)sp; o.WriteLine($"spectrum {ss.Count} {ss.Min}..{ss.Max}");
        var dump = new CRequest(CRequest.TYPE.DEVICE_DUMP); dump.Filename = "/tmp/h5/dump.bin"; Run(w, dump);
        o.WriteLine("dump " + new System.IO.FileInfo("/tmp/h5/dump.bin").Length);
        var crc = new CNvramCrc(); Run(w, new CRequest(crc)); o.WriteLine("crc " + crc.Hex);
    }
}
