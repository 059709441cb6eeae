/*
 * Reads the columns attPk and attName from tblAttribute through an OleDb adapter built in
 * InitializeComponent. InitializeDataComponent wraps that adapter in a JcOleDbDataAdapter for the
 * table, once.
 */
using System.ComponentModel;
using System.Data.OleDb;
using BelvaRia;

namespace QuavoVo
{
	/// <summary>
	/// Datenkomponente für die Tabelle tblAttribute der Race-Datenbank.
	/// </summary>
	public class D2rAdaptertblAttribute : JcOleDbDataComponent
	{
		private OleDbDataAdapter oleDbDataAdapter1;
		private OleDbCommand oleDbSelectCommand1;

		public D2rAdaptertblAttribute(IContainer container) : base(container)
		{
			InitializeComponent();
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.oleDbDataAdapter1 = new OleDbDataAdapter();
			this.oleDbSelectCommand1 = new OleDbCommand();
			// 
			// oleDbDataAdapter1
			// 
			this.oleDbDataAdapter1.SelectCommand = this.oleDbSelectCommand1;
			// 
			// oleDbSelectCommand1
			// 
			this.oleDbSelectCommand1.CommandText = "SELECT attPk, attName FROM tblAttribute";
		}
		#endregion

		public override void InitializeDataComponent()
		{
			if (!this.Initialised)
			{
				// Connection must already be set, because its inner connection is passed to the
				// wrapper here. The base initialisation runs only after the wrapper exists.
				this.OleDbDataAdapter = new JcOleDbDataAdapter(oleDbDataAdapter1, "tblAttribute", this.Connection.Connection);
				base.InitializeDataComponent();
			}
		}
	}
}
