/*
 * A designer-hosted data component that adds only a disposal container and a typed view of the
 * inherited DataAdapter as a JcOleDbDataAdapter.
 */
using System.ComponentModel;

namespace BelvaRia
{
	/// <summary>
	/// This Class defines a standard database frame for MS-Access situation with dbComponents placed at design time.
	/// Standard ADO.Net databases access is done using OleDb-Datasets attatched to odbc data adapters.
	/// </summary>
	public class JcOleDbDataComponent : JcDataComponent
	{
		private System.ComponentModel.Container components;

		public JcOleDbDataComponent(IContainer container)
		{
			// Adding itself to the container ties its disposal to the container's.
			container.Add(this);
			InitializeComponent();
		}

		public JcOleDbDataComponent() 
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

        public JcOleDbDataAdapter OleDbDataAdapter
        {
            // The cast throws InvalidCastException when the adapter is of another type; a null
            // adapter comes back as null.
            get { return (JcOleDbDataAdapter)this.DataAdapter; }
            set { this.DataAdapter = value; }
        }
	}
}
