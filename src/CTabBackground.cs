/*
 * Makes the supplied panel accept dropped files and reports each dropped path through the LoadFile
 * event; the picture in Data is stored but not used by this code.
 */
using System;
using System.Windows.Forms;

public class CTabBackground
{
	// Events
	public delegate void LoadFileEventHandler(String filename);
	
	public event LoadFileEventHandler LoadFile;
	
	protected void raise_LoadFile(String filename)
	{
		// Copying the delegate first means a subscriber removed after the null check cannot cause
		// a call through null.
		LoadFileEventHandler handler = LoadFile;
		if (handler != null) {
			handler(filename);
		}
	}
	
	// Class members
	public class Data {
		public Panel panel;
		public PictureBox picture;
	}
	private Data m_data;
	
	public CTabBackground(Data data)
	{
		m_data = data;
		
		// UI stuff
		m_data.panel.AllowDrop = true;
		m_data.panel.DragEnter += this.onDragEnter;
		m_data.panel.DragDrop += this.onDragDrop;
		m_data.panel.DragLeave += this.onDragLeave;
	}
	
	private void onDragEnter (Object sender, DragEventArgs e)
	{
		if (Program.GetDroppedFile(e) != null) {
			e.Effect = System.Windows.Forms.DragDropEffects.Copy;
		}
	}
	
	private void onDragDrop (Object sender, DragEventArgs e)
	{
		var path = Program.GetDroppedFile(e);
		if (path == null) {
		} else {
			raise_LoadFile(path);
		}
	}
	
	private void onDragLeave(Object sender, EventArgs e)
	{
	}
}
