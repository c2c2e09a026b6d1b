/*
 * Wraps a WinForms CheckedListBox so that it holds typed items and reports a change of selection
 * as a typed event. The base class counts the highlighted row as the selection. The radio variant
 * keeps exactly the clicked row checked and counts the first checked row as the selection. The
 * tri-state variant uses the Indeterminate state as a lock that the user cannot toggle. Both
 * subclasses hook extra control events in their constructors and override the two virtual hooks
 * that the base class wires up.
 */
using System;
using System.Windows.Forms;

public class CFHCheckedListBox<T>
{
    protected CheckedListBox m_clb;
    /// <summary>
    /// Last index passed to SelectedIndexChanged, or the initial index; used to hold back repeat
    /// events for the same row.
    /// </summary>
    protected int m_selected; 

    /// <summary>
    /// Only the row at `selected` starts checked; if `selected` is out of range, no row is checked.
    /// The handler is bound to the virtual method, so subclass overrides run for this event too.
    /// </summary>
    public CFHCheckedListBox(CheckedListBox clb, T[] arr, int selected)
    {
        m_clb = clb;
        m_selected = selected;

        for (int i = 0; i < arr.Length; i++)
        {
            clb.Items.Add(arr[i]);
            clb.SetItemChecked(i, i == selected);
        }

        m_clb.SelectedIndexChanged += new EventHandler(selectedIndexChanged); 
    }

    public delegate void SelectedIndexChangedEventHandler(T selected);
    public event SelectedIndexChangedEventHandler SelectedIndexChanged;

    #region Checked
    public bool get_Checked(int index)
    {
        // Out-of-range indices give false instead of throwing.
        return (index >= 0) && (index < Count) && m_clb.GetItemChecked(index);
    }
    #endregion 

    public T this[int index]
    {
        get
        {
            return (T)m_clb.Items[index];
        }
    }

    #region SelectedIndex
    public int SelectedIndex
    {
        get
        {
            // Goes through the virtual hook, so on a radio list this is the checked row, not the
            // highlighted one.
            return this.getSelectedItem();
        }

        set
        {
            // Out-of-range values are ignored silently.
            if (value >= 0 && value < m_clb.Items.Count)
            {
                m_clb.SelectedIndex = value;
            }
        }
    }
    #endregion 
    #region Count
    public int Count
    {
        get
        {
            return m_clb.Items.Count;
        }
    }
    #endregion
    #region Add
    public void Add(T obj, bool @checked)
    {
        m_clb.Items.Add(obj);
        // The new item is last, so its index is Count-1.
        m_clb.SetItemChecked(m_clb.Items.Count-1, @checked);
    }
    #endregion 

    protected virtual int getSelectedItem()
    {
        return m_clb.SelectedIndex;
    }

    protected virtual void selectedIndexChanged(object sender, EventArgs e)
    {
        int i = getSelectedItem();
        // Fires only when the row differs from the last one reported; -1 (nothing selected) is
        // never reported and leaves m_selected unchanged.
        if ((i >= 0) && (i != m_selected))
        {
            m_selected = i;
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this[i]);
            }
        }
    }
}

public class CFHRadioListBox<T> : CFHCheckedListBox<T>
{
    public CFHRadioListBox(CheckedListBox clb, T[] arr, int selected)
        : base(clb, arr, selected)
    {
        // Click and DoubleClick also run the radio logic, so clicking the row that is already
        // highlighted re-applies the single check.
        m_clb.Click += new EventHandler(selectedIndexChanged);
        m_clb.DoubleClick += new EventHandler(selectedIndexChanged);
    }

    /// <summary>
    /// First checked row wins; -1 when none is checked.
    /// </summary>
    protected override int getSelectedItem()
    {
        for (int i = 0; i < m_clb.Items.Count; i++)
        {
            if (m_clb.GetItemChecked(i))
            {
                return i;
            }
        }

        return -1;
    }

    protected override void selectedIndexChanged(object sender, EventArgs e)
    {
        for (int i = 0; i < m_clb.Items.Count; i++)
        {
            // Checks the highlighted row and clears all the others; this must happen before the
            // base handler reads the checked row.
            m_clb.SetItemChecked(i, i == m_clb.SelectedIndex);
        }

        base.selectedIndexChanged(sender, e);
    }
}

public class CFHTriStateCheckedListBox<T> : CFHCheckedListBox<T>
{
    public delegate void ItemCheckEventHandler(T selected, bool @checked);
    public event ItemCheckEventHandler ItemCheck;

    public CFHTriStateCheckedListBox(CheckedListBox clb, T[] arr, int selected)
        : base(clb, arr, selected)
    {
        m_clb.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(itemCheck);
    }

    protected void itemCheck(object sender, ItemCheckEventArgs e)
    {
        // A locked (Indeterminate) row is forced to stay Indeterminate, so user clicks cannot
        // change it.
        if (e.CurrentValue == CheckState.Indeterminate)
        {
            e.NewValue = CheckState.Indeterminate;
        }

        // The typed event is raised only for real check or uncheck changes, never for a row going
        // into or staying in the locked state.
        if (e.NewValue != CheckState.Indeterminate)
        {
            if (ItemCheck != null)
            {
                // `base[...]` reaches the typed item indexer, which the bool Locked indexer below
                // hides.
                ItemCheck(base[e.Index], e.NewValue == CheckState.Checked);
            }
        }
    }

    #region Locked
    /// <summary>
    /// Gives the indexer the name Locked for callers that see indexers by name.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Locked")]
    public new bool this[int index]
    {
        get
        {
            // Reads true only for an in-range row in the Indeterminate state.
            return (index >= 0) && (index < m_clb.Items.Count) && (m_clb.GetItemCheckState(index) == CheckState.Indeterminate);
        }

        set
        {
            if ((index >= 0) && (index < m_clb.Items.Count))
            {
                if (value == true)
                {
                    m_clb.SetItemCheckState(index, CheckState.Indeterminate);
                }
                else
                {
                    // Unlocking keeps the row checked, because GetItemChecked also reports true
                    // while in the Indeterminate state. itemCheck is detached meanwhile, since it
                    // would hold a locked row in the Indeterminate state.
                    m_clb.ItemCheck -= itemCheck;
                    if (m_clb.GetItemChecked(index))
                    {
                        m_clb.SetItemCheckState(index, CheckState.Checked);
                    }
                    else
                    {
                        m_clb.SetItemCheckState(index, CheckState.Unchecked);
                    }
                    m_clb.ItemCheck += itemCheck;
                }
            }
        }
    }
    #endregion
}
