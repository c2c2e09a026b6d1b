using System.Linq;
using System.Windows.Forms;
using Xunit;

public class FrameTests
{
    /// <summary>
    /// Every frame here is a CPic.Frame, and send holds the bytes it puts on the line.
    /// </summary>
    static byte[] bytes(CFilter f) { return ((CPic.Frame)f).send; }

    [Fact]
    public void En50494SwitchFramesParseBackBySubCommand()
    {
        byte[] r2a = bytes(new CFrameSwitchR2aI(5));
        Assert.Equal(new byte[] { 0xE0, 0x00, 0x5B, 0xA3, 0x00 }, r2a);
        CFrameSwitchR2aI parsed = Assert.IsType<CFrameSwitchR2aI>(CProbeFilter.find(r2a));
        Assert.Equal(5, parsed.UB);
        Assert.IsType<CFrameSwitchR1aI>(CProbeFilter.find(bytes(new CFrameSwitchR1aI(0))));
        // Same command, another sub-command: no parser entry takes it.
        Assert.Null(CProbeFilter.find(bytes(new CFrameSwitchOnPllI(0, 0))));
    }

    [Fact]
    public void En50607BurstFramesParseBackByValue()
    {
        byte[] evenHi = bytes(new CFrameDiseqcBurstEvenHiII(7));
        Assert.Equal(new byte[] { 0x77, 0x3A, 0x03 }, evenHi);
        CFrameDiseqcBurstEvenHiII parsed = Assert.IsType<CFrameDiseqcBurstEvenHiII>(CProbeFilter.find(evenHi));
        Assert.Equal(7, parsed.UB);
        // These two frames differ only by value: 5 matches a parser entry, 4 matches none.
        Assert.IsType<CFrameDiseqcBurstPosHiII>(CProbeFilter.find(bytes(new CFrameMiscellaneousII(1, 5))));
        Assert.Null(CProbeFilter.find(bytes(new CFrameMiscellaneousII(1, 4))));
        Assert.Null(CProbeFilter.find(bytes(new CFrameConfigExtendedII(1, 3))));
    }

    [Fact]
    public void FrameGeneratorListsEveryFrame()
    {
        CTabFrameGen.Data d = new CTabFrameGen.Data {
            panel = new Panel(), filter = new CheckedListBox(), frames = new ListBox(),
            sendBytes = new NumericUpDown(), receiveBytes = new NumericUpDown(), sendBuffer = new FlowLayoutPanel(),
            receiveBuffer = new RichTextBox(), toggle = new CheckBox(), V13to18 = new CheckBox(), V18to13 = new CheckBox(),
            sleep = new NumericUpDown(), crc = new Button(), manual = new CheckBox(), send = new Button(),
            propertyGrid = new PropertyGrid() };
        new CTabFrameGen(d);
        CFilter[] frames = d.frames.Items.Cast<CFilter>().ToArray();
        // The generator lists 72 frames, so adding or removing a frame class changes this count.
        Assert.Equal(72, frames.Length);
        Assert.All(frames, f => Assert.NotEmpty(bytes(f)));
        // The reset frames are CRC frames of command 0xA3, told apart by their first payload byte.
        CFilter[] resets = frames.Where(f => f is CLornerexReset).ToArray();
        Assert.Equal(new[] { 0x81, 0x82, 0x83, 0x84, 0x85 }, resets.Select(f => (int)bytes(f)[2]));
        Assert.All(resets, f => Assert.True(bytes(f)[0] == 0xA3 && CCrcFrame.check(bytes(f))));
    }

    [Fact]
    public void ConfigurationWrittenWithRleReadsBackWhenItsLastRunEndsAtTheCountCap()
    {
        // The zeros code as a pair and a count of 255, the count's cap, at the end of the data.
        byte[] db = Enumerable.Range(1, 16).Select(i => (byte)i).Concat(new byte[257]).ToArray();
        Assert.Equal(db, CRequestParser.Config(new CRequest(new[] { CDeviceWriter.Config(COMPRESSION.RLE, db) })));
    }

    [Fact]
    public void DlnbUpdateIsFoundAfterARequestWithoutFrames()
    {
        CRequest update = new CRequest(new CFilter[] { new CFrameDlnbCfgRequest { Packets = 1 }, new CFrameDlnbConfig(), new CFrameDlnbCommit() });
        // The nested request carries no frames and must be passed over, and the dLNB request
        // itself is returned, not a copy.
        Assert.Same(update, CRequestParser.Dlnb(new CRequest(new[] { new CRequest(CRequest.TYPE.PROGRAMMER_ENTER_PROG), update })));
    }

    [Fact]
    public void ConfigHeaderAnnouncesTheFramesItsPayloadTakes()
    {
        // Each write frame carries 31 bytes: 20 bytes take one frame, 40 and 62 take two.
        foreach (int length in new[] { 20, 40, 62 })
        {
            CSelnoviaConfigHeader header = new CSelnoviaConfigHeader(new byte[length]);
            // Byte 2 holds frames − 1: 20 → 0, 40 → 1, 62 → 1, since 2 × 31 = 62.
            Assert.Equal(header.Frames - 1, bytes(header)[2]);
        }
    }
}
