using System;
using System.Drawing;
using System.Windows.Forms;

public partial class CUbEditor
{
    /// <summary>
    /// The bands in order, the selected channelizer last and labelled in red; the pointer's
    /// frequency goes in the top left corner.
    /// </summary>
    override protected void paint(Graphics g,RectangleF area)
    {
        g.Clear(Color.White);
        paint_grid(true,false);
        for(int i=0;i<m_config.Length;i++)
        {
            if(i!=Channelizer)
                using(Brush brush=UbBrush(m_config[i]))
                    paint_ub(g,ref area,brush,m_config[i],Color.Black);
        }
        if(Channelizer>=0 && Channelizer<m_config.Length)
            using(Brush brush=UbBrush(m_config[Channelizer]))
                paint_ub(g,ref area,brush,m_config[Channelizer],Color.Red);
        if(m_pt!=null)
            paint_coordinates(this[((PointF)m_pt).X]+" MHz");
    }

    /// <summary>
    /// Index of the band under the point, the one drawn on top first, or -1; pointer tells the part.
    /// </summary>
    private Int32 hit(float x,float y,out POINTER pointer)
    {
        pointer=POINTER.OUTSIDE;
        int order=(Channelizer>=0 && Channelizer<m_config.Length)?Channelizer:-1;
        if(order>=0 && (pointer=Intersection(Trapezoid(m_config[order].Frequency,m_config[order].Bandwidth,m_config[order].Bandwidth+m_gap,true),x,y))!=POINTER.OUTSIDE)
            return order;
        for(int i=m_config.Length-1;i>=0;i--)
        {
            if((pointer=Intersection(Trapezoid(m_config[i].Frequency,m_config[i].Bandwidth,m_config[i].Bandwidth+m_gap,true),x,y))!=POINTER.OUTSIDE)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Dragging the top moves the band, dragging a slope widens or narrows it around its centre.
    /// </summary>
    private void editor_MouseMove(Object sender,MouseEventArgs e)
    {
        m_pt=new PointF(e.X,e.Y);
        if(m_down!=null && m_selected!=null)
        {
            int delta=this[e.X]-this[((PointF)m_down).X];
            if(m_pointer==POINTER.CENTER)
                m_selected.Frequency=m_freq+delta;
            else if(m_pointer==POINTER.LEFT)
                m_selected.Bandwidth=m_bw-2*delta;
            else if(m_pointer==POINTER.RIGHT)
                m_selected.Bandwidth=m_bw+2*delta;
            UserBandModifiedEventHandler handler=UserBandModified;
            if(handler!=null) handler(m_selected);
        }
        else
        {
            POINTER pointer;
            hit(e.X,e.Y,out pointer);
            Cursor=(pointer==POINTER.CENTER)?Cursors.SizeAll:(pointer==POINTER.OUTSIDE)?Cursors.Default:Cursors.SizeWE;
        }
        Invalidate();
    }

    private void editor_MouseDown(Object sender,MouseEventArgs e)
    {
        int index=hit(e.X,e.Y,out m_pointer);
        if(index<0)
        {
            m_selected=null;
            return;
        }
        m_selected=m_config[index];
        m_down=new PointF(e.X,e.Y);
        m_freq=m_selected.Frequency;
        m_bw=m_selected.Bandwidth;
        Channelizer=index;
        UserBandSelectedEventHandler handler=UserBandSelected;
        if(handler!=null) handler(m_selected);
        Invalidate();
    }
}
