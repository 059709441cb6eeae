using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using C1.Win.C1TrueDBGrid;
using BelvaRia;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcDBDropDown.
	/// </summary>
	public class JcDbDropdown : C1.Win.C1TrueDBGrid.C1TrueDBDropdown
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Form, in dem diese Component verwendet wird.
		/// </summary>
		private System.Windows.Forms.Form parentForm;
		

		/// <summary>
		/// Initialized-Property.
		/// </summary>
		private bool initialised = false;


		/// <summary>
		/// Variable für Eigenschaft QualifiedName.
		/// </summary>
		private string qualifiedName = "";

		private int defaultHeight = 500;


		/// <summary>
		/// Konstruktor.
		/// </summary>
		public JcDbDropdown()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (!this.DesignMode && JcContext.EditStyles)
					BelvaRia.Styles.JcAppStyleHandler.StyleLoaded -= new EventHandler(JcAppStyleHandler_StyleLoaded);
				if( components != null )
					components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcDbDropdown));
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// JcDBDropDown
			// 
			this.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.RowDivider.Color = System.Drawing.Color.DarkGray;
			this.RowDivider.Style = C1.Win.C1TrueDBGrid.LineStyleEnum.Single;
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}
		#endregion


		/// <summary>
		/// Property liefert die Oberform, in der sich das Combo befindet.
		/// Mit dieser Eigenschaft können auch andere Aktionen ausgeführt, z.B. PerformNewClick();
		/// </summary>
		public System.Windows.Forms.Form ParentForm
		{
			get
			{
				// Funktion liefert die Form in der sich das C1Combo befindet
				if( this.parentForm == null && !base.DesignMode )
				{
					this.parentForm = JcLib.ParentForm ( this ); 
				}
				return this.parentForm;
			}
		}


		/// <summary>
		/// Name, unter dem das C1Combo abgespeichert werden soll.
		/// </summary>
		public string QualifiedName
		{
			get
			{
				//Name berechnen, wenn noch nicht berechnet und wenn nicht im Designmode.
				if( this.qualifiedName == "" && !base.DesignMode )
				{
					this.qualifiedName = JcLib.QualifiedParentName ( this );
					this.qualifiedName = this.qualifiedName + "_" + this.Name;
				}
				return this.qualifiedName;
			}
			set
			{
				this.qualifiedName = value;
			}
		}


		/// <summary>
		/// Status der Initialisierung.
		/// Dieser sollte immer true sein, wenn die Initialisierung abgeschlossen ist.
		/// </summary>
		public bool Initialised
		{
			get{ return this.initialised; }
		}

		
		/// <summary>
		/// Schnittstelle für das AddIn-Framework.
		/// Diese Methode wird zum Initialisieren eines Addins aufgerufen.
		/// </summary>
		public virtual void InitializeGrid()
		{
			if ( !this.DesignMode & !this.initialised )
			{
				this.SetAppStyle();

				if (JcContext.EditStyles)
					BelvaRia.Styles.JcAppStyleHandler.StyleLoaded += new EventHandler(JcAppStyleHandler_StyleLoaded);
				this.initialised = true;
			}
		}


		private void JcAppStyleHandler_StyleLoaded(object sender, EventArgs e)
		{
			this.SetAppStyle();
		}


		/// <summary>
		/// Protected-Eigenschaft, überschreiben, falls Form-Layout anders aufgebaut werden soll.
		/// </summary>
		protected virtual void SetAppStyle()
		{
			try
			{
				this.OddRowStyle.BackColor  = BelvaRia.Styles.JcAppStyleHandler.CurrentStyle.DdOddRowBackColor;
				this.EvenRowStyle.BackColor = BelvaRia.Styles.JcAppStyleHandler.CurrentStyle.DdEvenRowBackColor;

				this.OddRowStyle.ForeColor  = BelvaRia.Styles.JcAppStyleHandler.CurrentStyle.DdOddRowForeColor;
				this.EvenRowStyle.ForeColor = BelvaRia.Styles.JcAppStyleHandler.CurrentStyle.DdEvenRowForeColor;
	
				this.AlternatingRows = true;
			}
			catch (Exception ex)
			{
				JcContext.MessageBoxOkWarning( JcContext.ErrorMessage("Problem beim Initialisieren in JcDbDropdown.SetAppStyle().", ex) );
			}
		}

		/// <summary>
		/// Rowlayout vorbesetzen.
		/// </summary>
		public void LoadRowLayout()
		{
			int rowHeight = Convert.ToInt32( JcContext.UserConfig(this.QualifiedName + "_RowHeight", "0") );

			if (rowHeight == 0)
				rowHeight = Convert.ToInt32(JcContext.ServerConfig("C1TrueDBGrid_RowHeight", "15"));

			if (rowHeight > 0)
				this.RowHeight = rowHeight;
		}

		/// <summary>
		/// RowLayout in die Tabelle TB2_CONFIG speichern.
		/// </summary>
		public void SaveRowLayout()
		{
			int rowHeight= this.RowHeight;
			JcContext.SaveUserConfig ( this.QualifiedName + "_RowHeight", rowHeight.ToString() );
		}			


		/// <summary>
		/// Layout vorbesetzen.
		/// </summary>
		public void LoadLayout()
		{
			this.SuspendLayout();
			this.InitializeGrid();
			
			// Layout vorbsetzen
			LoadRowLayout();
			LoadColumnLayout();
			JcLib.LoadControlSize( this, this.QualifiedName, "server", true);
			LoadOrderByFields();
			
			this.ResumeLayout();
		}


		/// <summary>
		/// Laden der aktuellen Spaltenbreiten des C1TrueDBComboBox aus der Konfigfile für
		/// Server- oder User-Domain.
		/// </summary>
		public void LoadColumnLayout()
		{ 
			string configsubstring = this.QualifiedName;
			JcDisplayColumns displayColumns = new JcDisplayColumns(configsubstring, this.DisplayColumns);
			displayColumns.LoadColumnLayout( true );
		}	


		public void SaveLayout()
		{
		}

		/// <summary>
		/// Speichern des aktuellen Layouts in die Server-Domain.
		/// </summary>
		public void SaveLayout(string domain)
		{
			if (domain == "server")
			{
				
				SaveColumnLayout( domain );
				SaveRowLayout( );
				
				int width = 0;
				foreach (C1DisplayColumn column in this.DisplayColumns ) 
				{
					if (column.Visible)
					{
						width += column.Width;
					}
				}
				width += 30;	// Rand vom Formular

				int height = DefaultHeight == 0 ? this.Height : DefaultHeight;

				JcLib.SetSize( this, width.ToString() + "," + height.ToString() );
				JcLib.SaveControlSize(this, this.QualifiedName, "server", true);
			}
		}



		/// <summary>
		/// Speichern des aktuellen Spaltenbreitenlayouts in der User-Domain.
		/// </summary>
		public void SaveColumnLayout()
		{
			SaveColumnLayout("user");
		}

		/// <summary>
		/// Speichern des aktuellen Spaltenbreitenlayouts in der Server- oder User-Domain.
		/// </summary>
		public void SaveColumnLayout(string domain)
		{ 
			// user referenziert die aktuelle Benutzung und den Benutzer
			// server die Abbage aus TB2_CONFIG, ohne Benutzung von user
			string configsubstring = this.QualifiedName;

			JcDisplayColumns displayColumns = new JcDisplayColumns(configsubstring, this.DisplayColumns);
			displayColumns.SaveColumnLayout(domain);
		}

		
		/// <summary>
		/// Laden der Sortierfelder.
		/// </summary>
		public void LoadOrderByFields()
		{
			if ( this.ParentForm is JcForm && this.DataSource is DataTable )
			{
				DataTable dt = (System.Data.DataTable)this.DataSource;
				string orderByFieldsKey = this.QualifiedName + "_OrderByFields";
				dt.DefaultView.Sort = JcContext.ServerConfig( orderByFieldsKey, dt.DefaultView.Sort );
			}
		}


		public int DefaultHeight
		{
			get{ return this.defaultHeight; }
			set{ this.defaultHeight = value; }
		}


		/// <summary>
		/// DataSource setzen und an die Tabelle binden.
		/// </summary>
		public void SetDataSource(DataTable dt)
		{
			this.DataSource = dt;
			if ( dt != null )
			{
				this.SetDataBinding(dt, dt.TableName);
			}
		}
	}
}
