using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Komponente in der die Datenbankobjekte bereitgestellt werden.
	/// </summary>
	public class JcDataComponent : Component
	{
		private System.ComponentModel.Container components = null;

		private JcDbConnection connection;  //Verbindung zur Datenbank
		private JcDataAdapter dataAdapter = null;
		private DataSet dataSet = null;
		private bool initialised = false;
		private JcNameObjectCollection whereValues = new JcNameObjectCollection();


		public JcDataComponent( System.ComponentModel.IContainer container )
		{
			container.Add( this );
			// Required designer variable.
			InitializeComponent();
			if( !this.DesignMode )
			{
				InitConnection();
			}
		}

		
		public JcDataComponent()
		{
			// Required designer variable.
			InitializeComponent();
			if( !this.DesignMode )
			{
				InitConnection();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
		/// Initialisiert Connection Eigenschaften.
		/// Diese Methode sollte in abgeleiteten Klassen nur bei Bedarf überschrieben werden.
		/// </summary>
		protected virtual void InitConnection()
		{
			try
			{
				SetConnection( JcContext.DataConnection );
			}
			catch(Exception ex)
			{				
				JcContext.MessageBoxOkError( "Problem beim Initialisieren der Basisverbindung der Datenkomponente\n" + ex.Message );
			}
		}

		/// <summary>
		/// Connection Eigenschaft holen.
		/// </summary>
		public JcDbConnection Connection
		{
			get { return connection; }
		}


		/// <summary>
		/// Connection Eigenschaft setzen.
		/// </summary>
		public void SetConnection(JcDbConnection con)
		{
			connection = con;

			if( this.DataAdapter != null )
			{
				this.DataAdapter.Connection = con;
			}
		}

		/// <summary>
		/// DataAdapter Eigenschaft holen bzw. setzen.
		/// </summary>
		public virtual JcDataAdapter DataAdapter
		{
			get { return dataAdapter; }
			set { dataAdapter = value; }
		}


		/// <summary>
		/// DataSet Eigenschaft holen bzw. setzen.
		/// DataSet als virtuelle Eigenschaft, damit abgeleitete Klasse je nach Benutzung des DataAdapters
		/// über die entsprechend benötigten DataAdapter Properties ein DataSet bereit stellen können.
		/// </summary>
		public virtual DataSet DataSet
		{
			get { return dataSet; }
			set { this.dataSet = value; }
		}

		
		/// <summary>
		/// Status der Initialisierung.
		/// Dieser sollte immer true sein, wenn die Initialisierung abgeschlossen ist.
		/// </summary>
		public virtual bool Initialised
		{
			get{ return this.initialised; }
			set{ this.initialised = value;}
		}


		/// <summary>
		/// Initialisierung der Datenkomponente.
		/// Abgeleitete Klassen rufen zuerst die Methode der Basisklasse auf und nehmen
		/// erst dann eigene Anpassungen vor.
		/// </summary>
		public virtual void InitializeDataComponent()
		{
			if( !this.Initialised )
			{
				this.Initialised = true;
			}
		}


		/// <summary>
		/// Schnittstelle für den übergebenen Where-Clause des Datenadapters.
		/// Abgeleitete Klassen können entweder mit diesem Where-Clause in der where.-Klausel des 
		/// SelectCommand arbeiten, oder einen vollkommen neuen anlegen.
		/// </summary>
		public JcNameObjectCollection WhereValues
		{
			get 
			{ 
				if (DataAdapter != null)
				{
					if (DataAdapter.WhereClause == null)
						DataAdapter.WhereClause = new JcWhereClause();

					return DataAdapter.WhereClause.Values; 
				}

				return whereValues;
			}
			set 
			{
				if (DataAdapter != null)
				{
					if (DataAdapter.WhereClause == null)
						DataAdapter.WhereClause = new JcWhereClause();

					DataAdapter.WhereClause.Values = value;
				}
				else
				{
					whereValues = value;
				}
			}
		}


		/// <summary>
		/// Fill-Methode für das DataSet.
		/// </summary>
		public virtual int Fill()
		{
			if (DataSet != null)
			{
				return Fill(this.DataSet);
			}
			else
			{
				JcContext.MessageBoxOkWarning("JcDataComponent::Fill: DataSet nicht initialisiert");
				return 0;
			}
		}


		/// <summary>
		/// Fill-Methode für das DataSet.
		/// </summary>
		public virtual int Fill( DataSet dataSet )
		{
			if (this.DataAdapter == null)
			{
				JcContext.MessageBoxOkWarning("JcDataComponent::Fill: DataAdapter nicht initialisiert");
				return 0;
			}
			
			if (dataSet == null)
			{
				return 0;
			}
			return this.DataAdapter.Fill ( dataSet );
		}


		/// <summary>
		/// Sortierung setzen. äquivalent zu ORDER BY der SQL-Syntax.
		/// Die Sortiermethode wird mit seiner Eigenschaft Sort,der sortierten Ansicht (DataView)
		/// nur am Client durchgeführt. Echte Sortierungen, die auch im Dat-Server durchgeführt
		/// werden, werden durch Hinzufügen entsprechender ORDER BY-Clauses gemacht und anschließend
		/// neu eingelesen. Für die ORDER_BY-String gilt daher auch die SQL-Syntax.
		/// Beispiel: Custom1.Sort("STAMMID");
		/// Wobei Custom1 eine von BelvaRia.JcDataComponent abgeleitete Klasse ist.
		/// </summary>
		public void Sort(string orderByString)
		{
			DataTable thisTable = this.MainDataTable;
			if (thisTable != null)
				thisTable.DefaultView.Sort = orderByString;
		}


		/// <summary>
		/// Methode holt die DataTable aus dem DataSet auf das sich die jeweilige
		/// Komponente bezieht.
		/// </summary>
		virtual public DataTable MainDataTable
		{
			get
			{
				DataSet ds = this.DataSet;
				if (ds != null)
				{
					if (ds.Tables.Count > 0)
					{
						return ds.Tables[0];
					}
					return null;
				}
				return null;
			}
		}


		
		/// <summary>
		/// Neue Zeile im DataTable anlegen.
		/// </summary>
		public void AddEmptyRow()
		{
			DataTable dataTable = this.MainDataTable;
			if (dataTable != null)
			{
				DataRow dataRow = dataTable.NewRow();
				dataTable.Rows.Add ( dataRow );
			}
		}

				
		/// <summary>
		/// SQL-Befehlstext im SelectCommand alle Vorkommen eines Searchstrings in
		/// den SelectCommand durch Replace-String ersetzen.
		/// </summary>
		protected void ReplaceSqlCommandText(string search, string replace)
		{
			if ((DataAdapter != null) && 
				(search.Length > 0) &&
				(search != replace))
			{
				System.Data.IDbDataAdapter AA = this.DataAdapter.DataAdapter;
				
				string tmp = AA.SelectCommand.CommandText;
				AA.SelectCommand.CommandText = tmp.Replace ( search, replace );

				if (AA.InsertCommand != null)
				{
					tmp = AA.InsertCommand.CommandText;
					AA.InsertCommand.CommandText = tmp.Replace ( search, replace );
				}
				if (AA.UpdateCommand != null)
				{
					tmp = AA.UpdateCommand.CommandText;
					AA.UpdateCommand.CommandText = tmp.Replace ( search, replace );
				}
				if (AA.DeleteCommand != null)
				{
					tmp = AA.DeleteCommand.CommandText;
					AA.DeleteCommand.CommandText = tmp.Replace ( search, replace );
				}
			}
		}
	}
}
