using System.Windows.Forms;

/// <summary>A panel that paints through a back buffer, so the plot redraws without flicker.</summary>
public class CDoubleBufferedPanel : Panel
{
    public CDoubleBufferedPanel()
    {
        DoubleBuffered = true;
    }
}
