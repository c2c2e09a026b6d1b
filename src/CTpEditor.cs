/*
 * Plots the transponders of a reference database entry on a Ku-band frequency axis, with
 * channelizer user bands drawn over them, using CPlot. CTabRefTp pushes the database entry,
 * satellite position, config array and selected channelizer, and the setters that change the
 * picture invalidate it for repaint. zoom maps a zoom index to an x-axis grid step. The paint
 * helpers draw a transponder trapezoid and a user-band bracket with its label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
internal partial class CTpEditor : CPlot
{
	private int m_channelizer;
	private DB_Ref_Transponder[] m_tp;
	private DB_DEV_Config[] m_cfg;
	private POSITION m_position;
	private ValueType m_pt;
	public CTpEditor(CResource resource, Panel panel) : base(resource, panel, new CPlot.ScaleInfo(CBand.Ku().get_Frequency(BAND.LOW), 40, 100, CBand.Ku().get_Frequency(BAND.HIGH)), new CPlot.ScaleInfo())
	{
		// If any setup step throws, the base is disposed before the exception propagates.
		bool constructed = false;
		try
		{
			this.Layout = CPlot.GRID.CENTER;
			// The setter ignores null, so m_tp stays null until a valid entry arrives.
			this.Database = null;
			this.Mouse = new CPlot.MouseHandler(new MouseEventHandler(this.editor_MouseMove), new MouseEventHandler(this.editor_MouseDown), new MouseEventHandler(this.editor_MouseUp), new EventHandler(this.editor_MouseLeave));
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				base.Dispose(true);
			}
		}
	}
	public int Channelizer
	{
		get
		{
			return this.m_channelizer;
		}
		set
		{
			this.m_channelizer = value;
		}
	}
	public DB_Ref_Entry Database
	{
		set
		{
			// A null entry, or one without transponders, keeps the previous list.
			if (value != null && value.Transponders != null)
			{
				this.m_tp = value.Transponders;
				base.Invalidate();
			}
		}
	}
	public POSITION Position
	{
		set
		{
			// Redraws only when the position actually changes.
			if (this.m_position != value)
			{
				this.m_position = value;
				base.Invalidate();
			}
		}
	}
	/// <summary>
	/// Only the array reference is kept; mode and gap are not used here.
	/// </summary>
	public void setConfig(CDevChannel.MODE mode, DB_DEV_Config[] config, int gap)
	{
		this.m_cfg = config;
	}
	/// <summary>
	/// Keeps the index in the range -5 to 0 and picks the x step from it. Example: index -1 with
	/// step -1 becomes -2, giving step 25; index 0 with step +1 is clamped back to 0 with step 100.
	/// The clamped index is returned.
	/// </summary>
	protected override int zoom(int index, int step)
	{
		CPlot.ScaleInfo scaleInfoX = base.ScaleInfoX;
		index += step;
		if (index <= -5)
		{
			scaleInfoX.step = 1;
			index = -5;
		}
		else if (index == -4)
		{
			scaleInfoX.step = 5;
		}
		else if (index == -3)
		{
			scaleInfoX.step = 10;
		}
		else if (index == -2)
		{
			scaleInfoX.step = 25;
		}
		else if (index == -1)
		{
			scaleInfoX.step = 50;
		}
		else if (index >= 0)
		{
			scaleInfoX.step = 100;
			index = 0;
		}
		this.Invalidate();
		return index;
	}
	private void paint_tp(Graphics g, ref RectangleF area, PointF[] trapezoid, Brush brush)
	{
		float offset;
		this.m_pen.Color = Color.Black;
		this.m_pen.Width = 1f;
		g.FillPolygon(brush, trapezoid);
		g.DrawLines(this.m_pen, trapezoid);
		this.m_pen.Color = Color.LightGray;
		this.m_pen.Width = 3f;
		float middle = (trapezoid[2].X + trapezoid[1].X) / 2f;
		if (trapezoid[0].Y > trapezoid[1].Y)
		{
			offset = -4f;
		}
		else
		{
			offset = 4f;
		}
		g.DrawLine(this.m_pen, middle, trapezoid[1].Y + offset, middle, trapezoid[0].Y);
	}
	private void paint_ub(Graphics g, ref RectangleF area, Color color, DB_DEV_Config cfg, bool fill)
	{
		// Uses the bandwidth for both widths; polarization chooses which way the shape faces.
		PointF[] trapezoid = base.Trapezoid(cfg.Transponder, cfg.Bandwidth, cfg.Bandwidth, cfg.Polarization == POLARIZATION.VERTICAL);
		this.m_pen.Color = color;
		this.m_pen.Width = 2f;
		RectangleF band = default(RectangleF);
		float x = trapezoid[0].X;
		float x2 = trapezoid[3].X;
		float bar;
		float y;
		// Vertical puts the bar 10 px above the top edge with the label just above it. Horizontal
		// puts the bar 10 px below, with the label 14 px lower. The band spans from the bar to the
		// base.
		if (cfg.Polarization == POLARIZATION.VERTICAL)
		{
			bar = trapezoid[1].Y - 10f;
			y = bar - 2f;
			band = new RectangleF(x, bar, x2 - x, trapezoid[0].Y - bar);
		}
		else
		{
			bar = trapezoid[1].Y + 10f;
			y = bar + 14f;
			band = new RectangleF(x, trapezoid[0].Y, x2 - x, bar - trapezoid[0].Y);
		}
		if (fill)
		{
			// Masking with 0x7FFFFFFF clears the top alpha bit, so an opaque alpha of 255 becomes
			// 127 and the fill is about half transparent.
			using (Brush brush = new SolidBrush(Color.FromArgb(color.ToArgb() & 0x7FFFFFFF)))
			{
				g.FillRectangle(brush, band);
			}
		}
		g.DrawLine(this.m_pen, x, bar, x2, bar);
		this.m_pen.Width = 1f;
		this.m_pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
		g.DrawLine(this.m_pen, x, bar, x, trapezoid[0].Y);
		g.DrawLine(this.m_pen, x2, bar, x2, trapezoid[0].Y);
		// Restores the solid style because m_pen is shared with later drawing.
		this.m_pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
		using (Brush brush = new SolidBrush(color))
		{
			g.DrawString(cfg.Channelizer.ToString(), this.m_bold, brush, (x + x2) / 2f, y, this.m_format);
		}
	}
	private void editor_MouseDown(object sender, MouseEventArgs e)
	{
	}
	private void editor_MouseUp(object sender, MouseEventArgs e)
	{
	}
	private void editor_MouseLeave(object sender, EventArgs e)
	{
		// Clears the tracked point and redraws once the mouse leaves.
		this.m_pt = null;
		this.Invalidate();
	}
}
