using System;
using System.Drawing;
using System.Windows.Forms;
internal partial class CTpEditor
{
	/// <summary>
	/// Transponders above the axis for vertical, below for the others; the user bands of the shown
	/// position over them, the selected channelizer filled; the pointer's frequency top left.
	/// </summary>
	protected override void paint(Graphics g, RectangleF area)
	{
		g.Clear(Color.White);
		base.paint_grid(true, false);
		Brush vertical = new SolidBrush(Color.FromArgb(160, 247, 172, 0));
		Brush other = new SolidBrush(Color.FromArgb(160, 60, 218, 236));
		for (int i = 0; this.m_tp != null && i < this.m_tp.Length; i++)
		{
			DB_Ref_Transponder tp = this.m_tp[i];
			bool up = tp.Polarization == POLARIZATION.VERTICAL;
			// The flat top is the symbol rate, the base adds the roll-off (in percent), both in MHz.
			PointF[] trapezoid = base.Trapezoid((float)tp.Frequency, tp.SymbolRate / 1000, tp.SymbolRate * (100 + tp.RollOff) / 100000, up);
			this.paint_tp(g, ref area, trapezoid, up ? vertical : other);
		}
		for (int i = 0; this.m_cfg != null && i < this.m_cfg.Length; i++)
		{
			if (this.m_cfg[i].Position == this.m_position)
			{
				this.paint_ub(g, ref area, (i == this.m_channelizer) ? Color.Red : Color.Blue, this.m_cfg[i], i == this.m_channelizer);
			}
		}
		vertical.Dispose();
		other.Dispose();
		if (this.m_pt != null)
		{
			base.paint_coordinates(this[((PointF)this.m_pt).X] + " MHz");
		}
	}
	private void editor_MouseMove(object sender, MouseEventArgs e)
	{
		this.m_pt = new PointF(e.X, e.Y);
		this.Invalidate();
	}
}
