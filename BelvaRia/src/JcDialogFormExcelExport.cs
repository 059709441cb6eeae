/*
 * Dialog that collects Excel export options (target file, optional template file, auto formatting,
 * column autosizing and a 1-based start cell) and, on OK, hands them to a caller-supplied
 * JcExcelBook, builds it, saves it to the target and can open it in Excel. The caller must set
 * ExcelBook before OK is clicked, and LoadDefaults and SaveDefaults do nothing without it. The
 * open-in-Excel flag is stored under the form's qualified key; every other option is stored under
 * keys prefixed with ExcelBook.SettingKey. The option properties read and write the controls
 * directly and return false, 0 or empty in design mode.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Standard Dialogfenster für Excel-Ausgabe.
	/// </summary>
	public class JcDialogFormExcelExport : JcSizeableDialogFormHeader
	{
		private System.Windows.Forms.CheckBox checkBoxOpenExcel;

		private System.Windows.Forms.CheckBox checkBoxSetFormats;
		private System.Windows.Forms.CheckBox checkBoxSetColumnWidths;
		private System.Windows.Forms.GroupBox groupBoxTemplate;
		
		/// <summary>
		/// Panel for the output file; InitializeJcForm sets it to save mode without an existence
		/// check.
		/// </summary>
		protected JcDataPanelFileSelection jcDataPanelFileSelection1;
		/// <summary>
		/// Panel for the template file; it sits inside groupBoxTemplate, so it is shown or hidden
		/// together with that group.
		/// </summary>
		private JcDataPanelFileSelection jcDataPanelFileSelection2;
		private System.Windows.Forms.Label label1;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox checkBoxUseTemplate;
		private JcTextBox jcTextBoxXlTop;
		private JcTextBox jcTextBoxXlLeft;

		private string templateFile = "";
		/// <summary>
		/// Book that Export fills and saves; it stays null until a caller assigns ExcelBook.
		/// </summary>
		private JcExcelBook excelBook;
		/// <summary>
		/// Konstruktor
		/// </summary>
		public JcDialogFormExcelExport()
		{
			InitializeComponent();
			// Runtime setup is skipped in the designer, so the designer only sees the plain
			// layout.
			if (!this.DesignMode)
			{
				InitializeJcForm();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcDialogFormExcelExport));
			this.checkBoxOpenExcel = new System.Windows.Forms.CheckBox();
			this.jcDataPanelFileSelection1 = new BelvaRia.JcDataPanelFileSelection();
			this.checkBoxSetFormats = new System.Windows.Forms.CheckBox();
			this.checkBoxSetColumnWidths = new System.Windows.Forms.CheckBox();
			this.groupBoxTemplate = new System.Windows.Forms.GroupBox();
			this.jcDataPanelFileSelection2 = new BelvaRia.JcDataPanelFileSelection();
			this.label1 = new System.Windows.Forms.Label();
			this.jcTextBoxXlTop = new BelvaRia.JcTextBox(this.components);
			this.jcTextBoxXlLeft = new BelvaRia.JcTextBox(this.components);
			this.label2 = new System.Windows.Forms.Label();
			this.checkBoxUseTemplate = new System.Windows.Forms.CheckBox();
			this.panelMain.SuspendLayout();
			this.panelMainBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.groupBoxTemplate.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxXlTop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxXlLeft)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(472, 280);
			// 
			// jcDataPanelHeader1
			// 
			this.jcDataPanelHeader1.Name = "jcDataPanelHeader1";
			this.jcDataPanelHeader1.Size = new System.Drawing.Size(472, 36);
			// 
			// panelMainBottom
			// 
			this.panelMainBottom.Controls.Add(this.checkBoxUseTemplate);
			this.panelMainBottom.Controls.Add(this.label2);
			this.panelMainBottom.Controls.Add(this.jcTextBoxXlTop);
			this.panelMainBottom.Controls.Add(this.jcTextBoxXlLeft);
			this.panelMainBottom.Controls.Add(this.label1);
			this.panelMainBottom.Controls.Add(this.groupBoxTemplate);
			this.panelMainBottom.Controls.Add(this.checkBoxSetColumnWidths);
			this.panelMainBottom.Controls.Add(this.checkBoxSetFormats);
			this.panelMainBottom.Controls.Add(this.jcDataPanelFileSelection1);
			this.panelMainBottom.Location = new System.Drawing.Point(0, 40);
			this.panelMainBottom.Name = "panelMainBottom";
			this.panelMainBottom.Size = new System.Drawing.Size(472, 240);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(320, 286);
			this.buttonOK.Name = "buttonOK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(392, 286);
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
			// jcDataPanelFileSelection1
			// 
			this.jcDataPanelFileSelection1.AllowUpdate = true;
			this.jcDataPanelFileSelection1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.jcDataPanelFileSelection1.BaseKey = "JcSizeableDialogFormHeader";
			this.jcDataPanelFileSelection1.Caption = "groupBox1";
			this.jcDataPanelFileSelection1.CheckFileExists = true;
			this.jcDataPanelFileSelection1.ControlName = "JcDataPanelFileSelection";
			this.jcDataPanelFileSelection1.DefaultFileName = "";
			this.jcDataPanelFileSelection1.FileFilter = "txt Dateien (*.txt)|*.txt|Alle Dateien (*.*)|*.*";
			this.jcDataPanelFileSelection1.FileName = "";
			this.jcDataPanelFileSelection1.Initialised = false;
			this.jcDataPanelFileSelection1.Location = new System.Drawing.Point(4, 4);
			this.jcDataPanelFileSelection1.Name = "jcDataPanelFileSelection1";
			this.jcDataPanelFileSelection1.OpenMode = true;
			this.jcDataPanelFileSelection1.Size = new System.Drawing.Size(464, 64);
			this.jcDataPanelFileSelection1.SourceDataTable = null;
			this.jcDataPanelFileSelection1.TabIndex = 1;
			// 
			// checkBoxOpenExcel
			// 
			this.checkBoxOpenExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.checkBoxOpenExcel.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxOpenExcel.Location = new System.Drawing.Point(32, 288);
			this.checkBoxOpenExcel.Name = "checkBoxOpenExcel";
			this.checkBoxOpenExcel.Size = new System.Drawing.Size(272, 24);
			this.checkBoxOpenExcel.TabIndex = 8;
			this.checkBoxOpenExcel.Text = "checkBox1";
			this.checkBoxOpenExcel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// checkBoxSetFormats
			// 
			this.checkBoxSetFormats.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.checkBoxSetFormats.Location = new System.Drawing.Point(16, 68);
			this.checkBoxSetFormats.Name = "checkBoxSetFormats";
			this.checkBoxSetFormats.Size = new System.Drawing.Size(444, 24);
			this.checkBoxSetFormats.TabIndex = 2;
			this.checkBoxSetFormats.Text = "Automatische Formatierung vornehmen";
			// 
			// checkBoxSetColumnWidths
			// 
			this.checkBoxSetColumnWidths.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.checkBoxSetColumnWidths.Location = new System.Drawing.Point(16, 92);
			this.checkBoxSetColumnWidths.Name = "checkBoxSetColumnWidths";
			this.checkBoxSetColumnWidths.Size = new System.Drawing.Size(444, 24);
			this.checkBoxSetColumnWidths.TabIndex = 3;
			this.checkBoxSetColumnWidths.Text = "Spaltenbreiten automatisch setzen";
			// 
			// groupBoxTemplate
			// 
			this.groupBoxTemplate.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.groupBoxTemplate.Controls.Add(this.jcDataPanelFileSelection2);
			this.groupBoxTemplate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBoxTemplate.Location = new System.Drawing.Point(8, 152);
			this.groupBoxTemplate.Name = "groupBoxTemplate";
			this.groupBoxTemplate.Size = new System.Drawing.Size(456, 84);
			this.groupBoxTemplate.TabIndex = 4;
			this.groupBoxTemplate.TabStop = false;
			// 
			// jcDataPanelFileSelection2
			// 
			this.jcDataPanelFileSelection2.AllowUpdate = true;
			this.jcDataPanelFileSelection2.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.jcDataPanelFileSelection2.BaseKey = "JcSizeableDialogFormHeader";
			this.jcDataPanelFileSelection2.Caption = "groupBox1";
			this.jcDataPanelFileSelection2.CheckFileExists = true;
			this.jcDataPanelFileSelection2.ControlName = "JcDataPanelFileSelection";
			this.jcDataPanelFileSelection2.DefaultFileName = "";
			this.jcDataPanelFileSelection2.FileFilter = "txt Dateien (*.txt)|*.txt|Alle Dateien (*.*)|*.*";
			this.jcDataPanelFileSelection2.FileName = "";
			this.jcDataPanelFileSelection2.Initialised = false;
			this.jcDataPanelFileSelection2.Location = new System.Drawing.Point(16, 24);
			this.jcDataPanelFileSelection2.Name = "jcDataPanelFileSelection2";
			this.jcDataPanelFileSelection2.OpenMode = true;
			this.jcDataPanelFileSelection2.Size = new System.Drawing.Size(436, 56);
			this.jcDataPanelFileSelection2.SourceDataTable = null;
			this.jcDataPanelFileSelection2.TabIndex = 7;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 116);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(220, 24);
			this.label1.TabIndex = 5;
			this.label1.Text = "Position des Datenbereiches (Zeile/Spalte)";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// jcTextBoxXlTop
			// 
			this.jcTextBoxXlTop.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxXlTop.DataType = typeof(int);
			this.jcTextBoxXlTop.Location = new System.Drawing.Point(308, 116);
			this.jcTextBoxXlTop.Name = "jcTextBoxXlTop";
			this.jcTextBoxXlTop.QualifiedName = "";
			this.jcTextBoxXlTop.Size = new System.Drawing.Size(48, 20);
			this.jcTextBoxXlTop.TabIndex = 5;
			this.jcTextBoxXlTop.Tag = null;
			// 
			// jcTextBoxXlLeft
			// 
			this.jcTextBoxXlLeft.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBoxXlLeft.DataType = typeof(int);
			this.jcTextBoxXlLeft.Location = new System.Drawing.Point(244, 116);
			this.jcTextBoxXlLeft.Name = "jcTextBoxXlLeft";
			this.jcTextBoxXlLeft.QualifiedName = "";
			this.jcTextBoxXlLeft.Size = new System.Drawing.Size(48, 20);
			this.jcTextBoxXlLeft.TabIndex = 4;
			this.jcTextBoxXlLeft.Tag = null;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(296, 116);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(12, 24);
			this.label2.TabIndex = 12;
			this.label2.Text = "/";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// checkBoxUseTemplate
			// 
			this.checkBoxUseTemplate.Location = new System.Drawing.Point(16, 144);
			this.checkBoxUseTemplate.Name = "checkBoxUseTemplate";
			this.checkBoxUseTemplate.Size = new System.Drawing.Size(140, 24);
			this.checkBoxUseTemplate.TabIndex = 6;
			this.checkBoxUseTemplate.Text = "Vorlage verwenden";
			// 
			// JcDialogFormExcelExport
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuForm);
			this.ClientSize = new System.Drawing.Size(472, 318);
			this.Controls.Add(this.checkBoxOpenExcel);
			this.Name = "JcDialogFormExcelExport";
			this.Text = "Excel-Ausgabe";
			this.Load += new System.EventHandler(this.JcDialogFormExcelExport_Load);
			this.Controls.SetChildIndex(this.checkBoxOpenExcel, 0);
			this.Controls.SetChildIndex(this.panelMain, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.panelMain.ResumeLayout(false);
			this.panelMainBottom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.groupBoxTemplate.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxXlTop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBoxXlLeft)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Vorlage-Datei-Name an Excel-Book-Objekt weitergeben.
		/// </summary>
		public string TemplateFile
		{
			get { return templateFile; }
			set { templateFile = value; }
		}

		/// <summary>
		/// Ausgabedatei-Name (vom User gewählt).
		/// </summary>
		public string TargetFile
		{
			get 
			{
				string tf = "";
				// Returns the panel's stored FileName as it is, while Export asks the panel
				// through GetFileName instead.
				if (!DesignMode && jcDataPanelFileSelection1 != null)
				{
					tf = jcDataPanelFileSelection1.FileName;
				}
				else
				{
					tf  = "";
				}
				return tf;
			}
			set
			{
				if (!DesignMode && jcDataPanelFileSelection1 != null)
				{
					jcDataPanelFileSelection1.FileName = value;
				}
			}
		}

		/// <summary>
		/// Speicher für das JcExcelBook-Objekt; muss vom Dialog auf ein
		/// vorinitialisiertes Objekt gesetzt werden.
		/// </summary>
		public JcExcelBook ExcelBook
		{
			get {return excelBook;}
			set	{excelBook = value;}
		}

		/// <summary>
		/// Auszugebende Datei in Excel öffnen?
		/// </summary>
		public bool OpenExcel
		{
			get 
			{	
				bool cvb = false;
				if (!DesignMode && checkBoxOpenExcel != null)
				{
					cvb = checkBoxOpenExcel.Checked;
				}
				return cvb;
			}
			set
			{
				if (!DesignMode && checkBoxOpenExcel != null)
				{
					checkBoxOpenExcel.Checked = value;
				}
			}
		}
		/// <summary>
		/// Form initialisieren.
		/// </summary>
		protected override void InitializeJcForm()
		{
			// The guard keeps captions, filters and the Click subscription from being applied
			// twice; base.InitializeJcForm runs last and is reached only on the first pass.
			if (!Initialised)
			{
				jcDataPanelHeader1.Caption = "Ausgabe in Microsoft Excel";
				checkBoxOpenExcel.Text = "Ausgabedatei gleich in Excel öffnen";

				this.AllowContextmenu = true;

				// Dateipanel-Objekte initialisieren
				JcDataPanelFileSelection fs = jcDataPanelFileSelection1;
				fs.OpenMode = false;
				fs.CheckFileExists = false;
				fs.FileFilter = "Excel Dateien (*.xls)|*.xls|Alle Dateien (*.*)|*.*";
				fs.Caption = "Ausgabedatei wählen";

				fs = jcDataPanelFileSelection2;
				fs.OpenMode = true;
				fs.CheckFileExists = true;
				fs.FileFilter = "Excel Dateien (*.xls)|*.xls|Excel Vorlagen (*.xlt)|*.xlt|Alle Dateien (*.*)|*.*";
				fs.Caption = "Vorlagedatei wählen";

				// The template group changes visibility only after this subscription, so clicks in
				// the designer do nothing.
				checkBoxUseTemplate.Click += new System.EventHandler(checkBoxUseTemplate_Click);

				base.InitializeJcForm();
			}
		}

		/// <summary>
		/// Einstellungen aus bisheriger Nutzung laden
		/// </summary>
		public override void LoadLayout()
		{
			base.LoadLayout();

			// If no value is stored yet, the box starts checked.
			checkBoxOpenExcel.Checked = JcContext.ConfigToBoolean(JcDomain.User, QualifiedKey("OpenExcel", "", ""), true);
		}

		/// <summary>
		/// Einstellungen für zukünftige Nutzung speichern (User-bezogen).
		/// </summary>
		/// <param name="saveDefault">Zusätzlich zum User-Layout auch ein Default-Layout speichern</param>
		public override void SaveLayout(bool saveDefault)
		{
			base.SaveLayout (saveDefault);
			// The OpenExcel flag is always saved to the user domain, and with saveDefault also to
			// the server domain.
			JcDomain domain = saveDefault ? JcDomain.Server : JcDomain.User;
			JcContext.SaveConfig(JcDomain.User, QualifiedKey("OpenExcel", "", ""), checkBoxOpenExcel.Checked.ToString());
			SaveDefaults(JcDomain.User);
			if (saveDefault)
			{
				// The export settings also go to the server domain when defaults are saved.
				JcContext.SaveConfig(domain, QualifiedKey("OpenExcel", "", ""), checkBoxOpenExcel.Checked.ToString());
				SaveDefaults(JcDomain.Server);
			}
		}

		/// <summary>
		/// Behandlung Ok-Button, hier wird die Excel-Ausgabe erstellt.
		/// </summary>
		protected override void OnButtonOkClicked(object sender, EventArgs e)
		{
			// Export is run instead of closing directly; it sets DialogResult itself.
			Export();
		}

		/// <summary>
		/// Auf JcExcelBook die Erzeugung der Ausgabe-Struktur ausfuehren.
		/// </summary>
		protected virtual void BuildExcelBook()
		{
			ExcelBook.Build();
		}

		/// <summary>
		/// Excelbook aufbauen und on Ziel-Datei speichern.
		/// </summary>
		protected void Export()
		{
			try
			{
				// Reset to None so the modal dialog stays open on every failure or cancel path;
				// only a completed save sets OK further down.
				DialogResult = DialogResult.None;
				if (ExcelBook == null)
				{
					JcContext.MessageBoxOkWarning("Excel-Book ist nicht initialisiert.");
				}
				else
				{
					// If no target name comes back, nothing else happens and the dialog stays open
					// with no message.
					string targetFileName = jcDataPanelFileSelection1.GetFileName("");
					if (targetFileName != "")
					{
						string templateFileName = "";
						bool cancel = false;

						if (UseTemplate)
						{
							templateFileName = jcDataPanelFileSelection2.GetFileName("Bitte die Vorlage-Datei wählen.");
							if (templateFileName.Length == 0)
							{
								cancel = true;
							}
							else if (string.Compare(templateFileName, targetFileName, true) == 0)
							{
								string msg = "Ausgabedatei und Vorlage sind gleich. Sie können eine Vorlage-Datei jedoch nicht überschreiben.";
								JcContext.MessageBoxOkWarning(msg);
								cancel = true;
							}
						}
					
						if (!cancel)
						{
							// The offsets are 0-based values from XlLeft and XlTop, so a typed
							// start of 1/1 becomes 0/0.
							ExcelBook.AutoFormat   = SetFormats;
							ExcelBook.AutoSizing   = SetColumnWidths;
							ExcelBook.XlColOffset  = XlLeft;
							ExcelBook.XlRowOffset  = XlTop;

							JcContext.SetStatus("Erzeuge Excel Ausgabe");
							// An empty templateFileName is passed when no template is used; an
							// exception from Build skips the save and is reported by the catch
							// blocks below.
							ExcelBook.Build(templateFileName); // Erzeugt die Seitenstruktur

							JcContext.SetStatus("Speichere " + targetFileName);
							bool saved = false;
							// Each failed save shows an OK/Cancel prompt, and OK tries again; the
							// loop ends only after a successful save or a Cancel.
							while (!cancel && !saved)
							{
								try
								{
									ExcelBook.Save(targetFileName);
									saved = true;
								}
								catch 
								{
									DialogResult dr = JcContext.MessageBoxOkCancelWarning(
										"Die Datei konnte nicht gespeichert werden.\n" + 
										"Bitte überprüfen Sie, ob die Datei bereits geöffnet ist.\n" + 
										"Nocheinmal versuchen?");
									if (dr != DialogResult.OK)
									{
										cancel = true; // Fehler oder auf Abbruch geklickt
									}
								}
							}	
						}

						if (!cancel)
						{
							if (!OpenExcel)
							{
								JcContext.SetStatus(targetFileName + " gespeichert");
							}
							else
							{
								JcContext.SetStatus(targetFileName + " gespeichert; öffne Excel");
								JcLib.OpenExcel(targetFileName);

								JcContext.SetStatus(" ");
							}

							DialogResult = DialogResult.OK;
						}
						else
						{
							JcContext.SetStatus("Abgebrochen");
						}
					}
				}

			}
			catch (JcException jcE)
			{
				JcContext.MessageBoxJcException(jcE, false);
			}
			catch(Exception excp)
			{
				JcContext.MessageBoxOkError("Unerwartetes Problem bei Export()\n" + excp.Message);
			}

		}

		private void JcDialogFormExcelExport_Load(object sender, System.EventArgs e)
		{
			// Layout is loaded at runtime only; in the designer the controls keep their designed
			// values.
			if (!DesignMode )
			{
				LoadLayout();
			}
		}


		private void SetTemplateVisibility(bool use)
		{
			if (groupBoxTemplate != null)
			{
				if (use) 
				{
					groupBoxTemplate.Show();
				}
				else
				{
					groupBoxTemplate.Hide()	; 
				}
			}
		}

		private void checkBoxUseTemplate_Click(object sender, System.EventArgs e)
		{
			CheckBox cb = (CheckBox)sender;
			// Reads the box's state after the click has toggled it, so the group follows the new
			// checked state.
			SetTemplateVisibility(cb.Checked);
		}

		/// <summary>
		/// Bestimmt, ob der Datenbereich unter Verwendung einer Vorlage angelegt wird
		/// </summary>
		public bool UseTemplate
		{
			get 
			{	
				bool cvb = false;
				if (!DesignMode && checkBoxUseTemplate != null)
				{
					cvb = checkBoxUseTemplate.Checked;
				}
				return cvb;
			}
			set
			{
				// The group's visibility is set here explicitly because assigning Checked in code
				// does not raise the Click event that drives it for user clicks.
				if (!DesignMode)
				{
					if (checkBoxUseTemplate != null)
					{
						checkBoxUseTemplate.Checked = value;
					}
					SetTemplateVisibility(value);
				}
			}
		}
		

		/// <summary>
		/// Bestimmt, ob Formatvorlagen in Excel gesetzt werden sollen
		/// </summary>
		public bool SetFormats
		{
			get 
			{	
				bool cvb = false;
				if (!DesignMode && checkBoxSetFormats != null)
				{
					cvb = checkBoxSetFormats.Checked;
				}
				return cvb;
			}
			set
			{
				if (!DesignMode && checkBoxSetFormats != null)
				{
					checkBoxSetFormats.Checked = value;
				}
			}
		}
			
		/// <summary>
		/// Bestimmt, ob Spaltenbreiten autosizing in Excel gesetzt werden sollen
		/// </summary>
		public bool SetColumnWidths
		{
			get 
			{	
				bool cvb = false;
				if (!DesignMode && checkBoxSetColumnWidths != null)
				{
					cvb = checkBoxSetColumnWidths.Checked;
				}
				return cvb;
			}
			set
			{
				if (!DesignMode && checkBoxSetColumnWidths != null)
				{
					checkBoxSetColumnWidths.Checked = value;
				}
			}
		}

		/// <summary>
		/// Linke obere Position auf der Excel-Seite
		/// </summary>
		public int XlTop
		{
			get 
			{	
				int top = 0; // Grenzen: 1..999, aber im Hintergrund 0-basiert
				// An empty box, or a value outside 1..999, gives 0. For example a typed 5 returns
				// 4, while 0 or 1000 returns 0.
				if (!DesignMode && jcTextBoxXlTop != null && jcTextBoxXlTop.Value != DBNull.Value)
				{
					int tmpTop =  Convert.ToInt32(jcTextBoxXlTop.Value);
					if (tmpTop < 1000 && tmpTop > 0)
					{
						top = tmpTop - 1;
					}
				}
				return top;
			}
			set
			{
				if (!DesignMode && jcTextBoxXlTop != null)
				{
					// Inverse of the getter: a stored 4 is shown as 5, so saving and loading keep
					// the same typed value.
					jcTextBoxXlTop.Value = value + 1; // Anzeige-Wert um 1 erhöhen
				}
			}
		}

		/// <summary>
		/// Linke obere Position auf der Excel-Seite
		/// </summary>
		public int XlLeft
		{
			get 
			{	
				int left = 0; // Grenzen: 1..999, aber im Hintergrund 0-basiert
				if (!DesignMode && jcTextBoxXlLeft != null && jcTextBoxXlLeft.Value != DBNull.Value)
				{
					// Same rule as XlTop: a typed 3 returns 2, and an empty or out-of-range entry
					// gives 0.
					int tmpLeft =  Convert.ToInt32(jcTextBoxXlLeft.Value);
					if (tmpLeft < 1000 && tmpLeft > 0)
					{
						left = tmpLeft - 1;
					}
				}
				return left;
			}
			set
			{
				if (!DesignMode && jcTextBoxXlLeft != null)
				{
					jcTextBoxXlLeft.Value = value + 1; // Anzeige-Wert um 1 erhöhen
				}
			}
		}
		/// <summary>
		/// Voreinstellungen laden.
		/// </summary>
		public virtual void LoadDefaults()
		{
			if (ExcelBook != null) // evtl nocht nicht initialisiert
			{
				try
				{
					string key = ExcelBook.SettingKey;
					string dfltDir  = JcContext.UserOrServerConfig(key + "_TargetDir", "");
					// A backslash is added when missing, so "D:\Export" plus a caption of "Report"
					// gives "D:\Export\Report.xls" as the default target.
					if (dfltDir.Length > 0 && ! dfltDir.EndsWith("\\"))
					{
						dfltDir += "\\";
					}
					string dfltFile = ExcelBook.BookCaption + ".xls";
					if (dfltFile.Length > 0)
					{
						dfltDir += dfltFile;
					}
					jcDataPanelFileSelection1.DefaultFileName = dfltDir;
					SetFormats           = JcContext.UserOrServerConfigToBoolean(key + "_SetFormats",     true);
					SetColumnWidths      = JcContext.UserOrServerConfigToBoolean(key + "_SetColumnWidths", true);
					// Assigning UseTemplate also shows or hides the template group, so that group
					// matches the loaded value.
					UseTemplate          = JcContext.UserOrServerConfigToBoolean(key + "_UseTemplate", false);
					// The stored offsets are 0-based and the property setters add 1 for display.
					XlLeft               = JcContext.UserOrServerConfigToInt32(key + "_XlLeft", 0);
					XlTop                = JcContext.UserOrServerConfigToInt32(key + "_XlTop",  0);
					jcDataPanelFileSelection2.FileName = JcContext.UserOrServerConfig(key + "_TemplateFile", "");				}
				catch(Exception e)
				{
					JcContext.MessageBoxOkWarning(JcContext.ErrorMessage("Problem beim Laden der Voreinstellungen für die Excel-Ausgabe.", e));
				}
			}
		}

		/// <summary>
		/// Voreinstellungen zunkuenftigen Nutzung speichern (auf User-Domain); 
		///	Spezial-Klassen ueberschreiben diese Methode (z.B. fuer Admin)
		/// </summary>
		public void SaveDefaults()
		{
			// This overload always writes to the user domain.
			SaveDefaults(JcDomain.User);
		}
		public virtual void SaveDefaults(JcDomain domain)
		{
			if (ExcelBook != null) // evtl nocht nicht initialisiert
			{
				try
				{
					string key = ExcelBook.SettingKey;
					// Only the folder of the chosen target is kept, because LoadDefaults builds
					// the file name again from BookCaption; with no file chosen, an empty folder
					// is stored.
					string defaultTargetFile = jcDataPanelFileSelection1.FileName;
					string defaultTargetDir  = "";
					if (defaultTargetFile.Length > 0)
					{
						System.IO.FileInfo fi = new System.IO.FileInfo(defaultTargetFile);
						defaultTargetDir = fi.Directory.FullName;
					}
					
					JcContext.SaveConfig(domain, key + "_TargetDir",		defaultTargetDir);
					JcContext.SaveConfig(domain, key + "_SetFormats",		this.SetFormats.ToString());
					JcContext.SaveConfig(domain, key + "_SetColumnWidths",	this.SetColumnWidths.ToString());
					JcContext.SaveConfig(domain, key + "_UseTemplate",		this.UseTemplate.ToString() );				
					// These are the 0-based getter results, which is the form LoadDefaults expects
					// to read back.
					JcContext.SaveConfig(domain, key + "_XlLeft",			this.XlLeft.ToString() );				
					JcContext.SaveConfig(domain, key + "_XlTop",			this.XlTop.ToString() );				
					JcContext.SaveConfig(domain, key + "_TemplateFile",		jcDataPanelFileSelection2.FileName );				
				}
				catch(Exception e)
				{
					JcContext.MessageBoxOkWarning(JcContext.ErrorMessage("Problem beim Speichern der Voreinstellungen für die Excel-Ausgabe.", e));
				}
			}
		}
	}
}
