/*
 * Builds a plot surface inside a host panel: a double-buffered view on top, and a 25-pixel strip
 * below it with zoom-in and zoom-out buttons and a horizontal scroll bar. Subclasses override
 * paint and zoom. onPaint sizes an off-screen buffer to the view, works out the horizontal scroll
 * offset, calls paint with the buffer's Graphics, then copies the buffer to the screen. The
 * drawing helpers (grid, legend, markers, coordinate text) draw into that buffer and share one pen
 * and one StringFormat, so they may only run from paint, after the first onPaint. Logical values
 * become pixels through two ScaleInfo objects, which the autoscale methods fit to the current plot
 * rectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;

public class CPlot : System.IDisposable
{

    /// <summary>
    /// Holds one axis mapping: min and max are the logical range, step is the logical distance
    /// between ticks, and graduation is the number of pixels that one step covers.
    /// </summary>
    public class ScaleInfo
    {
        public int min;
        public int max;
        public int graduation;
        public int step;

        public ScaleInfo(int min, int graduation, int step, int max)
        {
            this.min = min;
            this.max = max;
            this.graduation = graduation;
            this.step = step;

        }
        /// <summary>
        /// Defaults to range 0..1 with one unit per tick and zero graduation; a zero graduation
        /// makes paint_grid skip that axis.
        /// </summary>
        public ScaleInfo()
        {
            min = 0; 
            max = 1; 
            graduation = 0; 
            step = 1;
        }
    }

    protected enum GRID
    {
	    BOTTOM,
        CENTER,
    };

    /// <summary>
    /// Bundles optional mouse callbacks so the Mouse setter can attach them to the view; null
    /// members are not attached.
    /// </summary>
    protected class MouseHandler 
    {
        public MouseEventHandler Move;
        public MouseEventHandler Down;
        public MouseEventHandler Up;
        public System.EventHandler Leave;

        public MouseHandler(MouseEventHandler move, MouseEventHandler down, MouseEventHandler up, System.EventHandler leave)
        {
            this.Move = move;
            this.Down = down;
            this.Up = up;
            this.Leave = leave;
        }
    };

    /// <summary>
    /// Describes one legend entry: the swatch shape, its colour and the label drawn after it.
    /// </summary>
    protected class Legend
    {
        public enum Shape { Line, Rectangle, Symbol, };

        public Shape shape;
        public Color color;
        public String name;

        public Legend(Shape shape, Color color, String name)
        {
            this.shape = shape;
            this.color = color;
            this.name = name;
            
        }
    }

    public delegate void PaintEventHandler(Graphics g, RectangleF area);
    public delegate int ZoomEventHandler(int index, int step);

    protected event PaintEventHandler Paint;

    private GRID m_layout;

    protected Pen m_pen;
    protected Font m_font;
    protected Font m_bold;
    protected StringFormat m_format;

    private System.Windows.Forms.Panel m_view;
    private Button m_zoomIn;
    private Button m_zoomOut;
    private HScrollBar m_hScrollBar;

    private BufferedGraphicsContext m_bufGfxMgr;
    private BufferedGraphics       m_bufGfx;

    /// <summary>
    /// Zoom index that the subclass zoom override returns; the buttons pass it back in with a step
    /// of -1 or +1.
    /// </summary>
    private int m_scale;
    /// <summary>
    /// Starts at -1 so the first onPaint always allocates the buffer and sets m_rect.
    /// </summary>
    private int m_width;
    private int m_height;
    private int m_zoomSize;

    /// <summary>
    /// Plot area in view pixels; it stays empty until the first onPaint, and the pixel mapping and
    /// autoscale methods rely on it.
    /// </summary>
    private RectangleF m_rect;

    /// <summary>
    /// Scroll-bar position scaled by the constant in hScrollBar_Scroll; onPaint multiplies it by
    /// the overflow width to get m_translateX.
    /// </summary>
    private float m_scrollX;
    /// <summary>
    /// Horizontal pixel shift applied to X positions while the plot is wider than the view; it is
    /// zero or negative, so content moves left.
    /// </summary>
    private float m_translateX;

    private ScaleInfo m_scaleInfo_x;
    private ScaleInfo m_scaleInfo_y;

    /// <summary>
    /// The view takes the full panel width and the height above the bottom strip. Each button is 25
    /// pixels wide and is followed by a 5-pixel gap, so the scroll bar starts at x = 65 and fills
    /// the rest of the width.
    /// </summary>
    public CPlot(CResource resource, Panel panel, ScaleInfo x, ScaleInfo y)
    {
        m_scale = 0;

        m_scaleInfo_x = x;
        m_scaleInfo_y = y;

        m_bufGfxMgr = BufferedGraphicsManager.Current;

        m_zoomIn = new Button();
        m_zoomOut = new Button();
        m_hScrollBar = new HScrollBar();
        // Replaced with a new buffer allocation the first time onPaint runs.
        m_view = new CDoubleBufferedPanel();

        /* add controls to panel */
        panel.Controls.Add(this.m_zoomIn);
        panel.Controls.Add(this.m_zoomOut);
        panel.Controls.Add(this.m_hScrollBar);
        panel.Controls.Add(this.m_view);

        int left = 5;
        int top = panel.Height - 25;

        // 
        // m_zoomIn
        // 
        this.m_zoomIn.Location = new System.Drawing.Point(left, top);
        this.m_zoomIn.Size = new System.Drawing.Size(25, 25 - 2);
        this.m_zoomIn.UseVisualStyleBackColor = true;
        this.m_zoomIn.Image = resource.get(CResource.ICON.ZOOM_IN);
        this.m_zoomIn.Text = null;
        this.m_zoomIn.Click += new System.EventHandler(this.button_zoom_in_Click);
        left += 25 + 5;

        // 
        // m_zoomOut
        // 
        this.m_zoomOut.Location = new System.Drawing.Point(left, top);
        this.m_zoomOut.Size = new System.Drawing.Size(25, 25 - 2);
        this.m_zoomOut.UseVisualStyleBackColor = true;
        this.m_zoomOut.Image = resource.get(CResource.ICON.ZOOM_OUT);
        this.m_zoomOut.Text = null;
        this.m_zoomOut.Click += new System.EventHandler(this.button_zoom_out_Click);
        left += 25 + 5;

        // 
        // m_hScrollBar
        // 
        this.m_hScrollBar.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));

        this.m_hScrollBar.Location = new System.Drawing.Point(left, top);
        this.m_hScrollBar.Size = new System.Drawing.Size(panel.Width - left, 25 - 2);
        this.m_hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);

        // 
        // m_view
        // 
        this.m_view.Anchor = ((AnchorStyles)(((AnchorStyles.Top | 
                                      AnchorStyles.Left)
                                    | AnchorStyles.Right)));
        this.m_view.Location = new System.Drawing.Point(0, 0);
        this.m_view.Size = new System.Drawing.Size(panel.Width, top);

        m_width = -1;
        m_height = -1;

        m_pen = new Pen(Color.Black);
        m_font = new Font("arial", 8f, FontStyle.Regular);
        m_bold = new Font("arial", 8f, FontStyle.Bold);
        m_format = new StringFormat();

        m_view.Paint += new System.Windows.Forms.PaintEventHandler(onPaint);
    }

    private void release_buffer()
    {
        if (m_bufGfx != null)
        {
            m_bufGfx.Dispose();
        }
    }

    /**
     * Invokes this method to force the view to update and redraw.
     *
     */
    public void Invalidate()
    {
        m_view.Invalidate();
    }

    /* Sets the scale information along X-axis */
    protected void autoscaleX(int graduationX, int stepX, int min, int max)
    {
        // Fallback used when no step count in the loop qualifies: min truncated to a multiple of
        // graduationX (37 with 10 gives 30; -37 gives -30, because integer division truncates
        // toward zero).
        m_scaleInfo_x.min = min / graduationX * graduationX;
        m_scaleInfo_x.graduation = graduationX;
        m_scaleInfo_x.step = stepX;

        // A zero range would divide by zero in the loop below.
        if (max == min)
            max = min + 1;

        for (int i = 1; i <= stepX; ++i)
        {
            // The pixel spacing comes from the plot width. Example: width 200, range 10, stepX
            // 5, i 1 gives 200/50*5 = 20. The first i that reaches graduationX is kept.
            int graduation = i * (int)m_rect.Width / ((max - min) * stepX) * stepX;
            
            if (graduation >= graduationX && graduation != 0)
            {
                m_scaleInfo_x.min = min;
                m_scaleInfo_x.graduation = graduation;
                m_scaleInfo_x.step = i;
                break;
            }
        }
    }


    /* Sets the scale information along X-axis */
    public void autoscaleX()
    {
        // Lets the subclass reset its zoom state to index 0 before the graduation is widened.
        m_scale = zoom(0, 0);

        int stepX;
        Rectangle area = m_view.ClientRectangle;

        if (m_scaleInfo_x.max > m_scaleInfo_x.min)
        {
            // Pixels per step if the full range exactly filled the view. Example: width 400, step
            // 1, range 20 gives 20, so a graduation below 20 is raised to 20 and the plot spans at
            // least the view width.
            stepX = area.Width * m_scaleInfo_x.step / (m_scaleInfo_x.max - m_scaleInfo_x.min);
            if (m_scaleInfo_x.graduation < stepX)
                m_scaleInfo_x.graduation = stepX;
        }
    }

    /**
     * Returns or sets the layout of the grid.
     */
    protected GRID Layout
    {
        get { return m_layout; }
        set { m_layout = value; }
    }

    /**
     * Invoked to set the scale information is necessary.
     */
    protected virtual int zoom(int index, int step)
    {
        return index;
    }

    /**
     * Paints the contents of this view. 
     */
    protected virtual void paint(Graphics g, RectangleF area)
    {
    }

    /**
     * Returns the origin of the coordinates.
     */
    protected PointF GridOrigin
    {
        // The origin is the bottom-left corner, or the vertical midpoint for a CENTER layout.
        // Example: Top 0 and Bottom 200 give y = 100.
        get
        {
            float x = m_rect.Left;
            float y = m_rect.Bottom;

            if (Layout == GRID.CENTER)
            {
                y = (float)(m_rect.Top + ((double)m_rect.Bottom - (double)m_rect.Top) / 2.0);
            }

            return new PointF(x, y);
        }

    }

    /**
     * Returns the coordinates of a logic point.
     */
    protected float get_PixelX(float value)
    {
        // Example: Left 0, graduation 20, min 0, step 1 and value 3 give x = 60. m_translateX is
        // not included, so scrolled drawing must add TranslateX itself.
        float coordinate = (float)(m_rect.Left + m_scaleInfo_x.graduation * ((double)value - m_scaleInfo_x.min) / m_scaleInfo_x.step);
        return coordinate;
    }

    /**
     * Returns the coordinates of a logic point.
     */
    protected float get_PixelY(float value)
    {
        // Pixel Y grows downward, so values above min are subtracted from Bottom.
        float coordinate = (float)(m_rect.Bottom - m_scaleInfo_y.graduation * ((double)value - m_scaleInfo_y.min) / m_scaleInfo_y.step);
        return coordinate;
    }

    /**
     * Translates the coordinate to a logic value that is the index of the X data list.
     */
    [System.Runtime.CompilerServices.IndexerName("CoordinateX")]
    protected int this[float index]
    {
        get
        {
            // Inverse of get_PixelX with the scroll shift removed. The pixel offset is truncated
            // to int and then divided by an int graduation, so the result rounds toward zero.
            // Example: x 65, Left 0, translate 0, step 1, graduation 20 give min + 3. It needs a
            // nonzero graduation.
            int coordinate = m_scaleInfo_x.min + (int)((double)index - m_rect.Left - m_translateX) * m_scaleInfo_x.step / m_scaleInfo_x.graduation;

            return coordinate;
        }
    }

    /**
     * Returns the translation of X-axis results from the current state.
     */
    protected float TranslateX
    {
        get { return m_translateX; }
    }

    /**
     * Returns the scale information of X-axis.
     */
    protected ScaleInfo ScaleInfoX
    {
        get { return m_scaleInfo_x; }
    }

    /**
     * Returns the scale information of Y-axis.
     */
    protected ScaleInfo ScaleInfoY
    {
        get { return m_scaleInfo_y; }
    }

    /**
     * Returns the rectangle of this view.
     */
    protected RectangleF Rectangle
    {
        get { return m_rect; }
    }

    protected MouseHandler Mouse
    {
        // Each assignment only adds handlers, so assigning twice leaves both sets subscribed.
        set
        {
            if (value.Move != null)
                m_view.MouseMove += value.Move;
            if (value.Down != null)
                m_view.MouseDown += value.Down;
            if (value.Up != null)
                m_view.MouseUp += value.Up;
            if (value.Leave != null)
                m_view.MouseLeave += value.Leave;
        }
    }

    protected Cursor Cursor
    {
        set
        {
            m_view.Cursor = value;
        }
    }

    /**
     * Invoked to paint a pixel point.
     */
    protected void paint_pixel(float x, float y)
    {
        // Draws a 7-pixel cross centred on (x, y) with the shared pen at its current width and
        // colour.
        m_bufGfx.Graphics.DrawLine(m_pen, x - 3, y, x + 3, y);
        m_bufGfx.Graphics.DrawLine(m_pen, x, y - 3, x, y + 3);
    }

    /**
     * Invoked to paint the cursor prompt string in the top left corner.
     */
    protected void paint_coordinates(String coordinates)
    {
        // The shared format is reset here because other helpers leave different alignments on it.
        m_format.Alignment = StringAlignment.Near;
        m_format.LineAlignment = StringAlignment.Near;
        m_bufGfx.Graphics.DrawString(coordinates,
                   m_font, Brushes.Black, 0f, 0f, m_format);
    }

    /**
     * Invoked to paint the gird lines.
     */
    protected void paint_grid(bool axisX, bool axisY)
    {
        float x;
        float y;
        float value;
        int graduation;
        String text = null;

        PointF origin = GridOrigin;

        m_pen.Color = Color.Black;

        // Draws both axes 3 pixels wide, then goes back to 1 pixel for ticks and grid lines.
        m_pen.Width = 3;
        m_bufGfx.Graphics.DrawLine(m_pen, m_rect.Left, origin.Y, m_rect.Right, origin.Y);
        m_bufGfx.Graphics.DrawLine(m_pen, m_rect.Left, m_rect.Top, m_rect.Left, m_rect.Bottom);

        m_pen.Width = 1;

        if (m_scaleInfo_x.graduation != 0)
        {
            m_format.Alignment = StringAlignment.Center;
            m_format.LineAlignment = StringAlignment.Near;
            // The bound max + step includes max when it falls on a tick. Ticks that scrolling
            // pushes left of the plot are skipped, but ticks past the right edge are still drawn.
            for (graduation = m_scaleInfo_x.min;
                                 graduation < m_scaleInfo_x.max + m_scaleInfo_x.step; graduation += m_scaleInfo_x.step)
            {
                x = get_PixelX(graduation) + m_translateX;
                if (x < m_rect.Left)
                    continue;

                /* paint the mark */
                m_bufGfx.Graphics.DrawLine(m_pen, x, origin.Y, x, origin.Y + 4);

                /* paint the value */
                text = graduation.ToString();
                m_bufGfx.Graphics.DrawString(text, m_font, Brushes.Gray, x, origin.Y + 4, m_format);

                if (axisX)
                {
                    m_bufGfx.Graphics.DrawLine(m_pen, x, m_rect.Bottom, x, m_rect.Top);
                }
            }
        }

        if (m_scaleInfo_y.graduation != 0)
        {
            m_format.Alignment = StringAlignment.Far;
            m_format.LineAlignment = StringAlignment.Center;
            // Walks up from Bottom in graduation-pixel steps and turns each pixel row back into a
            // value with the inverse of get_PixelY.
            for (y = m_rect.Bottom;
                y >= m_rect.Top; y -= (float)m_scaleInfo_y.graduation)
            {
                /* paint the mark */
                m_bufGfx.Graphics.DrawLine(m_pen, m_rect.Left - 4, y, m_rect.Left, y);

                /* paint the value */
                value = (float)(m_scaleInfo_y.min + ((double)m_rect.Bottom - y) * m_scaleInfo_y.step / m_scaleInfo_y.graduation);
                text = value.ToString();
                // Only values whose text has no '.' get a label and an optional grid line;
                // fractional tick values are left with a bare tick mark.
                if (text.IndexOf('.') < 0)
                {
                    m_bufGfx.Graphics.DrawString(text, m_font, Brushes.Gray,
                               m_rect.Left - 4, y, m_format);

                    if (axisY)
                    {
                        /* paint alone the vertical axis Y */
                        m_bufGfx.Graphics.DrawLine(m_pen, m_rect.Left, y, m_rect.Right, y);
                    }
                }
            }
        }
    }

    /**
     * Invoked to paint the legend.
     */
    protected void paint_legend(Legend[] legend)
    {
        int i;
        // Entries run left to right, starting 22 pixels below the plot bottom; each swatch is a
        // 20x10 box centred vertically on that baseline.
        PointF origin = new PointF(m_rect.X, m_rect.Bottom + 22);

        m_format.Alignment = StringAlignment.Near;
        m_format.LineAlignment = StringAlignment.Center;

        for (i = 0; i < legend.Length; ++i)
        {
            RectangleF area = new RectangleF(origin.X, origin.Y - 5, 20, 10);

            if (legend[i].shape == Legend.Shape.Rectangle)
            {
                // Rectangle entries are filled in their colour and outlined in black, 1 pixel
                // wide.
                m_pen.Width = 1;
                m_pen.Color = Color.Black;
                using (Brush brush = new SolidBrush(legend[i].color))
                    m_bufGfx.Graphics.FillRectangle(brush, area);
                m_bufGfx.Graphics.DrawRectangle(m_pen, area.X, area.Y, area.Width, area.Height);
            }
            else if (legend[i].shape == Legend.Shape.Line)
            {
                // The pen's width and colour are changed for line entries and not restored, so
                // later drawing must set them again.
                m_pen.Width = 3;
                m_pen.Color = legend[i].color;
                m_bufGfx.Graphics.DrawLine(m_pen, area.Left, (float)(area.Top + area.Height / 2.0), area.Right, (float)(area.Top + area.Height / 2.0));
            }
            else if (legend[i].shape == Legend.Shape.Symbol)
            {
                using (Brush brush = new SolidBrush(legend[i].color))
                    m_bufGfx.Graphics.DrawString("XX", m_font, brush, origin, m_format);
            }
            origin.X += area.Width;
            m_bufGfx.Graphics.DrawString(legend[i].name, m_font, Brushes.Black, origin, m_format);
            SizeF size = m_bufGfx.Graphics.MeasureString(legend[i].name, m_font, origin, m_format);

            // Moves past the measured label plus a 20-pixel gap to the start of the next entry.
            origin.X += size.Width + 20;
        }
    }

    /* Sets the scale information along Y-axis */
    protected void autoscaleY(int graduationY, int stepY, int min, int max)
    {
        // Same fitting as autoscaleX, but against the plot height and the Y scale.
        m_scaleInfo_y.min = min / graduationY * graduationY;
        m_scaleInfo_y.graduation = graduationY;
        m_scaleInfo_y.step = stepY;

        if (max == min)
            max = min + 1;

        for (int i = 1; i <= stepY; ++i)
        {
            int graduation = i * (int)m_rect.Height / ((max - min) * stepY) * stepY;
            if (graduation >= graduationY && graduation != 0)
            {
                m_scaleInfo_y.min = min;
                m_scaleInfo_y.graduation = graduation;
                m_scaleInfo_y.step = i;
                break;
            }
        }
    }

    /**
     * Create trapezoid points according arguments.
     */
    protected PointF[] Trapezoid(float center, int top, int bottom, bool up)
    {
        // Returns four points in order: base-left, top-left, top-right, base-right. The base is
        // bottom logical units wide on the origin line, and the top edge is top units wide at the
        // height chosen by up. Each X gets TranslateX so the shape scrolls with the grid.
        PointF[] point = null;

        float y;
        PointF origin = GridOrigin;

        if (up)
        {
            y = (float)(((double)origin.Y - m_rect.Top) / 2.0);
        }
        else
        {
            y = (float)(m_rect.Top + ((double)origin.Y + m_rect.Bottom) / 2.0);
        }

        point = new PointF[4];

        point[0] = new PointF(this.get_PixelX(center - (float)bottom / 2) + TranslateX, origin.Y);
        point[1] = new PointF(this.get_PixelX(center - (float)top / 2) + TranslateX, y);
        point[2] = new PointF(this.get_PixelX(center + (float)top / 2) + TranslateX, y);
        point[3] = new PointF(this.get_PixelX(center + (float)bottom / 2) + TranslateX, origin.Y);

        return point;
    }


    private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
    {
        // A scroll event with no change in value is ignored, so the view is not redrawn.
        if (e.OldValue == e.NewValue)
            /* nothing changes */
            return;

        // Only stored here; the next onPaint turns it into the pixel shift.
        m_scrollX = (float)(e.NewValue) / 91;
        this.m_view.Invalidate();
    }

    private void button_zoom_in_Click(object sender, EventArgs e)
    {
        // Each zoom button only updates the zoom index; any rescaling or redraw is left to the
        // override.
        m_scale = zoom(m_scale, -1);
    }

    private void button_zoom_out_Click(object sender, EventArgs e)
    {
        m_scale = zoom(m_scale, 1);
    }

    private void onPaint(object sender, PaintEventArgs e)
    {
        RectangleF area;
        float x0;
        
        // The buffer and m_rect are rebuilt when the view width differs from the last paint, or
        // when the height is zero.
        if (m_width != m_view.Size.Width || m_view.Size.Height == 0)
        {
            m_width = m_view.Size.Width;
            m_height = m_view.Size.Height;

            area = m_view.ClientRectangle;
            m_rect = area;

            // The previous buffer is disposed before a new one sized to the view is allocated.
            if (m_bufGfx != null)
            {
                m_bufGfx.Dispose();
            }
            Rectangle rect = new Rectangle(0, 0, m_width, m_height);

            m_bufGfx = m_bufGfxMgr.Allocate(e.Graphics, rect);

            m_bufGfx.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
        }

        // Scrolling is needed only when max maps past the right edge. Example: Width 200 and x0
        // 300 give an overflow of -100, so a scroll factor of 0.5 shifts content 50 pixels left.
        x0 = get_PixelX(m_scaleInfo_x.max);
        if (x0 > m_rect.Right)
        {
            m_hScrollBar.Enabled = true;
            m_translateX = (float)(int)((double)m_rect.Width - x0) * m_scrollX;
        }
        else
        {
            m_hScrollBar.Enabled = false;
            m_translateX = 0;
        }

        // Subclasses draw into the off-screen buffer; Render then copies it to the screen in one
        // step, so partial frames are not shown.
        paint(m_bufGfx.Graphics, m_rect);

        m_bufGfx.Render(e.Graphics);
    }

    /// <summary>
    /// Frees the buffer, pen, fonts and format only when disposing is true; the controls added to
    /// the panel are left in place.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            release_buffer();
            m_pen.Dispose();
            m_font.Dispose();
            m_bold.Dispose();
            m_format.Dispose();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
};
