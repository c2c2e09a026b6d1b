using System.Drawing;
using System.Windows.Forms;

namespace PRIRIRO
{
	/// <summary>
	/// Program name and version, with the versions of the USB driver and of the programmer's
	/// firmware (0 when no programmer answered).
	/// </summary>
	public class About : Form
	{
		public About(CResource resource, uint dll, ushort firmware)
		{
			string name = resource.get(CResource.STRING.PROGRAM_NAME);
			System.Version version = typeof(About).Assembly.GetName().Version;
			Label label = new Label();
			label.Location = new Point(80, 16);
			label.AutoSize = true;
			label.Text = name + "\n\n" +
				"Version: V" + version.ToString(3) + "-" + version.Revision + "\n" +
				"Driver version: " + CStringConverter.firmware(dll, '.') + "\n" +
				"Programmer firmware: " + ((firmware != 0) ? CStringConverter.firmware(firmware, '.') : "no programmer");
			PictureBox icon = new PictureBox();
			icon.Location = new Point(16, 16);
			icon.Size = new Size(48, 48);
			icon.SizeMode = PictureBoxSizeMode.Zoom;
			icon.Image = resource.Icon.ToBitmap();
			Button ok = new Button();
			ok.Text = "OK";
			// The label text must be set first, since PreferredWidth depends on it. The label
			// starts at 80, so adding 96 leaves a 16-pixel right margin. For example, a 300-pixel
			// label gives a 396-wide dialog, and the dialog is never narrower than 320.
			int width = System.Math.Max(320, label.PreferredWidth + 96);
			ok.Location = new Point(width - 88, 112);
			ok.DialogResult = DialogResult.OK;
			Controls.AddRange(new Control[]{icon, label, ok});
			AcceptButton = ok;
			ClientSize = new Size(width, 148);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "About " + name;
		}
	}
}
