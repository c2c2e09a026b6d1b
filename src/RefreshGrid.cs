/*
 * Names a column, or a column and row, to refresh. The single-argument constructor clears row and
 * sets r to 0.
 */
using System;

public class RefreshGrid
{
	public bool column;

	public int c;

	public bool row;

	public int r;

	public RefreshGrid(int column, int row)
	{
		this.column = true;
		c = column;
		this.row = true;
		r = row;
	}

	public RefreshGrid(int column)
	{
		this.column = true;
		c = column;
		row = false;
		r = 0;
	}

	public delegate void EventHandler(RefreshGrid r);
}
