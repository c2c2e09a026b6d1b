using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xunit;

// The programmer board and the device behind it are the stand-ins of stubs/, shared by the tests.
public class ProgrammerTests
{
    static CRequest Status(CPic.CFG voltage, bool tone, bool loop)
    {
        return new CRequest(CRequest.TYPE.PROGRAMMER_STATUS) { Status = new CPic.Status(voltage, tone, loop) };
    }

    [Fact]
    public void DetectionFindsTheProgrammer()
    {
        using (Session s = new Session())
        {
            bool detected = false;
            // Keeps the last value raised, so a later false would fail the check.
            s.Worker.Detection += d => detected = d;
            s.Run(new CRequest(CRequest.TYPE.PROGRAMMER_DETECTION));
            Assert.True(detected);
            Assert.NotEqual(0, s.Worker.Firmware);
            Assert.NotEqual(0u, s.Worker.Dll);
        }
    }

    [Fact]
    public void ProgrammerStatusAndTimingsAreWrittenThenReadBack()
    {
        using (Session s = new Session())
        {
            CRequest high = s.Run(Status(CPic.CFG.CFG_SET_18V, true, false));
            Assert.Equal(CPic.CFG.CFG_SET_18V, high.Status.sta_voltage);
            Assert.True(high.Status.sta_22kHz);
            Assert.False(high.Status.sta_loop);
            Assert.True(high.Status.voltages[0] > 6.0);
            Assert.InRange(high.Status.voltages[1], 17.5, 18.5);
            // With the loop off, the loop output reads exactly zero even at 18 V.
            Assert.Equal(0.0, high.Status.voltages[2]);

            // 0 V is told from 13 V by the LNB voltage; the loop carries what the LNB line has.
            CRequest off = s.Run(Status(CPic.CFG.CFG_SET_0V, false, true));
            Assert.Equal(CPic.CFG.CFG_SET_0V, off.Status.sta_voltage);
            Assert.Equal(0.0, off.Status.voltages[2]);
            CRequest on = s.Run(Status(CPic.CFG.CFG_SET_13V, false, true));
            Assert.Equal(CPic.CFG.CFG_SET_13V, on.Status.sta_voltage);
            Assert.InRange(on.Status.voltages[2], 12.5, 13.5);

            // Entering programming raises timing 3 to 1000 ms; leaving puts the saved timings back.
            CRequest set = new CRequest(CRequest.TYPE.PROGRAMMER_TIMINGS) { Timings = new[] { 5, 6, 7, 300, 8 } };
            CRequest during = new CRequest(CRequest.TYPE.PROGRAMMER_TIMINGS);
            CRequest after = new CRequest(CRequest.TYPE.PROGRAMMER_TIMINGS);
            // One composite request keeps programming mode open across the middle read, so it sees
            // the raised timing.
            s.Run(new CRequest(new[] { set, new CRequest(CRequest.TYPE.PROGRAMMER_ENTER_PROG), during,
                new CRequest(CRequest.TYPE.PROGRAMMER_LEAVE_PROG), after }));
            Assert.Equal(new[] { 5, 6, 7, 1000, 8 }, during.Timings);
            Assert.Equal(new[] { 5, 6, 7, 300, 8 }, after.Timings);
            // Restores the defaults so later tests on the shared board do not inherit 5, 6, 7,
            // 300, 8.
            s.Run(new CRequest(CRequest.TYPE.PROGRAMMER_TIMINGS) { Timings = CTabProgrammer.Default_Timings });
        }
    }

    [Fact]
    public void ConfigurationStoredInTheEepromLoadsBack()
    {
        using (Session s = new Session())
        {
            CDevice device = s.Worker.Version.Devices[0];
            CRequest store = new CRequest(CRequest.TYPE.PROGRAMMER_SEND_FRAME) { Filter = device.ToDsq("EEPROM TEST").Filter };
            s.Run(store);
            CRequest load = s.Run(new CRequest(CRequest.TYPE.PROGRAMMER_LOAD));
            Assert.NotNull(load.Probe);
            Assert.Equal("EEPROM TEST", load.Probe.FriendlyName);
            // Devices are matched by Item, since the loaded list holds other instances.
            Assert.Contains(load.Probe.Devices, d => d.Item == device.Item);
        }
    }

    [Fact]
    public void ProbeIdentifiesTheDevice()
    {
        using (Session s = new Session())
        {
            CRequest probe = s.Run(new CRequest(CRequest.TYPE.DEVICE_PROBE));
            Assert.True(probe.Probe.Answer);
            Assert.NotEqual(0u, probe.Probe.Firmware);
            Assert.NotEmpty(probe.Probe.Devices);
            // Every probed device reports the same firmware as the probe itself.
            Assert.All(probe.Probe.Devices, d => Assert.Equal(probe.Probe.Firmware, d.RuntimeFw));
        }
    }

    [Fact]
    public void SendFrameSetsTheLineAroundEachFrame()
    {
        using (CPic pic = new CPic())
        {
            Log log = new Log();
            pic.Console = log;
            pic.burst_term();

            // The device only listens at 18 V: without toggle nor init a query goes unanswered.
            CFrameGetSwVersion version = new CFrameGetSwVersion();
            CPic.Frame frame = version;
            frame.toggle = false;
            // The device gives no bytes back, rather than a failed answer.
            Assert.Empty(pic.send_frame(frame));
            frame.toggle = true;
            Assert.Equal(0, version.onAnswer(pic.send_frame(frame)));
            Assert.Equal(CPic.CFG.CFG_SET_13V, pic.read_status().sta_voltage);

            // init leaves 18 V with the loop off for the frames that follow, until a term frame.
            Assert.Empty(pic.send_frame(new CNvramEnterPersoRo(0)));
            CPic.Status status = pic.read_status();
            Assert.True(status.sta_voltage == CPic.CFG.CFG_SET_18V && !status.sta_loop);
            CNvramRead read = new CNvramRead();
            read.Count = 4;
            Assert.Equal(0, read.onAnswer(pic.send_frame(read)));
            Assert.Equal(4, read.Data.Length);

            CProgress progress = new CProgress();
            progress.add("frames", 10);
            pic.send_frame(new CNvramConfirm(0), progress.Atom);
            status = pic.read_status();
            Assert.True(status.sta_voltage == CPic.CFG.CFG_SET_13V && status.sta_loop);
            // One frame sent with the atom moves it one step of the 10.
            Assert.Equal(1, progress.Atom.Step);
            Assert.Contains(log.Lines, l => l.StartsWith("> Get Software Version: B0 04 5A"));
            // Counts every line logged by the four frames above; logging one more line per frame
            // changes it.
            Assert.Equal(10, log.Lines.Count);
        }
    }

    [Fact]
    public void EepromHoldsCountThenLengthAndDataOfEachFrame()
    {
        using (CPic pic = new CPic())
        {
            CPic.Frame[] frames = { new CFrameGetSwVersion(), new CFrameReset() };
            CProgress progress = new CProgress();
            progress.add("eeprom", 100);
            CPic.CEeprom eeprom = pic.Eeprom;
            eeprom.Progress = progress.Atom;
            eeprom.write(frames);
            // Writing ends with the atom at its full total of 100, whatever the number of frames.
            Assert.Equal(100, progress.Atom.Step);

            // The test relies on each Eeprom taken from pic starting again at the count; Length
            // reads that count, 2 here.
            CPic.CEeprom raw = pic.Eeprom;
            Assert.Equal(2, raw.Length);
            // The layout is one length byte before each frame and a 0 end mark, so frames[0].send
            // must be 4 bytes and frames[1].send 7: 1+4+1+7+1 = 14 bytes after the count.
            byte[] expected = new byte[] { 4 }.Concat(frames[0].send).Concat(new byte[] { 7 }).Concat(frames[1].send)
                .Concat(new byte[] { 0 }).ToArray();
            Assert.Equal(expected, raw.read(expected.Length));

            CPic.CEeprom lines = pic.Eeprom;
            Assert.Equal(frames[0].send, lines.readLine());
            Assert.Equal(frames[1].send, lines.readLine());
            // After the 0 end mark there is no further line.
            Assert.Null(lines.readLine());

            // An empty list (Restore programmer) leaves only the count and the end mark.
            pic.Eeprom.write(new CPic.Frame[0]);
            Assert.Equal(0, pic.Eeprom.Length);
        }
    }
}
