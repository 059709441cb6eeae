/*
 * Dialog that writes a DataTable to a delimited text file. Before showing it, the caller sets
 * SourceDataTable and optionally Delimiter, FieldWrap, ColumnNames and the caption flags. The file
 * name comes from the embedded file selection panel. Pressing OK runs Export, which writes a
 * header line and then one line per row, reporting progress in the status bar and errors in
 * message boxes.
 */
using System;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Dialogformular für den Export einer Datenquelle in eine Textdatei.
	/// </summary>
    public class JcDialogFormCsvExport : JcSizeableDialogFormHeader
    {
        protected System.Windows.Forms.Panel panelControlContainer;
        protected JcDataPanelFileSelection jcDataPanelFileSelection1;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Datenquelle:
        /// Kann in abgeleiteter Klasse überschrieben werden,
        /// um Datenquelle explizit bereitzustellen
        /// </summary>
        private System.Data.DataTable sourceDataTable;

        /// <summary>
        /// Trennzeichen zwischen den Feldern
        /// </summary>
        private string delimiter = "\t";

        /// <summary>
        /// Zeichen, mit dem jeder Feldwert umschlossen wird
        /// </summary>
        private string fieldWrap = "";

        /// <summary>
        /// Vorschlag für Exportdatei
        /// </summary>
        private string defaultFileName = "";

        /// <summary>
        /// Exportdatei soll CaptionZeile enthalten
        /// </summary>
        private bool addCaptions = true;

        /// <summary>
        /// Captions sollen Übersetzt werden
        /// </summary>
        private bool translateCaptions = true;

        /// <summary>
        /// Liste der Felder, welche exportiert werden sollen
        /// Falls nicht Liste enthalten ist, wird automatisch in Reihenfolge des DataTable exportiert
        /// </summary>
        private string[] columnNames = new string[0] {};

        public JcDialogFormCsvExport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcDialogFormCsvExport));
            this.panelControlContainer = new System.Windows.Forms.Panel();
            this.jcDataPanelFileSelection1 = new BelvaRia.JcDataPanelFileSelection();
            this.panelMain.SuspendLayout();
            this.panelMainBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.panelControlContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Name = "panelMain";
            // 
            // jcDataPanelHeader1
            // 
            this.jcDataPanelHeader1.Name = "jcDataPanelHeader1";
            // 
            // panelMainBottom
            // 
            this.panelMainBottom.Controls.Add(this.panelControlContainer);
            this.panelMainBottom.Name = "panelMainBottom";
            // 
            // buttonOK
            // 
            this.buttonOK.Name = "buttonOK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Name = "buttonCancel";
            // 
            // c1CommandLinkSaveSettings
            // 
            this.c1CommandLinkSaveSettings.ToolTipText = "";
            // 
            // c1CommandLinkResetForm
            // 
            this.c1CommandLinkResetForm.ToolTipText = "";
            // 
            // c1CommandLinkSaveDefaults
            // 
            this.c1CommandLinkSaveDefaults.ToolTipText = "";
            // 
            // c1CommandLinkClose
            // 
            this.c1CommandLinkClose.ToolTipText = "";
            // 
            // imageList1616
            // 
            this.imageList1616.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1616.ImageStream")));
            // 
            // imageList2424
            // 
            this.imageList2424.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2424.ImageStream")));
            // 
            // panelControlContainer
            // 
            this.panelControlContainer.Controls.Add(this.jcDataPanelFileSelection1);
            this.panelControlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControlContainer.Location = new System.Drawing.Point(0, 0);
            this.panelControlContainer.Name = "panelControlContainer";
            this.panelControlContainer.Size = new System.Drawing.Size(456, 196);
            this.panelControlContainer.TabIndex = 0;
            // 
            // jcDataPanelFileSelection1
            // 
            this.jcDataPanelFileSelection1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.jcDataPanelFileSelection1.BaseKey = "JcSizeableDialogFormHeader";
            this.jcDataPanelFileSelection1.Caption = "groupBox1";
            this.jcDataPanelFileSelection1.ControlName = "JcDataPanelFileSelection";
            this.jcDataPanelFileSelection1.FileFilter = "txt Dateien (*.txt)|*.txt|Alle Dateien (*.*)|*.*";
            this.jcDataPanelFileSelection1.FileName = "";
            this.jcDataPanelFileSelection1.Initialised = false;
            this.jcDataPanelFileSelection1.Location = new System.Drawing.Point(4, 4);
            this.jcDataPanelFileSelection1.Name = "jcDataPanelFileSelection1";
            this.jcDataPanelFileSelection1.Size = new System.Drawing.Size(448, 64);
            this.jcDataPanelFileSelection1.SourceDataTable = null;
            this.jcDataPanelFileSelection1.TabIndex = 0;
            // 
            // JcDialogFormCsvExport
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuForm);
            this.ClientSize = new System.Drawing.Size(456, 294);
            this.Name = "JcDialogFormCsvExport";
            this.Text = "JcDialogFormCsvExport";
            this.Load += new System.EventHandler(this.JcDialogFormCsvExport_Load);
            this.panelMain.ResumeLayout(false);
            this.panelMainBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.panelControlContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#region Properties
		/// <summary>
		/// Datenquelle:
		/// Kann in abgeleiteter Klasse überschrieben werden,
		/// um Datenquelle explizit bereitzustellen
		/// </summary>
		public System.Data.DataTable SourceDataTable
		{
			get
			{
				return sourceDataTable;
			}
			set
			{
				sourceDataTable=value;
			}
		}
		/// <summary>
		/// Trennzeichen zwischen den Feldern
		/// </summary>
		public string Delimiter
		{
			get
			{
				return delimiter;
			}
			set
			{
				delimiter=value;
			}
		}
		/// <summary>
		/// Zeichen, mit dem jeder Feldwert umschlossen wird
		/// </summary>
		public string FieldWrap
		{
			get
			{
				return fieldWrap;
			}
			set
			{
				fieldWrap=value;
			}
		}

		/// <summary>
		/// Vorschlag für Exportdatei
		/// </summary>
		public string DefaultFileName
		{
			get
			{
				return defaultFileName;
			}
			set
			{
				defaultFileName=value;
			}
		}

		/// <summary>
		/// Exportdatei soll CaptionZeile enthalten
		/// </summary>
		public bool AddCaptions
		{
			get
			{
				return addCaptions;
			}
			set
			{
				addCaptions=value;
			}
		}

		/// <summary>
		/// Captions sollen Übersetzt werden
		/// </summary>
		public bool TranslateCaptions
		{
			get
			{
				return translateCaptions;
			}
			set
			{
				translateCaptions=value;
			}
		}

		/// <summary>
		/// Liste der Felder, welche exportiert werden sollen
		/// Falls nicht Liste enthalten ist, wird automatisch in Reihenfolge des DataTable exportiert
		/// </summary>
		public string[] ColumnNames
		{
			get
			{
				return columnNames;
			}
			set
			{
				columnNames=value;
			}
		}
		#endregion
		#region InitializeJcForm
		/// <summary>
		/// Initialisierung des Formulars
		/// </summary>
		protected override void InitializeJcForm()
		{
			if (!Initialised)
			{
				base.InitializeJcForm();
			}
		}
		#endregion

	
		#region  buttonOK_Click
		/// <summary>
		/// Dialog beenden mit OK
		/// </summary>
		protected override void OnButtonOkClicked(object sender, EventArgs e)
		{
			Export();
		}           

		protected virtual void Export()
		{
			try
			{
				string fileName = jcDataPanelFileSelection1.FileName;
				// An empty file name makes Export return without writing or showing anything.
				if (fileName.Length>0)
				{
					System.Data.DataTable dataSource =SourceDataTable;
					int cntExported =0;
					if (dataSource!=null)
					{
						if (dataSource.Rows.Count==0)
						{
							throw new JcException(JcErrorLevel.Warning, "Datenquelle ist leer");
						}
						string[]colNames =ColumnNames; 
						// With no ColumnNames, every table column is taken in table order; for
						// example, columns Id and Name give colNames {"Id","Name"}.
						if (colNames.Length==0)
						{
							colNames =new string[dataSource.Columns.Count];
							int cCounter =-1;
							foreach(System.Data.DataColumn dc in dataSource.Columns)
							{
								cCounter++;
								colNames[cCounter] =dc.ColumnName;
							}
						}
	
						// A table with no columns skips the file entirely but still reports 0
						// records written.
						if (colNames.Length>0)
						{
							string separator = Delimiter;
							// FieldWrap is placed before and after every value and is not escaped
							// inside it; an empty FieldWrap means no wrapping.
							string wrap=FieldWrap;
							// Delimiter defaults to a tab, and an empty one is rejected before the
							// file is opened, since String.Replace below would throw on an empty
							// separator.
							if (separator.Length==0)
							{
								throw new JcException(JcErrorLevel.Error, "Trennzeichen nicht definiert oder leer");
							}
							// StreamWriter(string) creates or overwrites the file, so a previous
							// export at that path is replaced.
							using (System.IO.StreamWriter output =new System.IO.StreamWriter(fileName))						
							{
								string sLine ="";
								int maxIdx =colNames.Length;
								int curIdx =0;
								bool addNames =AddCaptions;
								bool translateNames =TranslateCaptions;
								foreach(string cN in colNames)
								{
									curIdx++;
									// Every listed column is checked here even when AddCaptions is
									// false. An unknown name throws before any data row is
									// written, which leaves the just-created file empty.
									int cI =dataSource.Columns.IndexOf(cN);
									if (cI<0)
									{
										throw new JcException(JcErrorLevel.Warning, "Spalte "+cN+" kann nicht exportiert werden, da sie in der Datenquelle nicht enthalten ist");
									}
									if (addNames)
									{
										sLine +=(translateNames ? JcContext.FieldAlias(cN, cN) : cN);
										// The separator goes only between names; with three
										// columns it is added after the first and the second,
										// never after the last.
										if (curIdx<maxIdx)
										{
											sLine +=separator;
										}
									}
								}
								// The first line is always written, so with AddCaptions false the
								// file starts with an empty line.
								output.WriteLine(sLine);							
								foreach (System.Data.DataRow r in dataSource.Rows)
								{
									curIdx =0;
									sLine ="";
									foreach(string cN in colNames)
									{
										curIdx++;
										// DBNull values become an empty string through ToString.
										string val = r[cN].ToString();
										// Line breaks and every occurrence of the separator are
										// removed from the value so that it cannot split the record
										// or the field; with Delimiter
										// "\t" and FieldWrap "\"", the value a\tb is written as
										// "ab".
										sLine +=wrap + val.Replace("\r","").Replace("\n","").Replace(separator,"") + wrap ;
										if (curIdx<maxIdx)
										{
											sLine +=separator;
										}
									}
									output.WriteLine(sLine);							
									cntExported++;
									// The status line is updated after every row, for example to 3
									// Datensätze geschrieben after the third row.
									JcContext.SetStatus(cntExported.ToString() + " Datensätze geschrieben");
								}

							}
						}
						string txt = cntExported.ToString() + " Datensätze nach "+fileName +" geschrieben";					
						JcContext.MessageBoxOkInformation(txt);
						JcContext.SetStatus(txt);
					}
					else
					{
						throw new JcException(JcErrorLevel.Error, "Datenquelle ist nicht initialisiert");

					}
				}
			}
			catch (JcException ex)
			{
				// JcExceptions, including the ones thrown above, are shown as such. Only these
				// handlers reset DialogResult to None, which keeps the dialog open after a
				// failure.
				JcContext.MessageBoxJcException(ex, false);
				DialogResult =DialogResult.None;
			}
			catch (System.Exception ex)
			{
				// Any other exception, such as an I/O error while opening the file, is shown with
				// its message.
				JcContext.MessageBoxOkError("Unerwartetes Problem bei Export()\n"+ex.Message);
				DialogResult =DialogResult.None;
			}
		}
		#endregion

        private void JcDialogFormCsvExport_Load(object sender, System.EventArgs e)
        {
			// LoadLayout is skipped in the Visual Studio designer.
			if (!DesignMode)
			{
				LoadLayout();    
			}         
        }
	}
}
