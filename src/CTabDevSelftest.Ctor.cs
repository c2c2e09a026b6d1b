using System;
using System.Windows.Forms;

public partial class CTabDevSelftest
{
  public CTabDevSelftest(CResource resource, Data data)
    : base(resource, data.plot, new ScaleInfo(), new ScaleInfo())
  {
    m_data         = data;
    m_burnIn       = new CBurnIn();
    m_spectrum     = new CSpectrum();
    m_burnInStatus = new CNvramBurnInStatus();
    m_ltlStatus    = new CNvramLtlStatus();
    m_capture      = new CSpectrumAcquisitionRun();
    // The array starts empty rather than null, so code that walks it needs no null check.
    m_ltl          = new CLongTermLog[0];

    // Burn-in and spectrum share one sample handler; both status frames share one answer handler.
    m_burnIn.HeaderChanged      += onBurnInHeaderChanged;
    m_burnIn.SamplesRetrieved   += onNewSamples;
    m_spectrum.SamplesRetrieved += onNewSamples;
    m_burnInStatus.Answer       += onAnswer;
    m_ltlStatus.Answer          += onAnswer;

    // Ranges come from the frames' own limits; the spectrum defaults are the capture's.
    init_display();
    // Burn-in duration and error count start at their minimum.
    Program.InitRange(m_data.burnInRun.duration, CNvramBurnInRun.DURATION_MIN, CNvramBurnInRun.DURATION_MIN, CNvramBurnInRun.DURATION_MAX);
    Program.InitRange(m_data.burnInRun.errors, CNvramBurnInRun.ERROR_MIN, CNvramBurnInRun.ERROR_MIN, CNvramBurnInRun.ERROR_MAX);
    Program.InitRange(m_data.spectrumRun.freq_start, CSpectrumAcquisitionRun.FREQ_MIN, m_capture.Start, CSpectrumAcquisitionRun.FREQ_MAX);
    Program.InitRange(m_data.spectrumRun.freq_stop, CSpectrumAcquisitionRun.FREQ_MIN, m_capture.Stop, CSpectrumAcquisitionRun.FREQ_MAX);
    Program.InitRange(m_data.spectrumRun.samples, CSpectrumAcquisitionRun.SAMPLES_MIN, m_capture.Samples, CSpectrumAcquisitionRun.SAMPLES_MAX);
    // The sample count steps by 16.
    m_data.spectrumRun.samples.Increment = 16;
    // Autoscale is set before the check boxes get their handler, so this raises no
    // onCheckedChanged.
    m_data.display.Xscale.autoscale.Checked = true;
    m_data.display.Yscale.autoscale.Checked = true;

    m_data.modeBurnIn.CheckedChanged   += onModeChanged;
    m_data.modeLTL.CheckedChanged      += onModeChanged;
    m_data.modeSpectrum.CheckedChanged += onModeChanged;

    Button[] buttons = { m_data.read, m_data.burnInRun.start, m_data.burnInRun.stop, m_data.burnInStatus.update, m_data.ltlStatus.update, m_data.spectrumRun.start };
    foreach (Button button in buttons) button.Click += onClick;

    CheckBox[] checks = { m_data.spectrumRun.wideband, m_data.display.Xscale.axis, m_data.display.Xscale.autoscale, m_data.display.Yscale.axis, m_data.display.Yscale.autoscale };
    foreach (CheckBox check in checks) check.CheckedChanged += onCheckedChanged;

    Data.Display.Scale x = m_data.display.Xscale, y = m_data.display.Yscale;
    foreach (NumericUpDown value in new NumericUpDown[] { x.origin, x.graduation, x.step, x.min, x.max }) value.ValueChanged += onXValueChanged;
    foreach (NumericUpDown value in new NumericUpDown[] { y.origin, y.graduation, y.step, y.min, y.max }) value.ValueChanged += onYValueChanged;
    m_data.spectrumRun.samples.ValueChanged += onSamplesValueChanged;

    m_data.plot.ContextMenuStrip = new CContextMenu(new CContextMenu.Item[] {
      new CContextMenu.Item(null, "Load from file", onContextMenuLoad),
      new CContextMenu.Item(resource.get(CResource.ICON.PASTE), "Copy to clipboard", onContextMenuCopy)
    });

    m_data.panel.AllowDrop  = true;
    m_data.panel.DragEnter += onDragEnter;
    m_data.panel.DragDrop  += onDragDrop;
    m_data.panel.DragLeave += onDragLeave;

    // Burn-in mode is the default when no other mode is checked. The explicit call still lays out
    // the page when no CheckedChanged fired, which happens when the box was already checked.
    if (!m_data.modeLTL.Checked && !m_data.modeSpectrum.Checked) m_data.modeBurnIn.Checked = true;
    onModeChanged(null, null);
  }
}
