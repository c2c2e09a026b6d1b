using Xunit;

public class CoreTests
{
    [Fact]
    public void ProgressCoversEveryRequestOfTheChain()
    {
        // Two requests of weight 50 each: each request owns half of the chain's 0..100 range.
        CProgress progress = new CProgress();
        int notified = 0;
        progress.Notify = atom => notified++;
        progress.add("probe", 50);
        progress.add("update", 50);

        CProgress.CAtom.setStep(progress.Atom, "reading", 25);
        Assert.Equal(25, progress.Percent);
        Assert.Equal("reading", progress.Text);

        // jump closes the current request, so the percent becomes the sum of the weights behind it
        // and the text becomes the next request's name.
        progress.jump();
        Assert.Equal(50, progress.Percent);
        Assert.Equal("update", progress.Text);

        // Block 2 of 4 spans steps 18..31 of the update (offset by the probe's 6 steps).
        CProgress.CAtom block = Program.SetBlock(progress.Atom, 1, 4);
        block.Percent = 0;
        Assert.Equal(68, progress.Percent);
        block.Percent = 100;
        Assert.Equal(81, progress.Percent);
        CProgress.CAtom.setStep(progress.Atom, null, 99);
        Assert.Equal(100, progress.Percent);

        progress.jump();
        // Once past the last request there is no current atom.
        Assert.Null(progress.Atom);
        // A step on a null atom must be ignored, not throw.
        CProgress.CAtom.setStep(progress.Atom, "ignored", 1);
        Assert.True(notified > 0);
    }

    [Fact]
    public void IntermediateFrequencyFollowsTheBandOfTheTransponder()
    {
        CBand ku = CBand.Ku();
        LO lo = LO.LO_9750_10600();
        // The Ku split sits at 11700: 11699 is still low band, and 11700 is already high.
        Assert.Equal(BAND.LOW, ku[11699]);
        Assert.Equal(BAND.HIGH, ku[11700]);
        // IF = transponder − LO of its band: 10700 − 9750 = 950 and 12750 − 10600 = 2150.
        Assert.Equal(950, ku.getIF(lo, 10700));
        Assert.Equal(2150, ku.getIF(lo, 12750));

        // A single 10750 LO has no usable low edge: the range starts at the split.
        CRange range = new CRange(ku, LO.LO_10750());
        Assert.Equal(11700, range.TransponderMin);
        Assert.Equal(950, range.FrequencyMin);
    }
}
