using System.ComponentModel;

namespace BelvaRia
{
	/// <summary>
	/// Datenkomponente, in der die Datenbankobjekte bereitgestellt werden.
	/// </summary>
	public class JcSqlDataComponent : JcDataComponent
	{
		private System.ComponentModel.Container components = null;

		public JcSqlDataComponent( System.ComponentModel.IContainer container ) : base ()
		{
			container.Add( this );
			// Required designer variable.
			InitializeComponent();
		}

		
		public JcSqlDataComponent() : base ()
		{
			// Required designer variable.
			InitializeComponent();			
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	

		/// <summary>
		/// Typisierter Zugriff auf den DataAdapter der DataComponent.
		/// </summary>
		public JcSqlDataAdapter SqlDataAdapter
		{
			get{ return (JcSqlDataAdapter)this.DataAdapter; }
			set{ this.DataAdapter = value;}
		}

	}
}
