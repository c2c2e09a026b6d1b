/*
 * Lets the user browse, create, rename, delete and edit transponder lists in a panel of WinForms
 * controls, and fills a list from an HTML page saved to disk. The lists are loaded from a local
 * database file at construction, and the selector's items are kept in the same order as m_entries,
 * so a selector index is also an index into m_entries. setMode switches between browsing and an
 * editing state; when an add or edit ends, the change is written into the lists. For the HTML
 * import, a CXml reader's enter and leave callbacks track the current element and row while parse
 * reads each text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;

public class CDbManager
{
  /// <summary>
  /// Controls of the manager's panel, passed in already built. The constructor and setMode use the
  /// buttons, selector, grid, name box and both panels without checking them, so these must be set
  /// before construction.
  /// </summary>
  public class Data
  {
    public Panel              panel;

    public ToolStripComboBox  selector;
    public ToolStripButton    add;
    public ToolStripButton    del;
    public ToolStripButton    copy;
    public ToolStripButton    edit;

    public Panel              control;
    public TextBox            name;
    public Button             apply;
    public Button             cancel;
    public Button             import;

    public DataGridView       grid;
    public DataGridViewTextBoxColumn  frequency;
    public DataGridViewTextBoxColumn  country;
    public DataGridViewTextBoxColumn  provider;
    public DataGridViewComboBoxColumn polarization;
    public DataGridViewTextBoxColumn  rollOff;
    public DataGridViewTextBoxColumn  symbolRate;

    public Button             db_import;
    public Button             db_export;
    public Button             back;
    public Button             save;
  }

  /// <summary>
  /// UNKNOWN is the starting state, and cancel also sets it so that the next setMode call is never
  /// skipped as a repeat. ADD, EDIT and COPY all disable browsing, but only leaving ADD or EDIT
  /// changes the lists.
  /// </summary>
  private enum MODE
  {
    UNKNOWN = 0,
    READ_ONLY = 1,
    ADD = 2,
    EDIT = 3,
    COPY = 4
  }

  /// <summary>
  /// Receives the whole in-memory array of lists; raised by Back, by Save and by a database import
  /// that returns lists.
  /// </summary>
  public delegate void DatabaseUpdateEventHandler(DB_Ref_Entry[] entries);
  public event         DatabaseUpdateEventHandler DatabaseUpdate;

  /// <summary>
  /// Raised only by Back, after DatabaseUpdate.
  /// </summary>
  public delegate void DatabaseEditedEventHandler();
  public event         DatabaseEditedEventHandler DatabaseEdited;

  private Data                       m_data;
  private MODE                       m_mode;
  private CLocalDb                   m_db;
  /// <summary>
  /// Same order as the selector's items. It is reassigned from a DbRefEntryVector after each add or
  /// delete, and replaced by reloads and imports.
  /// </summary>
  private DB_Ref_Entry[]             m_entries;
  /// <summary>
  /// The list shown in the name box and grid: the selected list while browsing, the new list while
  /// adding, and the list the HTML import fills.
  /// </summary>
  private DB_Ref_Entry               m_entry;
  /// <summary>
  /// Kind of the innermost recognised element the HTML reader is in. onNodeEnter and onNodeLeave
  /// set it during each xml.Read, and parse reads it afterwards.
  /// </summary>
  private CXml.NODE                  m_node;
  /// <summary>
  /// Row number of the header row (the one with a Frequency cell) in the current table. 0 means no
  /// header has been seen, so no row yields a transponder.
  /// </summary>
  private int                        m_row_header;
  /// <summary>
  /// Transponder being filled from the current data row, or null outside such a row.
  /// </summary>
  private DB_Ref_Transponder         m_tp;
  /// <summary>
  /// Header row and open transponder of each enclosing table, saved while a nested table is read.
  /// </summary>
  private Stack<KeyValuePair<int, DB_Ref_Transponder>> m_tables;
  private Image                      m_imgAdd;
  private Image                      m_imgDel;

  //-----
  public CDbManager(CResource resource, CDbManager.Data data)
  {
    ToolTip toolTip = null;

    m_data       = data;
    m_mode       = MODE.UNKNOWN;
    m_db         = new CLocalDb("transponders.db");
    m_entries    = m_db.load();
    toolTip      = new ToolTip();

    m_data.grid.ColumnHeaderMouseClick += onColumnHeaderMouseClick;
    // Binds the polarization column to the POLARIZATION values, so its cells show and store enum
    // values.
    m_data.polarization.ValueType       = (typeof(POLARIZATION));
    m_data.polarization.DataSource      = Enum.GetValues(typeof(POLARIZATION));
    m_data.grid.MouseDown              += onMouseDown;

    m_data.selector.Items.AddRange(m_entries);
    m_data.selector.SelectedIndexChanged += onSelectedIndexChanged;
    // Setting index 0 raises onSelectedIndexChanged, which shows the first list; a database with
    // no entry leaves nothing selected.
    if (m_entries.Length > 0) m_data.selector.SelectedIndex = 0;

    // ROW
    m_imgAdd = resource.get(CResource.ICON.ROW_ADD);
    m_imgDel = resource.get(CResource.ICON.ROW_DEL);

    //BUTTONS
    m_data.add.Image                  = resource.get(CResource.ICON.BUTTON_ADD);
    m_data.add.Click                 += onClick;
    m_data.add.ToolTipText            = "Add new empty Transponder list";

    m_data.del.Image                  = resource.get(CResource.ICON.BUTTON_DEL);
    m_data.del.Click                 += onClick;
    m_data.del.ToolTipText            = "Delete the selected list";

    m_data.edit.Image                 = resource.get(CResource.ICON.BUTTON_EDIT);
    m_data.edit.Click                += onClick;
    m_data.edit.ToolTipText           = "Edit the selected list";

    m_data.copy.Image                 = resource.get(CResource.ICON.BUTTON_COPY);
    m_data.copy.Click                += onClick;
    m_data.copy.ToolTipText           = "Duplicate the selected Entry";

    m_data.apply.Image                = resource.get(CResource.ICON.TICK);
    m_data.apply.Text                 = null;
    m_data.apply.Click               += onClick;
    toolTip.SetToolTip(m_data.apply, "Apply the modification to the runtime database");

    m_data.cancel.Image               = resource.get(CResource.ICON.CROSS);
    m_data.cancel.Text                 = null;
    m_data.cancel.Click              += onClick;
    toolTip.SetToolTip(m_data.cancel, "Cancel the modification to the runtime database");

    m_data.import.Image               = resource.get(CResource.ICON.TABLE_IMPORT);
    m_data.import.ImageAlign          = ContentAlignment.MiddleLeft;
    m_data.import.Text                = "Import from LyngSat";
    m_data.import.Click              += onClick;
    toolTip.SetToolTip(m_data.import, "1) Go to www.lyngsat.com and select the requested transponder list\n2) Click right with the mouse ans select 'View source'\n3) Save as HTML file only\n4) Use this button to load the file");

    m_data.back.Image                 = resource.get(CResource.ICON.ARROW_RETURN);
    m_data.back.ImageAlign            = ContentAlignment.MiddleLeft;
    m_data.back.Text                  = "Go back";
    m_data.back.Click                += onClick;
    toolTip.SetToolTip(m_data.back, "Local modifications will be lost");
    

    m_data.save.Image                 = resource.get(CResource.ICON.DB_IMPORT);
    m_data.save.ImageAlign            = ContentAlignment.MiddleLeft;
    m_data.save.Text                  = "Update database";
    m_data.save.Click                += onClick;
    toolTip.SetToolTip(m_data.save, "Save runtime database");

    m_data.db_import.Image            = resource.get(CResource.ICON.DB_IMPORT);
    m_data.db_import.ImageAlign       = ContentAlignment.MiddleLeft;
    m_data.db_import.Text             = "Import database";
    m_data.db_import.Click           += onClick;
    toolTip.SetToolTip(m_data.db_import, "Load the runtime database from a local backup");

    m_data.db_export.Image            = resource.get(CResource.ICON.DB_EXPORT);
    m_data.db_export.ImageAlign       = ContentAlignment.MiddleLeft;
    m_data.db_export.Text             = "Export database";
    m_data.db_export.Click           += onClick;
    toolTip.SetToolTip(m_data.db_export, "Create a local backup of the runtime database");

    m_data.copy.Visible               = false;
    // Starting from UNKNOWN, this call always runs the READ_ONLY branch, which enables browsing.
    // The panel then stays hidden until Visible is set.
    setMode(MODE.READ_ONLY);
    Visible                           = false;
  }

  //-----
  protected void raise_DatabaseUpdate(DB_Ref_Entry[] entries)
  {
    DatabaseUpdateEventHandler handler = DatabaseUpdate;
    if (handler != null) handler(entries);
  }

  //-----
  protected void raise_DatabaseEdited()
  {
    DatabaseEditedEventHandler handler = DatabaseEdited;
    if (handler != null) handler();
  }

  public DB_Ref_Entry[]                Entries  { get { return m_entries; } }
  public bool    Visible                         
  { 
    get { return m_data.panel.Visible; } 
    set { m_data.panel.BringToFront(); m_data.panel.Visible = value; }
  }

  //-----
  private void setMode(MODE mode)
  {
    DbRefEntryVector           repo = null;

    if (m_mode == mode) return;
    if (mode == MODE.ADD)
    { 
      m_entry  = new DB_Ref_Entry("New Transponder List");
      display(m_entry);
    }

    if (mode == MODE.READ_ONLY)
    {
      if (m_mode == MODE.ADD)
      { 
        m_entry.Description = m_data.name.Text;
        repo = new DbRefEntryVector(m_entries);
        int index = repo.PushBack(m_entry);
        // m_entries is replaced before SelectedIndex is set, because setting it raises
        // onSelectedIndexChanged, which reads m_entries.
        m_entries = (DB_Ref_Entry[])repo;

        m_data.selector.Items.Add(m_entry);
        m_data.selector.SelectedIndex = index;
      }
      if (m_mode == MODE.EDIT)
      {
        m_entry.Description = m_data.name.Text;
        // Writing each item back onto itself, matched by reference, lets the combo box show the
        // new description.
        for(int i = 0; i < m_data.selector.Items.Count; i++)
        { 
          if (m_data.selector.Items[i] == m_entry) m_data.selector.Items[i] = m_entry;
        }
      }

      m_data.selector.Enabled   = true;
      m_data.add.Enabled        = true;
      // Called directly with null arguments to refresh the delete and edit buttons and show the
      // selected list again.
      onSelectedIndexChanged(null, null);
      m_data.copy.Enabled       = true;

      // Child controls follow their container, so this disables the name box, apply, cancel and
      // import together.
      m_data.control.Enabled    = false;
      m_data.grid.ReadOnly      = true;

      m_data.back.Enabled       = true;
      m_data.save.Enabled       = true;
      m_data.db_import.Enabled  = true;
      m_data.db_export.Enabled  = true;
    }
    else
    {
      m_data.selector.Enabled   = false;
      m_data.add.Enabled        = false;
      m_data.del.Enabled        = false;
      m_data.edit.Enabled       = false;
      m_data.copy.Enabled       = false;

      m_data.control.Enabled    = true;
      m_data.grid.ReadOnly      = false;
      
      m_data.back.Enabled       = false;
      m_data.save.Enabled       = false;
      m_data.db_import.Enabled  = false;
      m_data.db_export.Enabled  = false;
    }
    m_mode = mode;
  }

  private void display(DB_Ref_Entry entry)
  {
    m_data.name.Text             = entry.Description;
    // The grid is bound to the entry's array itself, so any code that replaces that array must
    // bind the grid again.
    m_data.grid.DataSource       = entry.Transponders;
  }

  private void onSelectedIndexChanged(object sender, EventArgs e)
  {
    int    index = m_data.selector.SelectedIndex;
    // Also runs with -1 when nothing is selected; that index and any index past the array are
    // skipped.
    if (index < 0 || index >= m_entries.Length) return;

    m_entry                     = m_entries[index];
    // A locked list can be shown but not deleted or edited.
    m_data.del.Enabled          = m_entry.Locked == false;
    m_data.edit.Enabled         = m_entry.Locked == false;
    display(m_entry);
  }

  private void onClick(object sender, EventArgs e)
  {
    CXml          xml;
    int           index;
    CFileDialog.File file;
    CFileDialog.EXT[] extRaw;
    DB_Ref_Entry[]    entries;
    string           fileName;
    DbRefEntryVector               repo = null;
    CFileDialog       dialog;
    CFileDialog       dialogExport = null;

    fileName = null;
    xml  = null;
    entries = null;
    dialog = null;
    extRaw = null;
    file = null;

    // Each button is identified by comparing the sender with the controls in Data.
    if (sender == m_data.add)
    {
      setMode(MODE.ADD);
    }
    else if (sender == m_data.edit)
    {
      setMode(MODE.EDIT);
    }
    else if (sender == m_data.copy)
    {
      setMode(MODE.COPY);
    }
    else if (sender == m_data.apply)
    {
      // Apply keeps the edits: leaving ADD or EDIT writes the name box into the list.
      setMode(MODE.READ_ONLY);
    }
    else if (sender == m_data.del)
    {
      if (CPopUp.yesNo("You are about to remove the entry: \"" + m_entry.Description + "\"\nDo you want to continue ?"))
      {
        repo = new DbRefEntryVector(m_entries);
        index = repo.RemoveElement(m_entry);
        // RemoveElement's result is the removed list's position; only a non-negative result
        // changes anything.
        if (index >= 0)
        {
          m_entries = (DB_Ref_Entry[])repo;
          m_data.selector.Items.RemoveAt(index);
          // Selects the list before the removed one. For example, removing index 2 selects index
          // 1; removing index 0 gives -1, so nothing is selected.
          m_data.selector.SelectedIndex = index - 1;
        }
      }
    }
    else if (sender == m_data.cancel)
    {
      // Cancel reloads the whole list from disk, so unsaved changes to every list are dropped, not
      // only those in the current edit; the selector is refilled with the reloaded lists.
      m_entries = m_db.load();
      index     = m_data.selector.SelectedIndex;
      m_data.selector.Items.Clear();
      m_data.selector.Items.AddRange(m_entries);
      // Keeps the old position if the reloaded array is long enough. For example, old index 4 with
      // 3 reloaded lists selects 2, and an empty reload gives -1.
      m_data.selector.SelectedIndex = Math.Min(index, m_entries.Length - 1);
      // Forcing UNKNOWN stops setMode from returning early and from appending or renaming m_entry,
      // so the new list from an ADD is discarded.
      m_mode    = MODE.UNKNOWN;
      setMode(MODE.READ_ONLY);
    }
    else if (sender == m_data.import)
    {
      // The page fills m_entry, the list being added or edited. The control panel that holds this
      // button is enabled only outside browsing.
      dialog   = new CFileDialog();
      fileName = dialog.open("Selecting Input file", CFileDialog.EXT.HTML);
      if (fileName != null)
      {
        xml = new CXml(fileName);
        xml.NodeEnter += onNodeEnter;
        xml.NodeLeave += onNodeLeave;
        // The reader is closed even if parsing throws. Rows appended before the failure stay in
        // m_entry.
        try { parse(xml); }
        finally { xml.Close(); }
      }
    }
    else if (sender == m_data.back)
    {
      // Back hands the in-memory lists to listeners without writing the file.
      raise_DatabaseUpdate(m_entries);
      raise_DatabaseEdited();
      Visible = false;
    }
    else if (sender == m_data.save)
    {
      // Listeners are told before the file is written.
      raise_DatabaseUpdate(m_entries);
      m_db.save(m_entries);
    }
    else if (sender == m_data.db_import)
    {
      dialog  = new CFileDialog();
      entries = m_db.load(dialog.open("Import database", CFileDialog.EXT.DB));
      // A null result leaves the current lists and selection as they are.
      if (entries != null)
      {
        m_entries = entries;
        m_data.selector.Items.Clear();
        m_data.selector.Items.AddRange(m_entries);
        if (m_entries.Length > 0) m_data.selector.SelectedIndex = 0;
        raise_DatabaseUpdate(m_entries);
      }
    }
    else if (sender == m_data.db_export)
    {
      dialogExport = new CFileDialog();
      extRaw = new CFileDialog.EXT[] { CFileDialog.EXT.DB };
      file = dialogExport.save("export database", extRaw);
      // Only a chosen file is written, and m_entries is unchanged.
      if (file != null) m_db.save(file.name, m_entries);
    }
  }

  private void onMouseDown(object sender, MouseEventArgs e)
  {
    CContextMenu.Item[] itemList = null;
    bool              insert, delete;
    
    // Each right press builds a new menu, so its items reflect the current mode and whether the
    // list has rows.
    if (e.Button == MouseButtons.Right)
    { 
      insert = false;
      delete = false;
      if (m_mode != MODE.READ_ONLY)
      { 
        insert = true;
        delete = m_entry.Transponders.Length > 0;
      }
      // A disabled item gets a null handler rather than being left out, so both items are always
      // listed.
      itemList = new [] { new CContextMenu.Item(m_imgAdd, "Insert", insert ? onRowInserted : (EventHandler)null),
                          new CContextMenu.Item(m_imgDel, "Delete", delete ? onRowDeleted  : (EventHandler)null) };
      m_data.grid.ContextMenuStrip = new CContextMenu(itemList);
    }
  }

  private void onRowInserted(object sender, EventArgs e)
  {
    DbRefTransponderVector  repo = null;
    DataGridViewRow row       = null;

    repo =  new DbRefTransponderVector(m_entry.Transponders);
    row  = m_data.grid.CurrentRow;
    if (row != null)
    {
      // The blank transponder goes before the current row; with row 3 current, it becomes the new
      // row 3. With no current row, it is appended instead.
      repo.InsertElementAt(row.Index, new DB_Ref_Transponder());
    }
    else
    {
      repo.PushBack(new DB_Ref_Transponder());
    }
    m_entry.Transponders   = (DB_Ref_Transponder[])repo;
    // m_entry.Transponders has just been reassigned, and the grid shows the array it was last
    // given, so it is bound again.
    m_data.grid.DataSource = m_entry.Transponders;
  }

  private void onRowDeleted(object sender, EventArgs e)
  {
    DataGridViewSelectedCellCollection indexes = null;
    DataGridViewRow      row = null;
    int                  i;
    DbRefTransponderVector                  repo = null;
    bool[]               flags = null;
    int                  index;

    repo  = new DbRefTransponderVector(m_entry.Transponders);
    indexes = m_data.grid.SelectedCells;
    if (indexes != null && indexes.Count != 0)
    {
      // flags marks rows already removed, so a row with several selected cells is removed once.
      // For example, selected cells in rows 1, 1 and 4 remove rows 1 and 4.
      flags = new bool[m_entry.Transponders.Length];
      for(i = 0; i < indexes.Count; i++)
      { 
        index = indexes[i].RowIndex;
        if (flags[index] == false)
        { 
          flags[index] = true;
          // Rows are looked up in m_entry.Transponders, which stays unchanged until the end. This
          // keeps later cell indexes pointing at the right transponders after earlier removals
          // from repo.
          repo.RemoveElement(m_entry.Transponders[index]);
        }
      }
    }
    else
    { 
      // With no selected cell, only the current row is removed, if there is one.
      row   = m_data.grid.CurrentRow;
      if (row != null) 
      {
        repo.RemoveElement(m_entry.Transponders[row.Index]);
      }
    }

    m_entry.Transponders   = (DB_Ref_Transponder[])repo;
    m_data.grid.DataSource = m_entry.Transponders;
  }

  private void onColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
  {
    // The frequency column, and any column not matched below, sorts by frequency.
    CSortTransponder.MODE mode = CSortTransponder.MODE.FREQUENCY;
    if (e.ColumnIndex == m_data.country.Index) mode = CSortTransponder.MODE.COUNTRY;
    else if (e.ColumnIndex == m_data.provider.Index) mode = CSortTransponder.MODE.PROVIDER;
    else if (e.ColumnIndex == m_data.polarization.Index) mode = CSortTransponder.MODE.POLARIZATION;
    else if (e.ColumnIndex == m_data.rollOff.Index) mode = CSortTransponder.MODE.ROLL_OFF;
    else if (e.ColumnIndex == m_data.symbolRate.Index) mode = CSortTransponder.MODE.SYMBOL_RATE;
    // The sort works in place on the bound array, so the grid only needs repainting, not
    // rebinding.
    Array.Sort(m_entry.Transponders, new CSortTransponder(mode));
    m_data.grid.Invalidate();
  }

  /// <summary>
  /// Text inside a title becomes the list's description, and text inside a table cell is matched
  /// against the header and data columns. Any other token is skipped. Finished rows are appended to
  /// m_entry by onNodeLeave, and the list is unlocked and shown at the end.
  /// </summary>
  private void parse(CXml xml)
  {
    int index, column;
    string[] value;
    CXml.NODE node;
    string data = null;
    // Cell numbers start at 1, so a provider column of 0 matches no cell until a Provider header
    // sets it.
    int tpColFrequency = 0, tpColSymbolRate = 0;
    int tpColProvider = 0;
    int tpCounter = 0;
    double frequency;
    int symbolRate;

    value      = null;
    m_node     = CXml.NODE.NONE;
    m_tables   = new Stack<KeyValuePair<int, DB_Ref_Transponder>>();
    while (xml.Read())
    {
      node = m_node;
      if (node == CXml.NODE.TITLE)
      {
        if (xml.NodeType == CXml.XmlNodeType.Text)
        {
          m_entry.Description = xml.Value;
        }
      }
      else if (node == CXml.NODE.COLUMN)
      {
        if (xml.NodeType == CXml.XmlNodeType.Text)
        {
          data   = xml.Value;
          index  = xml.Row;
          column = xml.Column;
          // A Frequency cell marks its row as the header. It also puts the symbol rate in the same
          // column until an SR header cell names another.
          if (data == "Frequency")
          {
            m_row_header       = index;
            tpColFrequency     = column;
            tpColSymbolRate    = column;
            tpColProvider      = 0;
          }
          else if (m_row_header == index && data.StartsWith("Provider"))
          {
            tpColProvider      = column;
          }
          else if (m_row_header == index && data.StartsWith("SR"))
          {
            tpColSymbolRate    = column;
          }
          else if (m_tp != null)
          {
            if (column == tpColFrequency || column == tpColSymbolRate)
            {
              // value holds the cell text split by splitXmlSpace; the checks below read its first
              // two parts.
              value  = CStringConverter.splitXmlSpace(data);
              if (column == tpColFrequency)
              {
                // A text whose second part is V, H, R or L starts a transponder's frequency cell.
                // V and R count as vertical, H and L as horizontal, and the counter restarts.
                if (value.Length > 1 && (value[1] == "V" || value[1] == "H" || value[1] == "R" || value[1] == "L"))
                {
                  if (double.TryParse(value[0], out frequency)) m_tp.Frequency = frequency;
                  m_tp.Polarization = (value[1] == "V" || value[1] == "R") ? POLARIZATION.VERTICAL : POLARIZATION.HORIZONTAL;
                  tpCounter = 0;
                }
                // tpCounter numbers the texts of the frequency cell. Texts 12000 V, tp 5, X give
                // country X from the third text. Texts 12000 V, X give X from the second and jump
                // the counter to 3, so no later text overwrites it.
                tpCounter = tpCounter + 1;
                if (tpCounter == 2 && data.StartsWith("tp") == false)
                { 
                  m_tp.Country        = data;
                  tpCounter           = 3;
                }
                else if (tpCounter == 3)
                {
                  m_tp.Country        = data;
                }
              }
              
              if (column == tpColSymbolRate && value.Length != 0)
              {
                // When the symbol rate shares the frequency column, a text SR n gives n. Only the
                // first value is kept, because later ones are ignored once SymbolRate is nonzero.
                if (tpColSymbolRate == tpColFrequency)
                {
                  if (value.Length > 1 && value[0] == "SR")
                  {
                    if (m_tp.SymbolRate == 0)
                    {
                      if (int.TryParse(value[1], out symbolRate)) m_tp.SymbolRate = symbolRate;
                    }
                  }
                }
                else
                {
                  // In its own column, the number before the first dash of the first part is
                  // taken; for example, 100-200 gives 100.
                  value    = value[0].Split('-');
                  if(m_tp.SymbolRate == 0)
                  {
                    if (int.TryParse(value[0], out symbolRate)) m_tp.SymbolRate = symbolRate;
                  }
                }
              }
            }
            else if (column == tpColProvider)
            {
              // Each text in the provider cell replaces the last, so the final one is kept.
              m_tp.Provider  = data;
            }
          }
        }
      }
      else
      {
        continue;
      }
    }

    // An imported list is left unlocked, so it can be edited and deleted.
    m_entry.Locked = false;
    display(m_entry);
  }

  /// <summary>
  /// The reader calls this as a recognised element opens, with the row and cell counters already
  /// advanced for it.
  /// </summary>
  private void onNodeEnter(CXml.XmlNode node, int row, int column)
  {
    m_node = node.Node;
    if (m_node == CXml.NODE.TABLE)
    {
      // The header and row of a table that holds this one are kept until this one closes.
      m_tables.Push(new KeyValuePair<int, DB_Ref_Transponder>(m_row_header, m_tp));
      m_row_header = 0;
      m_tp         = null;
    }
    else if (m_node == CXml.NODE.LINE)
    {
      // A row gets a transponder only below the header of the same table. With the header at row
      // 2, rows 1 and 2 get null, and row 3 onward gets a new transponder.
      m_tp         = ((m_row_header == 0 || m_row_header >= row) ? null : new DB_Ref_Transponder());
    }
  }

  private void onNodeLeave(CXml.XmlNode node, int row, int column)
  {
    DbRefTransponderVector repo = null;
    // Text after a closing element belongs to its parent. For example, text between two cells is
    // seen as LINE and skipped by parse.
    m_node = (node.Parent != null ? node.Parent.Node : CXml.NODE.NONE);
    if (node.Node == CXml.NODE.LINE && m_tp != null)
    {
      // Rows missing a frequency or a symbol rate are dropped.
      if (m_tp.Frequency != 0 && m_tp.SymbolRate != 0)
      { 
        repo = new DbRefTransponderVector(m_entry.Transponders);
        repo.PushBack(m_tp);
        m_entry.Transponders = (DB_Ref_Transponder[])repo;
      }
      m_tp = null;
    }
    if (node.Node == CXml.NODE.TABLE)
    {
      // The reader raises enter and leave only for recognised elements, so each table leave pairs
      // with an earlier push.
      KeyValuePair<int, DB_Ref_Transponder> outer = m_tables.Pop();
      m_row_header = outer.Key;
      m_tp         = outer.Value;
    }
  }
}
