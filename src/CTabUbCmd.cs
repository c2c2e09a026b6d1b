/*
 * Drives a grid tab for reading and setting a device's user bands under EN50494 or EN50607. One
 * configuration object per user band is built once per standard in the init arrays. After a device
 * load, the working arrays m_cfg_I and m_cfg_II may hold a subset of those same objects, and
 * Current, the grid's data source, is the working array of the chosen standard. Grid edits return
 * through change events, are converted via m_range and copied to selected rows. Apply/Off clicks,
 * Read and finished loads send CFilter chains to Request subscribers, and the status frames ending
 * each chain answer through onAnswer, which sets icon columns from bit masks.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;

/* ========================================================================= */
/* === CTabUbCmd =========================================================== */
/* ========================================================================= */

/* a class to implement a tab widget;
 * handles read from and write to devices using user bands;
 */

public class CTabUbCmd
{
    /* === data members ==================================================== */
    
    public event RequestEventHandler Request;
    
    /// <summary>
    /// Backing field of Current; it stays null until OnStandardChanged runs at the end of the
    /// constructor.
    /// </summary>
    private DB_UB_Config[] m_current;
    
    /// <summary>
    /// Holds the panel, grid, buttons and columns the tab works on; the constructor only configures
    /// them and subscribes to their events.
    /// </summary>
    public class Data { 
        public Panel            panel;
        public DataGridView     grid;
        public CheckedListBox   standard;
        public CheckedListBox   oscillator;
        public Button           read;
        public Button           load;
        public Button           reset;
        
        public DataGridViewCheckBoxColumn   selected;
        public DataGridViewTextBoxColumn    ub;
        public DataGridViewImageColumn      available;
        public DataGridViewImageColumn      used;
        public DataGridViewImageColumn      locked;
        public DataGridViewTextBoxColumn    frequency;
        public DataGridViewTextBoxColumn    transponder;
        public DataGridViewComboBoxColumn   polarization;
        public DataGridViewComboBoxColumn   position;
        public DataGridViewComboBoxColumn   pin;
        public DataGridViewButtonColumn     switchOn;
        public DataGridViewButtonColumn     switchOff;
    }
    
    private Data m_data;

    private Image m_blank;
    private Image m_tick;
    private Image m_cross;
    private Image m_lock;
    private Image m_unlock;
    
    private STANDARD m_standard;

    /// <summary>
    /// Full sets with one entry per user band index, built once with their change events wired;
    /// every other configuration array here refers to these same objects.
    /// </summary>
    private DB_UB_Config[] m_cfg_init_I;
    private DB_UB_Config[] m_cfg_init_II;
    
    /// <summary>
    /// Working sets shown per standard: either the init arrays themselves or, after a device load,
    /// the entries the device reported, in report order.
    /// </summary>
    private DB_UB_Config[] m_cfg_I;
    private DB_UB_Config[] m_cfg_II;

    /// <summary>
    /// The selected LO together with the Ku band defines m_range, which converts edited values and
    /// supplies the tooltip ranges.
    /// </summary>
    private CFHRadioListBox<LO> m_oscillator;
    private CRange m_range;

    /// <summary>
    /// Fixed chain available → used → protected, appended to every request that queries band
    /// status.
    /// </summary>
    private CFrameUbAvail   m_frame_ub_available;
    private CFrameUbInUse   m_frame_ub_used;
    private CFrameUbPin     m_frame_ub_protected;
    
    /* === implementation ================================================== */
    
    public CTabUbCmd(CResource resource, Data data)
    {
        int i;
        
        DataRow dr = null;
        DataTable dt = null;
        
        m_data = data;
        m_blank = resource.get(CResource.ICON.BLANK);
        m_tick  = resource.get(CResource.ICON.TICK);
        m_cross = resource.get(CResource.ICON.CROSS);
        m_lock  = resource.get(CResource.ICON.LOCK);
        m_unlock  = resource.get(CResource.ICON.UNLOCK);
        
        m_standard = STANDARD.EN50607;
        
        // === standard
        
        STANDARD[] sarr = new STANDARD[] { STANDARD.EN50494, STANDARD.EN50607 };
        
        // Initial index 1 selects EN50607, matching m_standard and the OnStandardChanged call that
        // ends the constructor.
        var stl = new CFHRadioListBox<STANDARD>(m_data.standard, sarr, 1);
        
        stl.SelectedIndexChanged += new CFHCheckedListBox<STANDARD>.SelectedIndexChangedEventHandler(OnStandardChanged);
        
        // === oscillator
        
        LO[] oarr = new LO[] { LO.LO_9750_10600(), LO.LO_10400(), LO.LO_10750() };
        
        m_oscillator = new CFHRadioListBox<LO>(m_data.oscillator, oarr, 0);
        m_oscillator.SelectedIndexChanged += new CFHCheckedListBox<LO>.SelectedIndexChangedEventHandler(OnOscillatorChanged);
        
        // m_range must exist before the init loops below, because reset reads its first frequency
        // and transponder.
        m_range = new CRange(CBand.Ku(), m_oscillator[m_oscillator.SelectedIndex]);
        
        // === buttons
        
        m_data.read.Text = "Read UBs from Device";
        m_data.read.Click += onClick;
        
        m_data.load.Text = "Load from Device";
        m_data.load.Click += onClick;
        
        m_data.reset.Text = "Reset";
        m_data.reset.Click += onClick;
        
        // === header
        
        var header = new DatagridViewCheckBoxHeaderCell();
        header.CheckedChanged += new DatagridViewCheckBoxHeaderCell.CheckedChangedEventHandler(OnCheckedHeaderChanged);
        m_data.selected.HeaderCell = header;
        
        // === position
        
        m_data.position.ValueType = typeof(POSITION);
        m_data.position.DataSource = Enum.GetValues(typeof(POSITION));
        
        // === polarization
        
        m_data.polarization.ValueType = typeof(POLARIZATION);
        m_data.polarization.DataSource = Enum.GetValues(typeof(POLARIZATION));
        
        // === pin
        
        dt = new DataTable("dtPin");

        dt.Columns.Add("ID",   typeof(Int32));
        dt.Columns.Add("Name", typeof(string));
        
        // ID 256 lies outside the 0..255 the loop below adds, and reset stores 256, so new entries
        // show the "None" row.
        dr = dt.NewRow();
        dr["ID"]   = 256;
        dr["Name"] = "None";
        dt.Rows.Add(dr);
        
        for (i = 0; i <= 255; i++) {
            dr = dt.NewRow();
            dr["ID"]   = i;
            dr["Name"] = "" + i;
            dt.Rows.Add(dr);
        }
        
        m_data.pin.DataSource = dt;
        m_data.pin.DisplayMember = "Name";
        m_data.pin.ValueMember = "ID";
        
        // === dataset
        
        m_cfg_init_I = new DB_UB_Config[CUnicableI.USERBAND];
        for (i = 0; i < m_cfg_init_I.Length; i++) {
            m_cfg_init_I[i] = init( new DB_UB_Config(), i, STANDARD.EN50494 );
        }
        
        m_cfg_init_II = new DB_UB_Config[CUnicableII.USERBAND];
        for (i = 0; i < m_cfg_init_II.Length; i++) {
            m_cfg_init_II[i] = init( new DB_UB_Config(), i, STANDARD.EN50607 );
        }
        
        // The working sets start as the full sets; only onDeviceLoaded narrows them.
        m_cfg_I = m_cfg_init_I;
        m_cfg_II = m_cfg_init_II;
        
        // === events
        
        m_data.grid.CellFormatting += new DataGridViewCellFormattingEventHandler(onCellFormatting);
        m_data.grid.CellContentClick += new DataGridViewCellEventHandler(onCellContentClick);
        
        m_data.grid.CurrentCellDirtyStateChanged += new EventHandler(onCurrentCellDirtyStateChanged);
        m_data.grid.DataError += new DataGridViewDataErrorEventHandler(onDataError);
        
        // === replies
        
        m_frame_ub_available = new CFrameUbAvail();
        m_frame_ub_available.Answer += new CFilter.AnswerEventHandler(onAnswer);
        
        m_frame_ub_used = new CFrameUbInUse();
        m_frame_ub_used.Answer += new CFilter.AnswerEventHandler(onAnswer);
        
        m_frame_ub_protected = new CFrameUbPin();
        m_frame_ub_protected.Answer += new CFilter.AnswerEventHandler(onAnswer);
        
        // === filters
        
        m_frame_ub_available.Next = m_frame_ub_used;
        m_frame_ub_used.Next = m_frame_ub_protected;
        
        // === ui
        
        OnStandardChanged(STANDARD.EN50607);
    }
    
    /* ********************************************************************* */
    
    public void onTabVisibleChanged(bool visible)
    {
        m_data.panel.Visible = visible;
        
        // Tooltips are stored per row, so they are set again whenever the tab becomes visible.
        setToolTip(m_range);
    }
    
    /* ********************************************************************* */
    /* *** private methods ************************************************* */
    /* ********************************************************************* */
    
    private void raiseRequest(CRequest request)
    {
        // Copying the delegate first means a handler removed between the null test and the call
        // cannot cause a null reference.
        RequestEventHandler handler = Request;
        
        if(handler != null)
            handler(this, request);
    }
    
    private DB_UB_Config[] Current
    {
        get
        {
            return m_current;
        }
        
        set
        {
            m_current = value;
        }
    }
    
    /* === ui ============================================================== */
    
    private DB_UB_Config init(DB_UB_Config cfg, int index, STANDARD standard)
    {
        // Applies standard, name, band index and reset defaults, then wires the five change
        // events. Each entry is wired only here, so subsets built later from these objects need no
        // rewiring.
        cfg.standard = standard;
        cfg.UB = Program.UBName(index);
        cfg.ub = index;
        reset(cfg);
        
        cfg.FrequencyChanged += new DB_UB_Config.FrequencyChangedEventHandler(OnFrequencyChanged);
        cfg.TransponderChanged += new DB_UB_Config.TransponderChangedEventHandler(OnTransponderChanged);
        cfg.PositionChanged += new DB_UB_Config.PositionChangedEventHandler(OnPositionChanged);
        cfg.PolarizationChanged += new DB_UB_Config.PolarizationChangedEventHandler(OnPolarizationChanged);
        cfg.PinChanged += new DB_UB_Config.PinChangedEventHandler(OnPinChanged);
        
        return cfg;
    }
    
    private void reset(DB_UB_Config cfg)
    {
        // Blank icons stay until onAnswer replaces them with ticks, crosses or locks.
        cfg.Available = m_blank;
        cfg.Used = m_blank;
        cfg.Protected = m_blank;
        
        // Index 0 of m_range gives the defaults, so they follow the oscillator in effect when
        // reset runs.
        cfg.frequency = m_range.getFrequency(0);
        cfg.transponder = m_range.getTransponder(0);
        cfg.polarization = POLARIZATION.VERTICAL;
        cfg.position = POSITION.A;
        cfg.pin = 256;
    }
    
    private void onCurrentCellDirtyStateChanged(Object sender, EventArgs e)
    {
        // A combo box cell otherwise commits only when it loses focus; committing on the dirty
        // event pushes the chosen value into the bound entry right away.
        DataGridViewCell cell = m_data.grid.CurrentCell;
        
        if(cell != null && m_data.grid.IsCurrentCellDirty && 
          (cell.GetType() == typeof(DataGridViewComboBoxCell)))
        {
            m_data.grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }
    
    private void onDataError(Object sender, DataGridViewDataErrorEventArgs e)
    {
        // Handling DataError keeps the grid from showing its default error dialog; the failure is
        // only logged with its cell position.
        Console.WriteLine("{0}: column({1}) row({2})", m_data.grid.Name, e.ColumnIndex, e.RowIndex);
    }
    
    private void onCellFormatting(Object sender, DataGridViewCellFormattingEventArgs e)
    {
        if(e.RowIndex < 0 || e.RowIndex >= m_data.grid.Rows.Count) 
            return;
        
        // Button columns have no bound text, so every row's buttons are labelled here.
        if(e.ColumnIndex == m_data.switchOn.Index)
            e.Value = "Apply";
        else if(e.ColumnIndex == m_data.switchOff.Index)
            e.Value = "Off";
    }
    
    private void onCellContentClick(Object sender, DataGridViewCellEventArgs e)
    {
        int i;
        
        CFilter f;
        DB_UB_Config[] c = null;
        
        CFilter frame = null;
        LO lo = null;
        
        c = Current;
        
        // Apply passes the current oscillator to CreateFrame, and Off passes null.
        lo = (e.ColumnIndex == m_data.switchOn.Index)? m_range.Lo : null;
        
        if(e.ColumnIndex != m_data.switchOn.Index && 
           e.ColumnIndex != m_data.switchOff.Index)
            return;
        
        // The row is checked against Current, the array the grid is bound to.
        if(e.RowIndex < 0 || e.RowIndex >= c.Length)
            return;
        
        // frame is an empty head node and f tracks the tail; frame.Next is what gets sent.
        frame = new CFilter();
        f = frame;
        
        // schedule only active rows
        for (i = 0; i < c.Length; i++) {
            // The clicked row is always scheduled, and other rows join only when both they and the
            // clicked row are selected. Example: with rows 0 and 2 selected, a click on row 2
            // schedules 0 and 2, while a click on unselected row 1 schedules only 1.
            if(i == e.RowIndex || 
               c[e.RowIndex].Selected && 
               c[i].Selected)
            {
                f.Next = Program.CreateFrame(c[i], lo);
                // A null frame leaves f in place, so the next frame overwrites the null link.
                if(f.Next != null)
                    f = f.Next;
            }
        }
        
        // post_ask_ub_available: sets Available flag
        f.Next = m_frame_ub_available;
        
        // schedule messages
        raiseRequest(new CRequest(frame.Next));
    }
    
    private void onClick(Object sender, EventArgs e)
    {
        int i;
        
        CRequest request = null;
        
        // Read clears the status icons of the working EN50607 set and re-runs the three status
        // queries.
        if(sender == m_data.read)
        {
            for (i = 0; i < m_cfg_II.Length; i++) {
                m_cfg_II[i].Available = m_blank;
                m_cfg_II[i].Used = m_blank;
                m_cfg_II[i].Protected = m_blank;
            }
            
            m_data.grid.InvalidateColumn(m_data.available.Index);
            m_data.grid.InvalidateColumn(m_data.used.Index);
            m_data.grid.InvalidateColumn(m_data.locked.Index);

            raiseRequest(new CRequest(m_frame_ub_available));
        }
        else if(sender == m_data.load)
        {
            request = new CRequest(CRequest.TYPE.DEVICE_LOAD);
            // The load result comes back to onDeviceLoaded through Done.
            request.Done = onDeviceLoaded;
            raiseRequest(request);
        }
        else if(sender == m_data.reset)
        {
            raiseRequest(new CRequest(CRequest.TYPE.DEVICE_RESET));
        }
    }
    
    private void onAnswer(Object sender, byte[] answer)
    {
        int i;
        Image icon;
        
        // Bit i of each mask belongs to band index i of the full EN50607 set: mask 0b101 ticks
        // bands 0 and 2 and crosses band 1. Rows of a smaller working set show the right icon
        // because they are the same objects.
        if(sender == m_frame_ub_available)
        {
            for (i = 0; i < m_cfg_init_II.Length; i++) {
                icon = 
                (m_frame_ub_available.Mask & (1<<i)) != 0 ? m_tick : m_cross;
                
                m_cfg_init_II[i].Available = icon;
            }            
            // refreshDataGridView moves to the grid's thread itself when the answer arrives on
            // another one.
            refreshDataGridView(new RefreshGrid(m_data.available.Index));
        }
        else if(sender == m_frame_ub_used)
        {
            for (i = 0; i < m_cfg_init_II.Length; i++) {
                icon =
                (m_frame_ub_used.Mask & (1<<i)) != 0? m_tick : m_cross;

                m_cfg_init_II[i].Used = icon;
            }            
            refreshDataGridView(new RefreshGrid(m_data.used.Index));
        }
        else if(sender == m_frame_ub_protected)
        {
            for (i = 0; i < m_cfg_init_II.Length; i++) {
                icon = 
                (m_frame_ub_protected.Mask & (1<<i)) != 0? m_lock : m_unlock;
                
                m_cfg_init_II[i].Protected = icon;
            }            
            refreshDataGridView(new RefreshGrid(m_data.locked.Index));
        }
    }
    
    private void onDeviceLoaded(CRequest req)
    {
        CDevChannel.Config cfg;
        
        int i,c;
        int k;
        int n;

        CVersion.Probe probe = null;
        
        DB_UB_Config[] dst = null;
        DB_UB_Config[] dst2 = null;
        
        LO lo = null;
        
        // Re-enters on the grid's thread, because everything below touches bound data and
        // controls.
        if(m_data.grid.InvokeRequired)
        {
            Action<CRequest> d = onDeviceLoaded;
            m_data.grid.Invoke(d, req);
            return;
        }
        
        // All entries go back to their defaults before the probe is examined, so nothing from an
        // earlier load survives, even when the probe turns out empty.
        m_cfg_I = m_cfg_init_I;
        m_cfg_II = m_cfg_init_II;
        
        for (k = 0; k < m_cfg_init_I.Length; k++) {
            reset(m_cfg_init_I[k]);
        }
        
        for (k = 0; k < m_cfg_init_II.Length; k++) {
            reset(m_cfg_init_II[k]);
        }
        
        probe = req.Probe;
        
        if(probe == null || probe.Devices == null || probe.Devices.Length == 0)
        {
            CPopUp.info("Operation failed");
            return;
        }
        
        // Only the first device is used. Its oscillator is selected when an entry compares equal
        // by ==; otherwise the selection stays.
        lo = probe.Devices[0].Range.Lo;
        
        for (k = 0; k < m_oscillator.Count; k++) {
            if(m_oscillator[k] == lo)
            {
                m_oscillator.SelectedIndex = k;
                break;
            }
        }
        
        cfg = probe.Devices[0].CurrentChannelConfig;
        
        // A zero group and a non-dynamic channel mode only inform the user, and the working sets
        // stay the full default sets.
        if(probe.Group == 0)
        {
            CPopUp.info("The device is running a firmware that is not supporting this feature\n");
        }
        else if(cfg.mode != CDevChannel.MODE.DYNAMIC)
        {
            CPopUp.info("The device is configured in Static Mode.\nThe User Band requests will be ignored");
        }
        else
        {
            dst = new DB_UB_Config[m_cfg_init_I.Length];
            dst2 = new DB_UB_Config[m_cfg_init_II.Length];

            // A zero map is treated as all bits set, so every EN50607 band index is free to
            // assign.
            uint mask = (cfg.map == 0)? ~0u : cfg.map;
            
            int map = (int)mask;
            
            c = 0;
            n = 0;
            
            // Entries whose Group shares a bit with the probe's group are taken in order. An
            // EN50494 entry fills the next EN50494 slot, taking Frequency and Pin, until the full
            // set runs out. An EN50607 entry takes the index Program.FirstBit returns from map,
            // which is then cleared so no index is given twice. An index outside the full set
            // skips the entry.
            for (i = 0; i < cfg.cfg.Length; i++) {
                if((cfg.cfg[i].Group & probe.Group) != 0)
                {
                    if((cfg.cfg[i].Standard & STANDARD.EN50494) != 0 && c < m_cfg_init_I.Length) {
                        dst[c] = m_cfg_init_I[c];
                        dst[c].Frequency = cfg.cfg[i].Frequency;
                        dst[c].Pin = cfg.cfg[i].Pin;
                        c++;
                    }
                    
                    if((cfg.cfg[i].Standard & STANDARD.EN50607) != 0) {
                        k = Program.FirstBit((uint)map);
                        
                        if(k >= 0 && k < m_cfg_init_II.Length) {
                            dst2[n] = m_cfg_init_II[k];
                            dst2[n].Pin = cfg.cfg[i].Pin;
                            map &= ~(1<<k);
                            n++;
                        }
                    }
                }
            }
            
            // Each working set is shrunk to the number of entries actually filled.
            Array.Resize<DB_UB_Config>(ref dst, c);
            m_cfg_I = dst;
            
            Array.Resize<DB_UB_Config>(ref dst2, n);
            m_cfg_II = dst2;
        }
        
        // Rebinding to the new working sets and re-reading status follow every probe that has
        // devices, including the info-only cases.
        OnStandardChanged(m_standard);
        
        onClick(m_data.read, null);        
    }
    
    private void OnStandardChanged(STANDARD standard)
    {
        POSITION[] arr = null;
        
        m_standard = standard;
        
        // Layout is suspended while column visibility and the data source change together.
        m_data.grid.SuspendLayout();
        
        // EN50494 rows show the frequency column and only positions A and B; EN50607 rows show the
        // three status columns instead, with every POSITION value.
        if(standard == STANDARD.EN50494)
        {
            m_data.available.Visible = false;
            m_data.used.Visible = false;
            m_data.locked.Visible = false;
            m_data.frequency.Visible = true;
            
            arr = new POSITION[] { POSITION.A, POSITION.B };
            m_data.position.DataSource = arr;
            
            Current = m_cfg_I;
        }
        else if(standard == STANDARD.EN50607)
        {
            m_data.available.Visible = true;
            m_data.used.Visible = true;
            m_data.locked.Visible = true;
            m_data.frequency.Visible = false;
            
            m_data.position.DataSource = Enum.GetValues(typeof(POSITION));
            
            Current = m_cfg_II;
        }
        
        m_data.grid.DataSource = Current;
        
        m_data.grid.ResumeLayout();
        
        // Rows bound just now need their tooltips, since setToolTip covers only existing rows.
        setToolTip(m_range);
    }
    
    private void OnOscillatorChanged(LO lo)
    {
        int i;
        
        // A new range makes later conversions and tooltips use the chosen oscillator.
        m_range = new CRange(CBand.Ku(), lo);
        
        for (i = 0; i < m_cfg_init_I.Length; i++) {
            // Runs over the full sets, which covers every working-set entry because those are the
            // same objects.
            m_cfg_init_I[i].Frequency = m_cfg_init_I[i].Frequency;
            m_cfg_init_I[i].Transponder = m_cfg_init_I[i].Transponder;
        }
        
        for (i = 0; i < m_cfg_init_II.Length; i++) {
            m_cfg_init_II[i].Frequency = m_cfg_init_II[i].Frequency;
            m_cfg_init_II[i].Transponder = m_cfg_init_II[i].Transponder;
        }
    }
    
    private void OnCheckedHeaderChanged(bool checked_)
    {
        int i;
        
        // Both full sets are marked, so rows of either standard and of any working subset share
        // the header state.
        for (i = 0; i < m_cfg_init_I.Length; i++) {
            m_cfg_init_I[i].Selected = checked_;
        }
        
        for (i = 0; i < m_cfg_init_II.Length; i++) {
            m_cfg_init_II[i].Selected = checked_;
        }
        
        // EndEdit commits a pending cell edit before the selection column is redrawn.
        m_data.grid.EndEdit();
        m_data.grid.InvalidateColumn(m_data.selected.Index);
    }
    
    /* ********************************************************************* */
    
    private void refreshDataGridView(RefreshGrid r)
    {
        if(m_data.grid.InvokeRequired)
        {
            RefreshGrid.EventHandler d = refreshDataGridView;
            m_data.grid.Invoke(d, r);
            return;
        }
        
        // A null argument redraws the whole grid; otherwise the column and row flags pick a cell,
        // a column or a row.
        if(r == null)
        {
            m_data.grid.Invalidate();
        }
        else if(r.column && r.row)
        {
            m_data.grid.InvalidateCell(r.c, r.r);
        }
        else if(r.column)
        {
            m_data.grid.InvalidateColumn(r.c);
        }
        else if(r.row)
        {
            m_data.grid.InvalidateRow(r.r);
        }
    }
    
    /* === influence view ================================================== */
    
    private void setToolTip(CRange range)
    {
        int i;
        String frequency_tooltip_text = null;
        String transponder_tooltip_text = null;
        
        frequency_tooltip_text = Program.RangeText("Intermediate Frequency", 
            range.FrequencyMin,
            range.FrequencyMax);
        
        transponder_tooltip_text = Program.RangeText("Frequency", 
            range.TransponderMin,
            range.TransponderMax);
        
        // Only rows present at this moment get the texts.
        for (i = 0; i < m_data.grid.RowCount; i++) {
            m_data.grid[m_data.frequency.Index, i].ToolTipText = frequency_tooltip_text;
            m_data.grid[m_data.transponder.Index, i].ToolTipText = transponder_tooltip_text;
        }
    }
    
    /* === influence model ================================================= */
    
    private void OnFrequencyChanged(DB_UB_Config sender, int freq)
    {
        int i;
        
        // calculate intermediate frequency
        sender.frequency = m_range.getFrequency(freq);
        
        // When the edited row is selected, its converted value goes to every selected row of
        // Current, so a group is edited in one step; an unselected row changes alone.
        if(sender.Selected) {
            for (i = 0; i < Current.Length; i++) {
                if(Current[i].Selected)
                    Current[i].frequency = sender.frequency;
            }
        }
        
        m_data.grid.InvalidateColumn(m_data.frequency.Index);
    }
    
    private void OnTransponderChanged(DB_UB_Config sender, int freq)
    {
        int i;
        
        sender.transponder = m_range.getTransponder(freq);
        
        // Same copy rule as for frequency, using the transponder converted by m_range.
        if(sender.Selected) {
            for (i = 0; i < Current.Length; i++) {
                if(Current[i].Selected)
                    Current[i].transponder = sender.transponder;
            }
        }
        
        m_data.grid.InvalidateColumn(m_data.transponder.Index);
    }
    
    private void OnPolarizationChanged(DB_UB_Config sender, POLARIZATION polarization)
    {
        int i;
        
        sender.polarization = polarization;
        
        // Polarization, position and pin are copied as given, with no conversion through m_range.
        if(sender.Selected) {
            for (i = 0; i < Current.Length; i++) {
                if(Current[i].Selected)
                    Current[i].polarization = polarization;
            }
        }
        
        m_data.grid.InvalidateColumn(m_data.polarization.Index);
    }
    
    private void OnPositionChanged(DB_UB_Config sender, POSITION position)
    {
        int i;
        
        sender.position = position;
        
        if(sender.Selected) {
            for (i = 0; i < Current.Length; i++) {
                if(Current[i].Selected)
                    Current[i].position = position;
            }
        }
        
        m_data.grid.InvalidateColumn(m_data.position.Index);
    }
    
    private void OnPinChanged(DB_UB_Config sender, int pin)
    {
        int i;
        
        // Pin 256 selects the "None" row of the pin column.
        sender.pin = pin;
        
        if(sender.Selected) {
            for (i = 0; i < Current.Length; i++) {
                if(Current[i].Selected)
                    Current[i].pin = pin;
            }
        }
        
        m_data.grid.InvalidateColumn(m_data.pin.Index);
    }
}
