/*
 * Reads avaPk, avaValue and the attPk foreign key from tblAttributeValue. The designer builds the
 * adapter, and InitializeDataComponent wraps it in a JcOleDbDataAdapter on the component's
 * connection.
 */
using System.ComponentModel;
using System.Data.OleDb;
using BelvaRia;

namespace QuavoVo
{
	/// <summary>
	/// Datenkomponente für die Tabelle tblAttributeValue der Race-Datenbank.
	/// </summary>
	public class D2rAdaptertblAttributeValue : JcOleDbDataComponent
	{
		private OleDbDataAdapter oleDbDataAdapter1;
		private OleDbCommand oleDbSelectCommand1;

		public D2rAdaptertblAttributeValue(IContainer container) : base(container)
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
			this.oleDbSelectCommand1.CommandText = "SELECT avaPk, avaValue, attPk FROM tblAttributeValue";
		}
		#endregion

		public override void InitializeDataComponent()
		{
			if (!this.Initialised)
			{
				// Connection is dereferenced here, so it must be set first. The wrapper is
				// assigned before base.InitializeDataComponent runs.
				this.OleDbDataAdapter = new JcOleDbDataAdapter(oleDbDataAdapter1, "tblAttributeValue", this.Connection.Connection);
				base.InitializeDataComponent();
			}
		}
	}
}
