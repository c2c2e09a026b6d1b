/*
 * Runs a device self-test tab with three modes: burn-in, long-term log and spectrum. It sends run,
 * status and read requests through the Request event and plots the returned data on the CPlot
 * surface. The mode radio buttons set m_request, which decides which panels are visible, which
 * paint routine runs, what Read asks for and what kind of file loadFile accepts. Data callbacks
 * may arrive on other threads; they marshal onto the panel's thread with Invoke and then call
 * Invalidate, so all drawing happens in paint. Each paint routine first writes the data range into
 * the Xscale and Yscale min/max controls. draw_grid then turns those controls into ScaleInfoX and
 * ScaleInfoY, and lines are drawn between consecutive points.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public partial class CTabDevSelftest : CPlot
{
  //
  // Declarations
  //

  private enum REQUEST { NONE, BURN_IN, LTL, SPECTRUM };

  public class Data
  {
    public Panel panel;

    public Panel plot;

    public RadioButton modeBurnIn;

    public RadioButton modeLTL;

    public RadioButton modeSpectrum;

    public class BurnInRun
    {
      public Panel panel;

      public CheckBox delay;

      public CheckBox halt;

      public RadioButton pattern_all;

      public RadioButton pattern_seq;

      public NumericUpDown duration;

      public NumericUpDown errors;

      public Button start;

      public Button stop;
    };

    public BurnInRun burnInRun = new BurnInRun();

    public class SpectrumRun
    {
      public Panel panel;

      public NumericUpDown freq_start;

      public NumericUpDown freq_stop;

      public NumericUpDown samples;

      public CheckBox wideband;

      public GroupBox band;

      public RadioButton sat_A;

      public RadioButton sat_B;

      public RadioButton sat_C;

      public RadioButton sat_D;

      public RadioButton vertical;

      public RadioButton horizontal;

      public RadioButton low;

      public RadioButton high;

      public Button start;
    };

    public SpectrumRun spectrumRun = new SpectrumRun();

    public class BurnInStatus
    {
      public Panel panel;

      public CheckBox set;

      public CheckBox completed;

      public CheckBox failed;

      public Label reboot;

      public Label samples;

      public Button update;
    };

    public BurnInStatus burnInStatus = new BurnInStatus();

    public class LTLStatus
    {
      public Panel panel;

      public Label hours;

      public Label reboot;

      public Label Tmin;

      public Label Tmax;

      public Button update;
    };

    public LTLStatus ltlStatus = new LTLStatus();

    public class Display
    {
      public Panel panel;

      /// <summary>
      /// origin, graduation and step are the manual axis settings that draw_grid reads when
      /// autoscale is off. min and max hold the data range that the paint routines write and
      /// autoscale reads.
      /// </summary>
      public class Scale
      {
        public CheckBox axis;

        public CheckBox autoscale;

        public NumericUpDown origin;

        public NumericUpDown graduation;

        public NumericUpDown step;

        public NumericUpDown min;

        public NumericUpDown max;

        //
        // Methods
        //

        public void set(ScaleInfo scale)
        {
          // Copies a computed scale back into the manual controls, so after autoscaling they show
          // what was used. origin takes the scale's min, and max is not written.
          Program.SetValue(origin, (decimal)scale.min);
          Program.SetValue(graduation, (decimal)scale.graduation);
          Program.SetValue(step, (decimal)scale.step);
        }
      };

      public Scale Xscale = new Scale();

      public Scale Yscale = new Scale();
    };

    public Display display = new Display();

    public Button read;
  };

  private Data m_data;

  /// <summary>
  /// While this is NONE, paint draws only the white background, Read sends nothing, and loadFile,
  /// the context-menu load and the clipboard copy do nothing useful.
  /// </summary>
  private REQUEST m_request = REQUEST.NONE;

  private CBurnIn m_burnIn;

  /// <summary>
  /// Kept sorted by CLtlComparer and trimmed at the first null by onLtlArrayChanged.
  /// paint_longTermLog dereferences every entry.
  /// </summary>
  private CLongTermLog[] m_ltl;

  private CSpectrum m_spectrum;

  /// <summary>
  /// Sent as the payload of status-update requests; onAnswer recognises replies by comparing the
  /// sender against this exact reference, and the same goes for m_ltlStatus.
  /// </summary>
  private CNvramBurnInStatus m_burnInStatus;

  private CNvramLtlStatus m_ltlStatus;

  /// <summary>
  /// A single capture object reused across runs. onClick fills its parameters and
  /// onSamplesValueChanged sets its sample count.
  /// </summary>
  private CSpectrumAcquisitionRun m_capture;

  //
  // Accessors
  //

  public event RequestEventHandler Request;

  //
  // Methods
  //

  private void raiseRequest(CRequest request)
  {
    // Copying the event to a local keeps a handler that unsubscribes on another thread from
    // turning the null check and the call into a race.
    RequestEventHandler handler = Request;
    if (handler != null) handler(this, request);
  }

  public void onTabVisibleChanged(bool visible)
  {
    m_data.panel.Visible = visible;
  }

  /// <summary>
  /// Zooming switches X autoscale off, so draw_grid takes the step from the control written below
  /// instead of recomputing it. A negative step halves the X step and a positive one doubles it;
  /// for example 10 goes to 5 or 20.
  /// </summary>
  protected override int zoom(int index, int step)
  {
    m_data.display.Xscale.autoscale.Checked = false;
    int graduation = decimal.ToInt32(m_data.display.Xscale.step.Value);
    // Halving 1 gives 0, and doubling past ScaleInfoX.max is refused. In both cases the index is
    // returned unchanged and no scale value is touched.
    if (step < 0) { graduation /= 2; if (graduation < 1) return index; }
    else if ((step > 0) && (graduation *= 2) > ScaleInfoX.max) return index;
    ScaleInfoX.step = graduation;
    Program.SetValue(m_data.display.Xscale.step, graduation);
    return index + step;
  }

  protected override void paint(Graphics g, RectangleF area)
  {
    g.Clear(Color.White);
    if (m_request == REQUEST.BURN_IN) paint_burnIn(g, area);
    else if (m_request == REQUEST.LTL) paint_longTermLog(g, area);
    else if (m_request == REQUEST.SPECTRUM) paint_spectrum(g, area);
  }

  /// <summary>
  /// Used when no burn-in or spectrum samples exist, so the scale controls get default values and
  /// limits. The Y min and max controls are bounded by -255 and 255.
  /// </summary>
  private void init_display()
  {
    int MAX = int.MaxValue;
    int MIN_V = -255;
    int MAX_V = 255;

    Program.InitRange(m_data.display.Xscale.origin, 0, 0, MAX);
    Program.InitRange(m_data.display.Xscale.graduation, 1, 1, MAX);
    Program.InitRange(m_data.display.Xscale.step, 1, 1, MAX);
    Program.InitRange(m_data.display.Xscale.min, 0, 0, MAX);
    Program.InitRange(m_data.display.Xscale.max, 0, 1, MAX);

    Program.InitRange(m_data.display.Yscale.origin, MIN_V, 0, MAX);
    Program.InitRange(m_data.display.Yscale.graduation, 1, 1, MAX);
    Program.InitRange(m_data.display.Yscale.step, 1, 1, MAX);
    Program.InitRange(m_data.display.Yscale.min, MIN_V, 0, MAX_V);
    Program.InitRange(m_data.display.Yscale.max, MIN_V, 1, MAX_V);
  }

  private void onAnswer(object sender, byte[] answer)
  {
    // Invoke re-enters this method on the panel's thread, where InvokeRequired is false and the
    // else branch updates the controls.
    if (m_data.panel.InvokeRequired)
    {
      CFilter.AnswerEventHandler d = new CFilter.AnswerEventHandler(onAnswer);
      m_data.panel.Invoke(d, new object[] { sender, answer });
    }
    else
    {
      if (sender == m_burnInStatus)
      {
	m_data.burnInStatus.set.Checked       = m_burnInStatus.Set;
	m_data.burnInStatus.completed.Checked = m_burnInStatus.Completed;
	m_data.burnInStatus.failed.Checked    = m_burnInStatus.Failed;
	m_data.burnInStatus.reboot.Text       = m_burnInStatus.Reboot.ToString();
	m_data.burnInStatus.samples.Text      = m_burnInStatus.Time.ToString();
      }
      else if (sender == m_ltlStatus)
      {
	m_data.ltlStatus.hours.Text = m_ltlStatus.Hours.ToString();
	m_data.ltlStatus.reboot.Text = m_ltlStatus.Reboot.ToString();
	m_data.ltlStatus.Tmin.Text = m_ltlStatus.MinTemperature.ToString();
	m_data.ltlStatus.Tmax.Text = m_ltlStatus.MaxTemperature.ToString();
      }
    }
  }

  private void paint_burnIn(Graphics g, RectangleF area)
  {
    // Either conversion may yield null. A null Samples resets the scale controls, and a null
    // Command skips every data line, leaving only the grid and the legend.
    CBurnIn.Samples samples = (CBurnIn.Samples)m_burnIn;
    CBurnIn.Command header  = (CBurnIn.Command)m_burnIn;
    if (samples == null) init_display();
    else
    {
      Program.SetValue(m_data.display.Yscale.min, samples.MinTemperature);
      Program.SetValue(m_data.display.Yscale.max, samples.MaxTemperature);

      Program.SetValue(m_data.display.Xscale.min, 0);
      Program.SetValue(m_data.display.Xscale.max, samples.Count);

      ScaleInfoX.min = 0;
      ScaleInfoX.max = samples.Count;
    }

    Color temperatureColor = Color.Cyan; 
    Color errorColor = Color.Red;
    Color errorAreaColor = Color.FromArgb(63, 255, 0, 0);

    // The last argument, 7, makes Y autoscale span at least 7 units even when the temperature
    // hardly varies.
    draw_grid(40, 100, 30, 10, +7);

    if (header != null)
    {
      float x1;
      float y1, y0 = 0;
      float r1, r0 = 0;
      float xbg = 0;

      // A sequence run gets extra markers at the quarter points: with Duration 100 they fall at
      // 25, 50 and 75, besides the end marker at 100.
      if (header.Pattern == CNvramBurnInRun.PATTERN.SEQUENCE)
      {
	draw_vertical(g, area, header.Duration / 4);
	draw_vertical(g, area, header.Duration * 2 / 4);
	draw_vertical(g, area, header.Duration * 3 / 4);
      }
      draw_vertical(g, area, header.Duration);

      if (samples != null)
      {
	int count = 0, i;
	// Starting at ScaleInfoX.min, which draw_grid has set to the axis origin, skips samples left
	// of the visible range. Sample i is drawn at x = i + 1.
	for (i = ScaleInfoX.min; i < samples.Count; i ++)
	{
	  x1 = get_PixelX(i + 1) + TranslateX;
	  int error = samples[i];
	  // The per-sample error count is plotted as a height above the bottom of the Y axis, not on
	  // the temperature scale.
	  y1 = get_PixelY((float)ScaleInfoY.min + (float)error);
	  r1 = get_PixelY(samples.get_Temperature(i));
	  // xbg is 0 before the first point. When the area starts right of 0, the first point only
	  // becomes the start of the next segment, and any segment starting left of the area is also
	  // skipped.
	  if (xbg >= area.Left)
	  {
	    // count holds the errors summed before this sample. With Error 2 and per-sample errors
	    // 1,1,1,0, count reaches 3 at the fourth sample, and that column and every later one are
	    // shaded.
	    if (count > header.Error)
	      using (Brush brush = new SolidBrush(errorAreaColor))
		g.FillRectangle(brush, xbg, area.Top, x1 - xbg , area.Height);
	    count += error;
	    m_pen.Color = errorColor;
	    g.DrawLine(m_pen, xbg, y0, x1, y1);
	    m_pen.Color = temperatureColor;
	    g.DrawLine(m_pen, xbg, r0, x1, r1);
	  }
	  xbg = x1;
	  r0 = r1;
	  y0 = y1;
	}
      }
    }

    Legend[] legend = new Legend[3];
    legend[0] = new Legend(Legend.Shape.Line, temperatureColor, "Temperature(°C)");
    legend[1] = new Legend(Legend.Shape.Line, errorColor, "Reboot");
    legend[2] = new Legend(Legend.Shape.Rectangle, errorAreaColor, "Failure");
    paint_legend(legend);
  }

  /// <summary>
  /// Plots every loaded log on one axis. Each log covers Hours to Hours + Count, and the
  /// temperature range is merged across all logs.
  /// </summary>
  private void paint_longTermLog(Graphics g, RectangleF area)
  {
    CLongTermLog.Header header = null;
    CLongTermLog.Samples samples;

    header  = null;
    samples = null;
    Legend[] legend = null;

    // These start values are replaced by any log's own extremes; with no logs they pass to the Y
    // controls unchanged, and the X range stays 0 to 0.
    int minT =  200;
    int maxT = -54;

    int min = 0, max = 0;
    int i;
    for (i = 0; i < m_ltl.Length; i ++)
    {
      header  = (CLongTermLog.Header)m_ltl[i];
      samples = (CLongTermLog.Samples)m_ltl[i];
      // The X range takes min from the first entry and max from the last, relying on the order
      // onLtlArrayChanged sorted them into.
      if (i == 0) min = header.Hours;
      max = header.Hours + samples.Count;
      if (samples.MinTemperature < minT)  minT = samples.MinTemperature;
      if (samples.MaxTemperature > maxT) maxT = samples.MaxTemperature;
    }

    Program.SetValue(m_data.display.Yscale.min, minT);
    Program.SetValue(m_data.display.Yscale.max, maxT);

    Program.SetValue(m_data.display.Xscale.min, min);
    Program.SetValue(m_data.display.Xscale.max, max);

    ScaleInfoX.min = min;
    ScaleInfoX.max = max;

    Color temperatureColor = Color.Cyan; 
    Color rebootColor      = Color.Red;
    Color channelizerColor = Color.Violet;

    // 32 is the smallest Y span autoscale will use for this view.
    draw_grid(50, 400, 30, 10, 32);

    for (i = 0; i < m_ltl.Length; i ++)
    {
      header  = (CLongTermLog.Header)m_ltl[i];
      samples = (CLongTermLog.Samples)m_ltl[i];
      float x1;
      // These are reset for each log, so when the area starts right of 0 the last point of one log
      // is not joined to the first point of the next.
      float y1, y0 = 0;
      float r1, r0 = 0;
      float c1, c0 = 0;
      float xbg = 0;
      draw_vertical(g, area, header.Hours);      
      draw_vertical(g, area, header.Hours + samples.Count);
      for (int j = 0; j < samples.Count; j ++)
      {
	// Sample j of a log is drawn at x = Hours + j + 1.
	x1 = get_PixelX(header.Hours + j + 1) + TranslateX;
	y1 = get_PixelY(samples.get_Temperature(j));
	// Channelizer and reboot counts are drawn as heights above the Y axis bottom, like the burn-in
	// errors.
	c1 = get_PixelY((float)ScaleInfoY.min + (float)samples.get_Channelizers(j));
	r1 = get_PixelY((float)ScaleInfoY.min + (float)samples[j]);
	if (xbg >= area.Left)
	{
	  m_pen.Color = temperatureColor;
	  g.DrawLine(m_pen, xbg, y0, x1, y1);
	  m_pen.Color = channelizerColor;
	  g.DrawLine(m_pen, xbg, c0, x1, c1);
	  m_pen.Color = rebootColor;
	  g.DrawLine(m_pen, xbg, r0, x1, r1);
	}
	xbg = x1;
	y0 = y1;
	r0 = r1;
	c0 = c1;
      }
    }

    legend = new Legend[3];
    legend[0] = new Legend(Legend.Shape.Line, temperatureColor, "Temperature(°C)");
    legend[1] = new Legend(Legend.Shape.Line, rebootColor,      "Reboot");
    legend[2] = new Legend(Legend.Shape.Line, channelizerColor, "Channelizers");
    paint_legend(legend);
  }

  private void paint_spectrum(Graphics g, RectangleF area)
  {
    CSpectrum.Samples samples = (CSpectrum.Samples)m_spectrum;
    if (samples == null) init_display();
    else
    {
      Program.SetValue(m_data.display.Yscale.min, samples.Min);
      Program.SetValue(m_data.display.Yscale.max, samples.Max);

      Program.SetValue(m_data.display.Xscale.min, samples.Start);
      Program.SetValue(m_data.display.Xscale.max, samples.Stop);

      ScaleInfoX.min = samples.Start;
      ScaleInfoX.max = samples.Stop;
    }

    draw_grid(50, 100, 30, 20, 0);

    if (samples != null && samples.Count != 0)
    {
      int start = samples.Start;
      int stop  = samples.Stop;
      int size  = m_spectrum.Size;

      float x1;
      float y1, y0 = 0;
      float xbg = 0;

      draw_vertical(g, area, start);
      draw_vertical(g, area, stop);

      m_pen.Color = Color.Cyan;

      for (int i = 0; i < samples.Count; i ++)
      {
	// Spreads the sample indices linearly over start to stop using integer arithmetic, dividing by
	// the spectrum's Size rather than the sample count. With start 950, stop 2150 and Size 5,
	// sample 2 maps to 950 + 1200*2/4 + 1 = 1551.
	x1 = get_PixelX(start + (stop - start) * i / (size - 1) + 1) + TranslateX;
	y1 = get_PixelY(samples[i]);
	if (xbg >= area.Left)
	  g.DrawLine(m_pen, xbg, y0, x1, y1);
	xbg = x1;
	y0 = y1;
      }
    }

    Legend[] legend = new Legend[1];
    Color dBmcolor = Color.Cyan;
    legend[0] = new Legend(Legend.Shape.Line, dBmcolor, "dBm");
    paint_legend(legend);
  }

  private void onModeChanged(object sender, EventArgs e)
  {
    // This handler is shared by the three mode buttons. If none is checked, m_request keeps its
    // previous value. LTL has no run panel and spectrum has no status panel.
    if (m_data.modeBurnIn  .Checked) m_request = REQUEST.BURN_IN;
    else if (m_data.modeLTL.Checked) m_request = REQUEST.LTL;
    else if (m_data.modeSpectrum.Checked) m_request = REQUEST.SPECTRUM;

    m_data.burnInRun.panel.Visible   = m_request == REQUEST.BURN_IN;
    m_data.spectrumRun.panel.Visible = m_request == REQUEST.SPECTRUM;

    m_data.burnInStatus.panel.Visible = m_request == REQUEST.BURN_IN;
    m_data.ltlStatus.panel.Visible    = m_request == REQUEST.LTL;

    Invalidate();
  }

  private void onCheckedChanged(object sender, EventArgs e)
  {
    // Wideband disables the band group box with its position, polarization and band choices. Any
    // other checkbox wired here only triggers a repaint.
    if (sender == m_data.spectrumRun.wideband)
    {
      m_data.spectrumRun.band.Enabled = ! m_data.spectrumRun.wideband.Checked;
    }
    else Invalidate();
  }

  private void onClick(object sender, EventArgs e)
  {
    CNvramBurnInRun burnInRun = null;
    CRequest request, read = null;
    request = null;

    // Start and Stop build the same command; only Run differs. If neither pattern button is
    // checked, Pattern keeps the value a new CNvramBurnInRun has.
    if (sender == m_data.burnInRun.start ||
	sender == m_data.burnInRun.stop)
    {
      burnInRun = new CNvramBurnInRun();

      burnInRun.Run    = sender == m_data.burnInRun.start;
      burnInRun.Delay  = m_data.burnInRun.delay.Checked;
      burnInRun.Halt   = m_data.burnInRun.halt.Checked;
      if (m_data.burnInRun.pattern_all.Checked) burnInRun.Pattern = CNvramBurnInRun.PATTERN.COUNTINUOUSLY;
      else if (m_data.burnInRun.pattern_seq.Checked) burnInRun.Pattern = CNvramBurnInRun.PATTERN.SEQUENCE;

      // decimal.ToInt32 truncates any fraction toward zero.
      burnInRun.Error = decimal.ToInt32(m_data.burnInRun.errors.Value);

      burnInRun.Duration = decimal.ToInt32(m_data.burnInRun.duration.Value);

      raiseRequest(new CRequest(burnInRun));
    }
    else if (sender == m_data.burnInStatus.update)
      raiseRequest(new CRequest(m_burnInStatus));
    else if (sender == m_data.ltlStatus.update)
      raiseRequest(new CRequest(m_ltlStatus));
    else if (sender == m_data.spectrumRun.start)
    {
      // Params
      if (m_data.spectrumRun.sat_A.Checked) m_capture.Position = POSITION.A;
      else if (m_data.spectrumRun.sat_B.Checked) m_capture.Position = POSITION.B;
      else if (m_data.spectrumRun.sat_C.Checked) m_capture.Position = POSITION.C;
      else if (m_data.spectrumRun.sat_D.Checked) m_capture.Position = POSITION.D;

      m_capture.Wideband = m_data.spectrumRun.wideband.Checked;

      m_capture.Polarization =
	m_data.spectrumRun.horizontal.Checked ? POLARIZATION.HORIZONTAL : POLARIZATION.VERTICAL;

      m_capture.Band = m_data.spectrumRun.high.Checked ? BAND.HIGH : BAND.LOW;

      m_capture.Start = decimal.ToInt32(m_data.spectrumRun.freq_start.Value);

      m_capture.Stop = decimal.ToInt32(m_data.spectrumRun.freq_stop.Value);

      raiseRequest(new CRequest(m_capture));

      m_spectrum.Capture = m_capture;
    }
    else if (sender == m_data.read)
    {
      // Each mode reads differently. Burn-in sends the m_burnIn object itself, LTL registers
      // onLtlArrayChanged to receive a fresh array, and spectrum clears and attaches m_spectrum.
      if (m_request == REQUEST.BURN_IN)
	raiseRequest(new CRequest(m_burnIn));
      else if (m_request == REQUEST.LTL)
      {
	read = new CRequest(CRequest.TYPE.SELFTEST_LTL);
	// The array delivered through this event replaces m_ltl entirely, and any log loaded earlier
	// from a file is dropped.
	read.LongTermLog += onLtlArrayChanged;
	raiseRequest(read);
      }
      else if (m_request == REQUEST.SPECTRUM)
      {
	m_spectrum.clear(OS.UNKNOWN);
	request = new CRequest(CRequest.TYPE.SELFTEST_SPECTRUM);
	request.Spectrum = m_spectrum;
	raiseRequest(request);
      }
    }
  }

  private void onDragEnter(object sender, DragEventArgs e)
  {
    // When no file is found, Effect keeps its default value, and the drop is refused.
    if (Program.GetDroppedFile(e) != null) e.Effect = DragDropEffects.Copy;
  }

  private void onDragDrop(object sender, DragEventArgs e) { loadFile(Program.GetDroppedFile(e)); }

  private void onDragLeave(object sender, EventArgs e)
  {
  }

  private void onContextMenuLoad(object sender, EventArgs e)
  {
    string title = null;

    // In NONE mode title stays null and no dialog opens.
    switch (m_request)
    {
    case REQUEST.BURN_IN: title = "Select Burn In File";  break;
    case REQUEST.LTL:     title = "Select LTL File";      break;
    case REQUEST.SPECTRUM:title = "Select Spectrum File"; break;
    }

    if (title != null)
    {
      CFileDialog ofd = new CFileDialog();
      loadFile(ofd.open(title, CFileDialog.EXT.BIN));
    }
  }

  private void onContextMenuCopy(object sender, EventArgs e)
  {
    string data = "No samples";

    // Only the spectrum view exports text, and every other mode, including NONE, gets a fixed
    // message.
    switch (m_request)
    {
    case REQUEST.BURN_IN:   data = "Not supported";  break;
    case REQUEST.LTL:       data = "Not supported";  break;
    case REQUEST.SPECTRUM:  data = m_spectrum.ClipboardData; break;
    default:                data = "Not supported";  break;
    }

    // Passing true asks Windows to keep the text on the clipboard after the application exits.
    Clipboard.SetDataObject(data, true);
  }

  private void onXValueChanged(object sender, EventArgs e)
  {
    // With autoscale on, the scale is derived from the data, so edits to these controls need no
    // repaint.
    if (! m_data.display.Xscale.autoscale.Checked) Invalidate();
  }

  private void onYValueChanged(object sender, EventArgs e)
  {
    if (! m_data.display.Yscale.autoscale.Checked) Invalidate();
  }

  private void onSamplesValueChanged(object sender, EventArgs e)
  {
    // The control is then set from m_capture.Samples, so it shows the value the capture object
    // holds after the assignment.
    m_capture.Samples = decimal.ToInt32(m_data.spectrumRun.samples.Value);

    Program.SetValue(m_data.spectrumRun.samples, m_capture.Samples);
  }

  /// <summary>
  /// Brings a burn-in header into the run controls and the status display, for example after
  /// loadFile calls setHeader, and then repaints.
  /// </summary>
  private void onBurnInHeaderChanged(CBurnIn burnIn)
  {
    CBurnIn.Command command = null;
    CBurnIn.Status status = null;

    if (m_data.panel.InvokeRequired)
    {
      CBurnIn.HeaderChangedEventHandler d = new CBurnIn.HeaderChangedEventHandler(onBurnInHeaderChanged);
      m_data.panel.Invoke(d, new object[] { burnIn });
    }
    else
    {
      command = (CBurnIn.Command)burnIn;
      if (command != null)
      {
	m_data.burnInRun.delay.Checked     = command.Delay;
	m_data.burnInRun.halt.Checked      = command.Halt;
	// The all pattern is matched against 0, while the sequence pattern is matched by name.
	m_data.burnInRun.pattern_all.Checked = command.Pattern == 0;
	m_data.burnInRun.pattern_seq.Checked = command.Pattern == CNvramBurnInRun.PATTERN.SEQUENCE;

	Program.SetValue(m_data.burnInRun.errors, command.Error);
	Program.SetValue(m_data.burnInRun.duration, command.Duration);
      }

      status = (CBurnIn.Status)burnIn;
      if (status != null)
      {
	m_data.burnInStatus.set.Checked       = status.Set;
	m_data.burnInStatus.completed.Checked = status.Completed;
	m_data.burnInStatus.failed.Checked    = status.Failed;
	m_data.burnInStatus.reboot.Text       = status.Reboot.ToString();
	m_data.burnInStatus.samples.Text      = status.Time.ToString();
      }

      Invalidate();
    }
  }

  /// <summary>
  /// Both onNewSamples overloads only repaint. The delegate type passed to Invoke decides which
  /// overload runs on the panel's thread.
  /// </summary>
  private void onNewSamples(CSpectrum spectrum)
  {
    if (m_data.panel.InvokeRequired)
    {
      CSpectrum.SamplesRetrievedEventHandler d = new CSpectrum.SamplesRetrievedEventHandler(onNewSamples);
      m_data.panel.Invoke(d, new object[] { spectrum });
    }
    else
    {
      Invalidate();
    }
  }

  private void onNewSamples(CBurnIn burnIn)
  {
    if (m_data.panel.InvokeRequired)
    {
      CBurnIn.SamplesRetrievedEventHandler d = new CBurnIn.SamplesRetrievedEventHandler(onNewSamples);
      m_data.panel.Invoke(d, new object[] { burnIn });
    }
    else
    {
      Invalidate();
    }
  }

  private void onLtlArrayChanged(CLongTermLog[] ltl)
  {
    m_ltl = ltl;
    // After sorting, the array is cut at its first null, and every entry from that index on is
    // dropped.
    Array.Sort(m_ltl, new CLtlComparer());
    for (int i = 0; i < m_ltl.Length; i ++) if (m_ltl[i] == null) { Array.Resize(ref m_ltl, i); break; }
    Invalidate();
  }

  /// <summary>
  /// Works out both axes before drawing the grid. In autoscale mode the manual controls are
  /// disabled and the scale is computed from the min and max controls. Otherwise it is read from
  /// origin, graduation and step.
  /// </summary>
  private void draw_grid(int graduationX, int stepX, int graduationY, int stepY, int deltaY)
  {
    // X scale
    bool autoscale = m_data.display.Xscale.autoscale.Checked;
    m_data.display.Xscale.origin     .Enabled = ! autoscale;
    m_data.display.Xscale.graduation .Enabled = ! autoscale;
    m_data.display.Xscale.step       .Enabled = ! autoscale;
    if (autoscale)
    {
      int min = decimal.ToInt32(m_data.display.Xscale.min.Value);
      int max = decimal.ToInt32(m_data.display.Xscale.max.Value);
      autoscaleX(graduationX, stepX, min, max);
      // Writes the computed X scale back so the disabled controls display it.
      m_data.display.Xscale.set(ScaleInfoX);
    }
    else
    {
      ScaleInfoX.min         = decimal.ToInt32(m_data.display.Xscale.origin     .Value);
      ScaleInfoX.graduation  = decimal.ToInt32(m_data.display.Xscale.graduation .Value);
      ScaleInfoX.step        = decimal.ToInt32(m_data.display.Xscale.step       .Value);
    }

    // Y scale
    autoscale = m_data.display.Yscale.autoscale.Checked;
    m_data.display.Yscale.origin     .Enabled = ! autoscale;
    m_data.display.Yscale.graduation .Enabled = ! autoscale;
    m_data.display.Yscale.step       .Enabled = ! autoscale;
    if (autoscale)
    {
      int min = decimal.ToInt32(m_data.display.Yscale.min.Value);
      int max = decimal.ToInt32(m_data.display.Yscale.max.Value);
      // Widens a narrow range. With min 20, max 22 and deltaY 7, max becomes 27, while deltaY 0
      // only raises a max that lies below min.
      if (max < min + deltaY) max = min + deltaY;
      autoscaleY(graduationY, stepY, min, max);
      m_data.display.Yscale.set(ScaleInfoY);
    }
    else
    {
      ScaleInfoY.min         = decimal.ToInt32(m_data.display.Yscale.origin     .Value);
      ScaleInfoY.graduation  = decimal.ToInt32(m_data.display.Yscale.graduation .Value);
      ScaleInfoY.step        = decimal.ToInt32(m_data.display.Yscale.step       .Value);
    }

    paint_grid(m_data.display.Xscale.axis.Checked, m_data.display.Yscale.axis.Checked);
  }

  private void draw_vertical(Graphics g, RectangleF area, int x)
  {
    // m_pen is shared. This width of 3 remains on later lines in the same paint, because callers
    // change only the colour.
    m_pen.Width = 3;
    m_pen.Color = Color.GreenYellow;

    float X = get_PixelX(x) + TranslateX;
    // Markers whose pixel lies left of the plot area are not drawn.
    if (X >= area.Left) g.DrawLine(m_pen, X, area.Top, X, area.Bottom);
  }

  private void loadFile(string file)
  {
    // A cancelled dialog or a failed drop gives null and loads nothing.
    if (file == null) return;

    if (m_request == REQUEST.BURN_IN)
    {
      CBinaryFile input = new CBinaryFile(file);
      // setHeader gets the header bytes and the remaining byte count. The sample bytes are read
      // only if the header is accepted.
      if (m_burnIn.setHeader(input.read(CBurnIn.HEADER_SIZE), input.Length - CBurnIn.HEADER_SIZE))
	m_burnIn.add(input.read());
      input.close();
    }
    else if (m_request == REQUEST.LTL)
    {
      CLongTermLog ltl = new CLongTermLog();
      CBinaryFile input = new CBinaryFile(file);
      // Same layout as the burn-in file: an 8-byte header followed by samples, which are added
      // only if the header is accepted. A log whose header is rejected is not shown.
      bool accepted = ltl.setHeader(input.read(CLongTermLog.HEADER_SIZE), input.Length - CLongTermLog.HEADER_SIZE);
      if (accepted)
	ltl.add(input.read());
      input.close();
      if (! accepted) return;

      // A log whose Hours matches one already loaded replaces it in place, and every matching
      // entry is replaced. Otherwise the log is appended.
      bool full = false;
      for (int i = 0; i < m_ltl.Length; i ++)
	if (m_ltl[i] != null && ltl.Hours == m_ltl[i].Hours)
	{
	  m_ltl[i] = ltl; full = true;
	}

      if (! full)
      {
	Array.Resize(ref m_ltl, m_ltl.Length+1);
	m_ltl[m_ltl.Length - 1] = ltl;
      }

      // Re-sorts the array and repaints, so the new log's position follows the comparer and not
      // the load order.
      onLtlArrayChanged(m_ltl);
    }
  }
};
