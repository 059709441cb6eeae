/*
 * Event argument classes for menus, data objects, grids, grid columns, filters, wizard steps and
 * messages. Each class stores its constructor arguments in public fields, which handlers read and
 * may also change.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1Command;

namespace BelvaRia
{
	
	public class MenuEventArgs : System.EventArgs
	{
		public C1CommandMenu Menu;
		public MenuEventArgs(C1CommandMenu menu)
		{
			Menu = menu;
		}
	}
	
	public class JcDataClassEventArgs : System.EventArgs
	{
		public JcDataClass DataObject;
		public JcDataClassEventArgs(JcDataClass dc)
		{
			this.DataObject = dc;
		}
	}
	
	public class JcDbGridEventArgs : System.EventArgs
	{
		public JcDbGrid Grid;
		public JcDbGridEventArgs(JcDbGrid grid)
		{
			this.Grid = grid;
		}
	}
	
	/// <summary>
	/// The grid, the column index and the display column are stored exactly as given. Nothing
	/// checks that ColIndex matches Column.
	/// </summary>
	public class JcDbGridColEventArgs : System.EventArgs
	{
		public JcDbGrid Grid;
		public int ColIndex;
		public C1DisplayColumn Column;
		public JcDbGridColEventArgs(JcDbGrid grid, int colIndex, C1DisplayColumn column)
		{
			this.Grid = grid;
			this.ColIndex = colIndex;
			this.Column = column;
		}
	}

	public class JcFilterEventArgs : System.EventArgs
	{
		public JcWhereClause WhereClause;
		public JcFilterEventArgs(JcWhereClause whereClause)
		{
			WhereClause = whereClause;
		}
	}

	public class JcWizardStepEventArgs : System.EventArgs
	{
		public int Step;
		public JcWizardStepEventArgs(int step)
		{
			Step = step;
		}
	}

	public class JcMessageEventArgs : System.EventArgs
	{
		public string Message;
		public JcMessageEventArgs(string message)
		{
			Message = message;
		}
	}
	
}
