using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The device catalogue of CVersion, its factory configurations and the configuration files.
public class CatalogueTests
{
    // A device's configuration image as the program writes it to a device, under another name.
    static byte[] Image(CDevice dev, string name)
    {
        CRequest write = new CDBLornerex(new byte[CDBLornerex.Size]).ToDsq(dev, name);
        return CRequestParser.Config(new CRequest(new CRequest[] { write }));
    }

    [Fact]
    public void CreateListsOneDeviceOfEachFamilyOnItsFactoryConfiguration()
    {
        CDevice[] devices = new CVersion().Devices;
        // The catalogue lists the families in this fixed order.
        Assert.Equal(new[] { OS.MXLLORNEREX, OS.ENTROPIC, OS.BROADCOM }, devices.Select(d => d.Os).ToArray());
        CDevice mcr = devices.Single(d => d.Item == 5357), ent = devices.Single(d => d.Item == 0x141F);
        Assert.Equal("MCR 532", mcr.ToString());
        Assert.IsType<CDevEntropic>(ent);
        // Every factory .txt is read whole: applying it and writing it back gives it unchanged.
        Assert.All(devices, d => Assert.True(d.dfltConfig() && d.Preview != null && d.Image != null));
        // The MCR's factory dynamic mode has eight available channels.
        Assert.Equal(8, mcr.Channel.Dynamic.cfg.Count(c => c.Available));
        Assert.Equal(CDevChannel.MODE.FIXED, ent.Config.Mode);
        Assert.Equal(CDevConfig.OUTPUT.LEGACY, ent.Config.Output);
        Assert.Equal(2, ent.Port.Length);
        Assert.NotNull(devices.Single(d => d.Type == CDevice.TYPE.SWITCH).Wideband);
    }

    [Theory]
    [InlineData(".txt")]
    [InlineData(".bin")]
    [InlineData(".dsq")]
    public void SavedConfigurationOpensAgain(string ext)
    {
        CVersion version = new CVersion();
        CDevice dev = version.Devices.Single(d => d.Item == 0x141F);
        string file = Path.Combine(Path.GetTempPath(), "catalogue" + ext);
        dev.Channel.Fixed.cfg[1].Frequency = 1300;
        dev.Channel.Fixed.cfg[1].Transponder = 12604;
        dev.Channel.Fixed.cfg[1].Polarization = POLARIZATION.VERTICAL;
        CDBLornerex db = new CDBLornerex(new byte[CDBLornerex.Size]);
        if (ext == ".txt") db.ToTxtFile(dev, file);
        if (ext == ".bin") db.ToBinFile(dev, file);
        if (ext == ".dsq") db.ToDsqFile(dev, file);
        int[] saved = db.ToArray();
        // The frequency is changed after saving, so 1300 can only come back by reading the file.
        dev.Channel.Fixed.cfg[1].Frequency = 1500;

        CVersion.Probe probe = version.load(file);
        // Loading hands back the catalogue's own device instance, not a new one.
        Assert.Same(dev, probe.Devices.Single());
        Assert.Equal(1300, dev.Channel.Fixed.cfg[1].Frequency);
        Assert.Equal(12604, dev.Channel.Fixed.cfg[1].Transponder);
        Assert.True(db.compare(dev, saved));
        // The edited channel makes the configuration differ from the factory one.
        Assert.False(dev.dfltConfig());
        File.Delete(file);
    }

    [Fact]
    public void SaveCancelledWithThePreviousFileNameLeavesThatFileAlone()
    {
        CDevice dev = new CVersion().Devices[0];
        string file = Path.Combine(Path.GetTempPath(), "previous.txt");
        File.WriteAllBytes(file, new byte[0]);
        CFileDialog dialog = new CFileDialog();
        dialog.Previous = new CFileDialog.File(file, CFileDialog.EXT.TXT);
        // The dialog is injected so the test controls the previous file name.
        typeof(CDevice).GetField("m_dialog", Reach.ANY).SetValue(dev, dialog);
        // Making Cancel the accept button cancels the save; the empty file must stay empty.
        Modal.Answer(() => dev.ToLocalFile(), form => form.AcceptButton = form.CancelButton);
        Assert.Empty(File.ReadAllBytes(file));
        File.Delete(file);
    }

    [Fact]
    public void ConfigurationPicksItsDeviceByVersionThenNameThenInput()
    {
        CVersion version = new CVersion();
        CDevice mcr = version.Devices.Single(d => d.Item == 5357);
        CDevice ent = version.Devices.Single(d => d.Item == 0x141F);
        CDevice sw = version.Devices.Single(d => d.Item == 5200);

        // The version names the item and rules out the device the name would give.
        Assert.Same(ent, version.load(Image(ent, "MCR 532")).Devices.Single());
        // Without a valid version, the factory name decides; a changed name leaves the input.
        mcr.RuntimeCfg = 0;
        Assert.Same(mcr, version.load(Image(mcr, "MCR 532")).Devices.Single());
        // An unknown name with an unchanged input matches no single device, so all three remain.
        Assert.Equal(3, version.load(Image(mcr, "other")).Devices.Length);
        sw.RuntimeCfg = 0;
        // A changed input narrows the candidates to the switch.
        sw.setInput(CDevConfig.INPUT.WIDEBAND_AB);
        Assert.Same(sw, version.load(Image(sw, "other")).Devices.Single());
        // Four zero bytes are not a configuration, so nothing is loaded.
        Assert.Null(version.load(new byte[4]));
    }

    [Fact]
    public void RestoreGivesTheProbedDeviceItsFactoryConfiguration()
    {
        CVersion version = new CVersion();
        CDevice dev = version.Devices.Single(d => d.Item == 5200);
        dev.Channel.Dynamic.cfg[0].Frequency = 1300;
        dev.Config.Dlnb = false;
        Assert.False(dev.dfltConfig());

        Assert.Same(dev, version.loadFactory(new CVersion.Probe { Devices = new[] { dev } }));
        Assert.True(dev.dfltConfig());
        // 1284 is the factory frequency of the first dynamic channel.
        Assert.Equal(1284, dev.Channel.Dynamic.cfg[0].Frequency);
        // With several probed devices there is no single one to restore, so nothing is returned.
        Assert.Null(version.loadFactory(new CVersion.Probe { Devices = version.Devices }));
    }
}
