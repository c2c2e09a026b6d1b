using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

// Device jobs posted to a worker as Form1 posts them, against the device stand-in of stubs/.
public class DeviceJobsTests : IDisposable
{
    Session m_session = new Session();

    public void Dispose()
    {
        m_session.Dispose();
    }

    CRequest Run(CRequest req)
    {
        return m_session.Run(req);
    }

    // As the device button and Task > Update send: programming timings around the frames.
    void Send(CRequest frames)
    {
        Run(new CRequest(new[] { new CRequest(CRequest.TYPE.PROGRAMMER_ENTER_PROG), frames,
            new CRequest(CRequest.TYPE.PROGRAMMER_LEAVE_PROG) }));
    }

    // Reads the device (Task > Edit > Device), then gives it back its factory configuration (Task > Restore).
    int ReadFirstUserBand(CDevice dev)
    {
        dev.Channel.Dynamic.cfg[0].Frequency = 1500;
        CVersion.Probe read = Run(new CRequest(CRequest.TYPE.DEVICE_LOAD)).Probe;
        Assert.True(read.Answer && read.Firmware != 0);
        Assert.Same(dev, read.Devices.Single());
        int frequency = dev.Channel.Dynamic.cfg[0].Frequency;
        Send(m_session.Worker.Version.loadFactory(read).ToDsq(null));
        return frequency;
    }

    [Fact]
    public void ConfigurationWrittenToTheDeviceReadsBack()
    {
        CDevice dev = Run(new CRequest(CRequest.TYPE.DEVICE_LOAD)).Probe.Devices.Single();
        dev.Channel.Dynamic.cfg[0].Frequency = 1300;
        Send(dev.ToDsq(null));
        Assert.Equal(1300, ReadFirstUserBand(dev));
    }

    [Fact]
    public void UpdateFileIsCheckedAgainstTheDeviceLayout()
    {
        CVersion.Probe probe = Run(new CRequest(CRequest.TYPE.DEVICE_PROBE)).Probe;
        CDevice dev = m_session.Worker.Version.Devices.First(d => d.Os == probe.Os);
        string file = Path.Combine(Path.GetTempPath(), "update.dsq"), partial = file + ".dsq";
        dev.Channel.Dynamic.cfg[0].Frequency = 1310;
        new CDBLornerex(new byte[CDBLornerex.Size]).ToDsqFile(dev, file);
        // One sector of the firmware block alone would leave the device's program broken.
        File.WriteAllLines(partial, new[] { "7F 02 00 20 00" }.Concat(File.ReadAllLines(file)));
        Assert.False(CMemory.getLayout(probe.Os).accept(CProbeFilter.load(partial)));

        CRequest update = CProbeFilter.load(file);
        Assert.True(CMemory.getLayout(probe.Os).accept(update));
        Send(update);
        File.Delete(file);
        File.Delete(partial);
        Assert.Equal(1310, ReadFirstUserBand(dev));
    }

    [Fact]
    public void DumpWritesTheConfigurationArea()
    {
        string file = Path.GetTempFileName();
        Run(new CRequest(CRequest.TYPE.DEVICE_DUMP) { Filename = file });
        byte[] dump = File.ReadAllBytes(file);
        File.Delete(file);
        Assert.Equal(CDBLornerex.Size, dump.Length);
        Assert.True(m_session.Worker.Version.load(dump).Devices.Single().dfltConfig());
    }
}
