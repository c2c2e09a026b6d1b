using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PRIRIRO;
using Xunit;
using static Reach;

public class MainWindowTests
{

    /// <summary>
    /// Depth-first search through the drop-downs by text: the first match wins, and null if none.
    /// </summary>
    static ToolStripMenuItem Item(ToolStripItemCollection items, string text)
    {
        foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
        {
            if (item.Text == text) return item;
            ToolStripMenuItem found = Item(item.DropDownItems, text);
            if (found != null) return found;
        }
        return null;
    }

    [Fact]
    public void SetupItemsChangeTheDeviceAsTheMenuShows()
    {
        CWorker worker = new CWorker(new CIPC());
        using (Form1 form = new Form1(worker))
        {
            // A device with plain Unicable/Static modes, chained Quattro inputs and remapping.
            CDevice device = worker.Version.Devices.First(d => d != null && d.SupportModeDyn && d.SupportModeFix && d.SupportChain && d.SupportRemap);
            Call(form, "onDeviceSelected", device);
            CResource res = worker.Resource;
            ToolStripItemCollection setup = Item(form.MainMenuStrip.Items, res.get(CResource.STRING.MENU_SETUP)).DropDownItems;
            // Items are found by resource text, so the lookup follows the loaded strings.
            Func<CResource.STRING, ToolStripMenuItem> item = text => Item(setup, res.get(text));

            item(CResource.STRING.MENU_SETUP_MODE_UNICABLE).PerformClick();
            Assert.Equal(CDevChannel.MODE.DYNAMIC, device.Config.Mode);
            item(CResource.STRING.MENU_SETUP_INPUT_QUATTRO_C).PerformClick();
            Assert.Equal(CDevConfig.INPUT.QUATTRO_C, device.Config.Input);
            // The input items act as a group: only the chosen one is checked.
            Assert.True(item(CResource.STRING.MENU_SETUP_INPUT_QUATTRO_C).Checked);
            Assert.False(item(CResource.STRING.MENU_SETUP_INPUT_QUATTRO_A).Checked);

            bool remap = device.Config.Remap;
            item(CResource.STRING.MENU_SETUP_REMAP).PerformClick();
            Assert.NotEqual(remap, device.Config.Remap);
            Assert.Equal(device.Config.Remap, item(CResource.STRING.MENU_SETUP_REMAP).Checked);

            item(CResource.STRING.MENU_SETUP_MODE_STATIC).PerformClick();
            Assert.NotEqual(CDevChannel.MODE.DYNAMIC, device.Config.Mode);
            Assert.True(item(CResource.STRING.MENU_SETUP_MODE_STATIC).Checked);
            Assert.False(item(CResource.STRING.MENU_SETUP_MODE_UNICABLE).Checked);
        }
    }

    [Fact]
    public void DishAlignmentAndDlnbItemsToggleTheirFlags()
    {
        CWorker worker = new CWorker(new CIPC());
        using (Form1 form = new Form1(worker))
        {
            CResource res = worker.Resource;
            Func<CResource.STRING, ToolStripMenuItem> item = text => Item(form.MainMenuStrip.Items, res.get(text));
            // Dish alignment on the Unicable factory configuration of the MxL device.
            CDevice mcr = worker.Version.Devices.Single(d => d.Item == 5357);
            Call(form, "onDeviceSelected", mcr);
            bool legacy = mcr.Config.Legacy;
            item(CResource.STRING.MENU_SETUP_DISH_ALIGNMENT).PerformClick();
            Assert.NotEqual(legacy, mcr.Config.Legacy);
            Assert.Equal(mcr.Config.Legacy, item(CResource.STRING.MENU_SETUP_DISH_ALIGNMENT).Checked);

            // The dLNB DB update is offered on a static configuration, as it loads from a file.
            CDevice bcm = worker.Version.Devices.Single(d => d.Item == 5200);
            // Static output is set before export so the file describes a static configuration.
            bcm.setOutput(CDevChannel.MODE.FIXED, CDevConfig.OUTPUT.LEGACY);
            string txt = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dlnb.txt");
            new CDBLornerex(new byte[CDBLornerex.Size]).ToTxtFile(bcm, txt);
            // Loading the file must give back the catalogue's own device object.
            Assert.Same(bcm, worker.Version.load(txt).Devices.Single());
            System.IO.File.Delete(txt);
            Call(form, "onDeviceSelected", bcm);
            bool dlnb = bcm.Config.Dlnb;
            item(CResource.STRING.MENU_SETUP_DLNB).PerformClick();
            Assert.NotEqual(dlnb, bcm.Config.Dlnb);
            Assert.Equal(bcm.Config.Dlnb, item(CResource.STRING.MENU_SETUP_DLNB).Checked);
        }
    }

    [Fact]
    public void EachViewShowsItsPanelAndHelpTopic()
    {
        CWorker worker = new CWorker(new CIPC());
        using (Form1 form = new Form1(worker))
        {
            // A child's Visible reads false while its form is hidden, so the form is shown first.
            form.Show();
            HelpProvider help = Field<HelpProvider>(form, "helpProvider1");
            Assert.True(System.IO.File.Exists(help.HelpNamespace));
            // A view with no keyword falls back to the table of contents.
            var views = new (Action go, string panel, string keyword)[] {
                (() => Call(form, "onTaskItemClicked", CMenu.TASK.CREATE), "panel7", "device_selection.htm"),
                (() => Call(form, "onDeviceSelected", worker.Version.Devices.First(d => d != null)), "panel4", "config_edition.htm"),
                (() => Call(form, "onTaskItemClicked", CMenu.TASK.DEVICE_STATUS), "panel1", "device_status.htm"),
                (() => Call(form, "onTaskItemClicked", CMenu.TASK.TEST_USERBAND), "panel3", "ub_testing.htm"),
                (() => Call(form, "onDebugItemClicked", CMenu.DEBUG.SELFTEST), "panel10", null),
                (() => Call(form, "onDebugItemClicked", CMenu.DEBUG.FRAME_GENERATOR), "panel2", null),
                (() => Call(form, "onDebugItemClicked", CMenu.DEBUG.PROGRAMMER), "panel17", null),
            };
            string[] panels = views.Select(v => v.panel).ToArray();
            foreach (var view in views)
            {
                view.go();
                foreach (string panel in panels)
                    Assert.Equal(panel == view.panel, Field<Panel>(form, panel).Visible);
                HelpNavigator navigator = help.GetHelpNavigator(form);
                Assert.Equal(view.keyword == null ? HelpNavigator.TableOfContents : HelpNavigator.Topic, navigator);
                if (view.keyword != null)
                {
                    Assert.Equal(view.keyword, help.GetHelpKeyword(form));
                    // The topic page must sit beside the help file.
                    Assert.True(System.IO.File.Exists(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(help.HelpNamespace), view.keyword)));
                }
            }
            // Start view: every other view hidden, the start panel left showing.
            Call(form, "onDeviceLoaded", new CRequest(CRequest.TYPE.DEVICE_LOAD));
            Assert.All(panels, panel => Assert.False(Field<Panel>(form, panel).Visible));
            Assert.True(Field<Panel>(form, "panel8").Visible);
            Assert.Equal("tasks.htm", help.GetHelpKeyword(form));
        }
    }

    [Fact]
    public void LogConsoleIsAttachedUntilItsWindowCloses()
    {
        CWorker worker = new CWorker(new CIPC());
        using (Form1 form = new Form1(worker))
        {
            Log previous = new Log();
            worker.console_add(previous);
            Call(form, "onDebugItemClicked", CMenu.DEBUG.CONSOLE);
            // Opening the console disconnects the console attached before it exactly once.
            Assert.Equal(1, previous.Disconnected);
            Form console = Field<CConsole>(worker, "m_console") as Form;
            Assert.NotNull(console);
            Assert.True(console.Visible);

            ((CConsole)console).writeline("frame");
            Assert.Contains("frame", console.Controls[0].Text);

            console.Close();
            // Closing the window detaches it from the worker.
            Assert.Null(Field<CConsole>(worker, "m_console"));
        }
    }
}
