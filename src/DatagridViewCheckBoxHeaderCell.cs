/*
 * Column header cell that paints a check box glyph centred over the normal header content and
 * toggles it on click. A click flips Checked first, then runs the base click handling, then raises
 * CheckedChanged with the new state. Setting Checked directly only stores the value and raises no
 * event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class DatagridViewCheckBoxHeaderCell: DataGridViewColumnHeaderCell
{
public delegate void CheckedChangedEventHandler(Boolean @checked);

public event CheckedChangedEventHandler CheckedChanged;

/// <summary>
/// The delegate is copied to a local so that a handler removed between the null test and the call
/// cannot cause a null invocation.
/// </summary>
protected void raise_CheckedChanged(bool value)
{
CheckedChangedEventHandler ev = CheckedChanged;
if ((ev != null))
ev(value);
}


private bool _Checked;
public Boolean Checked
{
get { return _Checked; }
set { _Checked = value; }
}

public DatagridViewCheckBoxHeaderCell()
{
try
{
Value = "";
}
catch
{
Dispose(true);
throw;
}
}

protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, Int32 rowIndex, DataGridViewElementStates dataGridViewElementState, Object value, Object formattedValue, String errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
{
base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

System.Windows.Forms.VisualStyles.CheckBoxState state;
if (Checked)
state = System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal;
else
state = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;

Size size = CheckBoxRenderer.GetGlyphSize(graphics, state);

Int32 Xmargin, Ymargin;
// The spare space is halved to centre the glyph and set to 0 when the cell is smaller than the
// glyph. For example, a 100x24 cell with a 13x13 glyph gives margins of 43 and 5.
Int32 spareWidth = (cellBounds.Width - size.Width);
Int32 spareHeight = (cellBounds.Height - size.Height);

if (spareHeight < 0)
Ymargin = 0;
else
Ymargin = (spareHeight / 2);

if (spareWidth < 0)
Xmargin = 0;
else
Xmargin = (spareWidth / 2);

Point p = new Point(cellBounds.X + Xmargin, cellBounds.Y + Ymargin);

CheckBoxRenderer.DrawCheckBox(graphics, p, state);
}

protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
{
Checked = !Checked;
base.OnMouseClick(e);
raise_CheckedChanged(Checked);
}
}
