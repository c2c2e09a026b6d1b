/*
 * Builds a WinForms ContextMenuStrip from an array of Item entries and converts implicitly to that
 * strip, so a CContextMenu can be passed wherever a ContextMenuStrip is expected. Setting Items
 * clears the strip and rebuilds it from scratch.
 */
using System;

/// <summary>
/// Summary description for CContextMenu.
/// </summary>
public class CContextMenu
{
	public static implicit operator System.Windows.Forms.ContextMenuStrip(CContextMenu menu)
	{
		return menu.m_context;
	}

	public CContextMenu(Item[] items)
	{
		m_context = new System.Windows.Forms.ContextMenuStrip();
		this.Items = items;
	}

	public Item[] Items
	{
		set
		{
			this.m_context.Items.Clear();
			if(value == null)
                return;
			for(int i = 0;i < value.Length;i++)
			{
				// An item with no handler is still shown, but disabled, and only enabled items get
				// the Click subscription.
				bool enabled = (value[i].Handler != null);
				System.Windows.Forms.ToolStripMenuItem mi = new System.Windows.Forms.ToolStripMenuItem();
				mi.Text = value[i].Text;
				mi.Enabled = enabled;
				mi.Image = value[i].Image;
				if(enabled) mi.Click += value[i].Handler;
				m_context.Items.Add(mi);
			}
		}
	}

	public class Item
	{
		public System.Drawing.Image Image;
		public string Text;
		public EventHandler Handler;

		public Item(System.Drawing.Image image, string text, EventHandler handler)
		{
			Image = image;
			Text = text;
			Handler = handler;
		}
	}

	private System.Windows.Forms.ContextMenuStrip m_context;
}
