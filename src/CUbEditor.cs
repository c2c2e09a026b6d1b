/*
 * A plot control that draws a list of band configurations as trapezoids over an output-frequency
 * axis and reacts to the mouse. setConfig loads the list, sets the X scale 50 beyond the first
 * entry's output range, resets Channelizer to -1 and repaints. zoom turns a step index, clamped to
 * -5..0, into an X scale step from 1 to 100. Each band is filled with a brush chosen by standard,
 * then by polarization, and labelled according to the mode. Intersection tells whether a point
 * hits a trapezoid's left slope, right slope or flat top, and the mouse up and leave handlers
 * clear the stored points before repainting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

public partial class CUbEditor:CPlot
{
    /// <summary>
    /// These are the results of Intersection: LEFT and RIGHT for the sloped sides, CENTER for the
    /// flat top, and OUTSIDE for everything else.
    /// </summary>
    enum POINTER {LEFT=1,RIGHT=2,CENTER=0,OUTSIDE=3}
    public delegate void UserBandModifiedEventHandler(DB_DEV_Config ub);
    public delegate void UserBandSelectedEventHandler(DB_DEV_Config ub);
    public event UserBandModifiedEventHandler UserBandModified;
    public event UserBandSelectedEventHandler UserBandSelected;

    private Panel m_panel;
    private ValueType m_pt;
    private ValueType m_down;

    private POINTER m_pointer;
    private Int32 m_freq;
    private Int32 m_bw;

    private DB_DEV_Config[] m_config;
    private DB_DEV_Config   m_selected;

    private Int32 m_gap;

    private CDevChannel.MODE m_mode;

    private String m_en50494;
    private String m_en50607;
    private String m_en50XXX;

    public CUbEditor(CResource resource,Panel panel):base(resource,panel,new ScaleInfo(900,40,100,2350),new ScaleInfo())
    {
        // If any step fails, the base is disposed before the exception is rethrown.
        try
        {
            m_config    = new DB_DEV_Config[0];
            m_pointer   = POINTER.OUTSIDE;
            m_pt        = null;
            m_down      = null;
            m_selected  = null;

            m_en50494   = resource.get(CResource.STRING.STANDARD_50494);
            m_en50607   = resource.get(CResource.STRING.STANDARD_50607);
            m_en50XXX   = resource.get(CResource.STRING.STANDARD_50XXX);

            Mouse       = new MouseHandler(editor_MouseMove,editor_MouseDown,editor_MouseUp,editor_MouseLeave);
        }
        catch{base.Dispose(true);throw;}
    }

    public void setConfig(CDevChannel.MODE mode,DB_DEV_Config[] config, Int32 gap)
    {
        // An empty list leaves the scale as it was. Only the first entry's Range sets the axis, so
        // a range of 950..2150 gives an axis of 900..2200.
        if(config.Length>0)
        {
            ScaleInfo info=ScaleInfoX;
            info.min = config[0].Range.OutFreqMin-50;
            info.max = config[0].Range.OutFreqMax+50;
            autoscaleX();
        }
        Channelizer=-1;
        m_mode  = mode;
        m_gap   = gap;
        m_config= config;
        Invalidate();
    }

    public Int32 Channelizer
    {
        set;
        get;
    }
    override protected Int32 zoom(Int32 index,Int32 step)
    {
        index += step;

        ScaleInfo info=ScaleInfoX;

        // Indexes outside -5..0 are clamped to the nearest end. For example, index -2 with step -1
        // becomes -3, which gives an X step of 10.
        if(index <=-5)
        {
            info.step=1;
            index=-5;
        }
        else if(index == -4)
        {
            info.step=5;
        }
        else if(index == -3)
        {
            info.step=10;
        }
        else if(index == -2)
        {
            info.step=25;
        }
        else if(index == -1)
        {
            info.step=50;
        }
        else if(index >=0)
        {
            info.step=100;
            index=0;
        }
        Invalidate();

        return index;
    }

    /// <summary>
    /// Colour by standard first, then polarization, with purple when neither is known. A new brush
    /// is made on every call; the caller disposes of it.
    /// </summary>
    private Brush UbBrush(DB_DEV_Config cfg)
    {
        Brush brush;
        // Standard wins over polarization. Purple is used only when neither of them maps to a
        // colour.
        if((brush=UbBrush(cfg._Standard))==null)
        {
            if((brush=UbBrush(cfg.Polarization))==null)
            {
                brush  = new SolidBrush(Color.Purple);
            }
        }
        return brush;
    }
    private Brush UbBrush(POLARIZATION polarization)
    {
        Brush brush = null;
        switch(polarization)
        {
            case POLARIZATION.VERTICAL:   brush = new SolidBrush(Color.FromArgb(224,247,172,  0));break;
            case POLARIZATION.HORIZONTAL: brush = new SolidBrush(Color.FromArgb(224, 60,218,236));break;
        }
        return brush;
    }
    private Brush UbBrush(STANDARD standard)
    {
        Brush brush=null;
        switch(standard)
        {
            case STANDARD.DVBT2:    brush = new SolidBrush(Color.FromArgb(224, 60,218,236));    break;
            case STANDARD.DVBC:     brush = new SolidBrush(Color.FromArgb(224,247,172,  0));    break;
            case STANDARD.ISDBT:    brush = new SolidBrush(Color.FromArgb(224, 85,226, 69));    break;
        }
        return brush;
    }
    private void editor_MouseUp(Object sender,MouseEventArgs e)
    {
        // Releasing the button drops the press point but keeps the hover point.
        m_down = null;
        Invalidate();
    }
    private void editor_MouseLeave(Object sender,EventArgs e)
    {
        m_pt    =null;
        m_down  = null;
        Invalidate(); 
    }
    POINTER Intersection(PointF[] trapezoid,float X,float Y)
    {
        POINTER result;

        // The checks assume a point order of bottom-left, top-left, top-right and bottom-right,
        // with Y growing downward. Points exactly on an edge count as inside, and an X equal to
        // the top-left corner counts as LEFT.
        if(Y < trapezoid[1].Y || Y > trapezoid[0].Y)
        {
            result = POINTER.OUTSIDE;
        }
        else if(X < trapezoid[0].X || X > trapezoid[3].X)
        {
            result = POINTER.OUTSIDE;
        }
        else if(X <= trapezoid[1].X)
        {
            result = POINTER.LEFT;
        }
        else if(X >= trapezoid[2].X)
        {
            result = POINTER.RIGHT;
        }
        else
        {
            result = POINTER.CENTER;
        }
        return result;
    }
    private void paint_ub(Graphics g,ref RectangleF area,Brush brush,DB_DEV_Config cfg,Color color)
    {
        PointF[] trapezoid;

        trapezoid=Trapezoid(cfg.Frequency,cfg.Bandwidth,cfg.Bandwidth+m_gap,true);

        // m_pen and m_format are shared, so their colour, width and alignment are set again before
        // each draw.
        m_pen.Color =  Color.Black;
        m_pen.Width =  1.0F;
        g.FillPolygon(brush,trapezoid);
        g.DrawLines(m_pen,trapezoid);

        m_pen.Color = Color.LightGray;
        m_pen.Width = 3.0F;

        // x is the middle of the top edge. The grey marker runs from 4 pixels above the top down
        // to the base.
        float x=(trapezoid[2].X+trapezoid[1].X)/2;
        g.DrawLine(m_pen,x,trapezoid[1].Y-4,x,trapezoid[0].Y);

        m_format.Alignment = StringAlignment.Center;
        // With Far line alignment each string ends at its Y, so the labels stack upward from 4
        // pixels above the top edge.
        m_format.LineAlignment = StringAlignment.Far; 

        // Dynamic mode stacks three lines: the bold channelizer, then EN50494 in the DVBC colour,
        // then EN50607 in the DVBT2 colour. Other modes show the channelizer and the transponder.
        if(m_mode==CDevChannel.MODE.DYNAMIC)
        {
            // UbBrush returns new brushes, so they are put in the using block to be disposed after
            // drawing.
            using(Brush label=new SolidBrush(color),dvbc=UbBrush(STANDARD.DVBC),dvbt2=UbBrush(STANDARD.DVBT2))
            {
                g.DrawString(cfg.Channelizer,m_bold,label,x,trapezoid[1].Y-4.0F-2*m_font.Height,m_format);
                g.DrawString(cfg.EN50494,m_font,dvbc,x,trapezoid[1].Y-4.0F-1*m_font.Height,m_format);
                g.DrawString(cfg.EN50607,m_font,dvbt2,x,trapezoid[1].Y-4.0F-0*m_font.Height,m_format);
            }
        }
        else
        {
            using(Brush label=new SolidBrush(color),text=new SolidBrush(Color.Black))
            {
                g.DrawString(cfg.Channelizer,m_bold,label,x,trapezoid[1].Y-4.0F-1*m_font.Height,m_format);
                g.DrawString(cfg.Transponder.ToString(),m_font,text,x,trapezoid[1].Y-4.0F-0*m_font.Height,m_format);
            }
        }
    }
}
