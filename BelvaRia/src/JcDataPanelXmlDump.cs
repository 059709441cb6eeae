/*
 * Lets the user choose an XML file, either by typing the path or through an open-file dialog, and
 * loads it as a JcXmlSqlDump or a JcXmlSqlPatch, depending on DumpType, against a JcConfigCheck.
 * Every route ends in InitDump, which assigns XmlDump. That setter raises DumpChanged and then
 * refreshes the labels from the loaded object's Description. InitDump must first be called with a
 * non-null check, because the button and validation paths pass the stored ConfigCheck back in and
 * a null check throws. Locked blocks both ways of choosing a file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcDataPanelXmlDump.
	/// </summary>
	public class JcDataPanelXmlDump : JcDataPanel
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Panel panel1;
		
		private System.Windows.Forms.Button buttonSelectDump;
		private JcTextBox jcTextBox1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private C1.Win.C1Input.C1Label c1LabelDescription;
		private C1.Win.C1Input.C1Label c1LabelInhalt;
		private C1.Win.C1Input.C1Label c1LabelDatei;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// This is the backing delegate for the DumpChanged event accessors.
		/// </summary>
		private EventHandler dumpChanged;
		private JcXmlSqlDumpBase xmlDump;
		private bool locked;
		private JcXmlDumpType dumpType=JcXmlDumpType.Dump;
		/// <summary>
		/// Only InitDump assigns this field, and it does so before checking it for null.
		/// </summary>
		private JcConfigCheck configCheck;
		public JcDataPanelXmlDump()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
		}

		/// <summary> 
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.c1LabelDatei = new C1.Win.C1Input.C1Label();
			this.c1LabelInhalt = new C1.Win.C1Input.C1Label();
			this.c1LabelDescription = new C1.Win.C1Input.C1Label();
			this.buttonSelectDump = new System.Windows.Forms.Button();
			this.jcTextBox1 = new BelvaRia.JcTextBox(this.components);
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelDatei)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelInhalt)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelDescription)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.panel1});
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(4, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(420, 176);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "groupBox1";
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.c1LabelDatei,
																				 this.c1LabelInhalt,
																				 this.c1LabelDescription,
																				 this.buttonSelectDump,
																				 this.jcTextBox1});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panel1.Location = new System.Drawing.Point(3, 16);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(414, 157);
			this.panel1.TabIndex = 0;
			// 
			// c1LabelDatei
			// 
			this.c1LabelDatei.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.c1LabelDatei.Location = new System.Drawing.Point(12, 4);
			this.c1LabelDatei.Name = "c1LabelDatei";
			this.c1LabelDatei.Size = new System.Drawing.Size(228, 16);
			this.c1LabelDatei.TabIndex = 13;
			this.c1LabelDatei.Tag = null;
			this.c1LabelDatei.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// c1LabelInhalt
			// 
			this.c1LabelInhalt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.c1LabelInhalt.Location = new System.Drawing.Point(12, 48);
			this.c1LabelInhalt.Name = "c1LabelInhalt";
			this.c1LabelInhalt.Size = new System.Drawing.Size(224, 16);
			this.c1LabelInhalt.TabIndex = 12;
			this.c1LabelInhalt.Tag = null;
			this.c1LabelInhalt.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// c1LabelDescription
			// 
			this.c1LabelDescription.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.c1LabelDescription.Location = new System.Drawing.Point(12, 68);
			this.c1LabelDescription.Name = "c1LabelDescription";
			this.c1LabelDescription.Size = new System.Drawing.Size(392, 88);
			this.c1LabelDescription.TabIndex = 9;
			this.c1LabelDescription.Tag = null;
			// 
			// buttonSelectDump
			// 
			this.buttonSelectDump.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonSelectDump.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonSelectDump.Location = new System.Drawing.Point(344, 24);
			this.buttonSelectDump.Name = "buttonSelectDump";
			this.buttonSelectDump.Size = new System.Drawing.Size(60, 24);
			this.buttonSelectDump.TabIndex = 2;
			this.buttonSelectDump.Text = "wählen";
			this.buttonSelectDump.Click += new System.EventHandler(this.buttonSelectDump_Click);
			// 
			// jcTextBox1
			// 
			this.jcTextBox1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.jcTextBox1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBox1.Location = new System.Drawing.Point(12, 24);
			this.jcTextBox1.Name = "jcTextBox1";
			this.jcTextBox1.QualifiedName = "";
			this.jcTextBox1.Size = new System.Drawing.Size(332, 20);
			this.jcTextBox1.TabIndex = 6;
			this.jcTextBox1.Tag = null;
			// 
			// JcDataPanelXmlDump
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox1});
			this.Name = "JcDataPanelXmlDump";
			this.Size = new System.Drawing.Size(428, 180);
			this.Load += new System.EventHandler(this.JcDataPanelDbDump_Load);
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1LabelDatei)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelInhalt)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.c1LabelDescription)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBox1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public JcXmlDumpType DumpType
		{
			get 
			{
				return dumpType ;
			}
			set 
			{
				dumpType = value;
			}
		}
		public string Caption
		{
			get 
			{
				return groupBox1.Text ;
			}
			set 
			{
				groupBox1.Text  = value;
			}
		}
		/// <summary>
		/// The getter reads the box's Value, not its Text, and returns "" only when the box does
		/// not exist.
		/// </summary>
		public string FileName 
		{
			get 
			{
				if (jcTextBox1 != null)
					return jcTextBox1.Value.ToString();
				else
					return "";
			}
			set 
			{
				if (jcTextBox1 != null)
					jcTextBox1.Value  = value;
			}
		}	

		public event System.EventHandler DumpChanged
		{  add 
		   {  dumpChanged +=value;}
			remove 
			{dumpChanged -=value;}
		}

		public JcXmlSqlDumpBase XmlDump
		{
			get
			{
				return xmlDump;
			}
			set 
			{
				// The event fires before SetDataProperties. Handlers see the new XmlDump while the
				// labels still show the old one. It fires on every assignment, including null or
				// the same object.
				xmlDump  = value;
				if (dumpChanged != null)
					dumpChanged(this, new System.EventArgs());
				SetDataProperties();
			}

		}

		public bool Locked
		{
			get
			{
				return locked;
			}
			set
			{
				locked = value;
				jcTextBox1.Enabled = !locked;
				buttonSelectDump.Enabled = !locked;

			}
		}
		/// <summary>
		/// Without a loaded dump this returns false.
		/// </summary>
		public bool Executed
		{
			get 
			{
				if (XmlDump == null)
					return false;
				else
					return XmlDump.Executed;
			}
			
		}
		public JcConfigCheck ConfigCheck
		{
			get 
			{
				return configCheck;
			}
		}

		private void JcDataPanelDbDump_Load(object sender, System.EventArgs e)
		{
			jcTextBox1.Validated += new EventHandler(jcTextBox1_Validated);
		}
		
		/// <summary>
		/// Takes check.DumpFileName only when the box is empty and DumpType is Dump. With DumpType
		/// Patch and an empty box, no load is tried, XmlDump becomes null, and the labels are
		/// cleared. Any load failure shows a warning box, writes the message to the status line and
		/// leaves the dump null.
		/// </summary>
		public void InitDump(JcConfigCheck check)
		{
			JcXmlSqlDumpBase dump =null;
			configCheck = check;
			if (ConfigCheck == null)
				throw new JcException(JcErrorLevel.Error,"ConfigCheck für XmlDump ist nicht initialisiert");
		
			if (FileName == "" && DumpType == JcXmlDumpType.Dump)
				FileName = check.DumpFileName;	

			if (FileName != "")
			{
				try 
				{

					if (DumpType==JcXmlDumpType.Dump)
						dump  =new JcXmlSqlDump(FileName,ConfigCheck);
					else
						dump = new JcXmlSqlPatch (FileName,ConfigCheck);

					JcContext.SetStatus("Dump "+FileName+" gelesen");
				}
				catch (JcException ex) 
				{
					dump =null;
					JcContext.MessageBoxOkWarning(ex.FullMessage);
					JcContext.SetStatus(ex.FullMessage);
				}
				catch (Exception ex) 
				{
					dump =null;
					JcContext.MessageBoxOkWarning(ex.Message);
					JcContext.SetStatus(ex.Message);
				}
			}
			// This runs on every call, so DumpChanged fires even when the file did not change.
			XmlDump = dump;
		}

		
		private void SetDataProperties()
		{
			if (XmlDump == null) 
			{
				c1LabelDescription.Value = "";
				c1LabelInhalt.Value = "";
			}
			else 
			{
				c1LabelInhalt.Value = "Datei-Inhalt:";
				c1LabelDescription.Value = XmlDump.Description();
			}
			// The file label is set in both branches. The description and content labels are
			// filled only when a dump exists.
			c1LabelDatei.Value = "Quell-Datei:";
			// The group box text gets its default only while no Caption has been set.
			if (groupBox1.Text == "groupBox1")
				groupBox1.Text = "Datenbankobjekte";
			
		}

		public string Filter
		{
			get
			{
				return openFileDialog1.Filter;
			}
			set 
			{
				openFileDialog1.Filter = value;
			}
		}

		private void buttonSelectDump_Click(object sender, System.EventArgs e)
		{
			JcContext.SetStatus("Auswählen ..");
			// The current text box path is used to preselect a file in the dialog.
			if (jcTextBox1.Text != "" )
				openFileDialog1.FileName = jcTextBox1.Text;

			// The default filter is used only when none was assigned through the Filter property.
			if (openFileDialog1.Filter == "")
				openFileDialog1.Filter = "XML Dateien (*.xml)|*.xml|Alle Dateien (*.*)|*.*";
			openFileDialog1.Multiselect  = false;
			DialogResult r = openFileDialog1.ShowDialog();
			if (r == DialogResult.OK)
			{
				if (openFileDialog1.FileNames.Length >0)
				{
					string fileName = openFileDialog1.FileNames[0];
					// A missing file triggers only a warning. FileName and XmlDump keep their
					// earlier values.
					if (System.IO.File.Exists(fileName))
					{
						this.FileName = fileName; 
						// This passes the stored ConfigCheck back in. If InitDump never ran, that
						// value is null and InitDump throws.
						InitDump(ConfigCheck);			
					}
					else
					{
						JcContext.SetStatus("Datei "+fileName+" existiert nicht!");
						JcContext.MessageBoxOkWarning("Datei "+fileName+" existiert nicht!");
					}
				}
			}

		}

		private void jcTextBox1_Validated(object sender, System.EventArgs e)
		{
			OnDumpfileValidated(sender, e);
		}
		/// <summary>
		/// Each validation of the text box reloads the file, even when the path is unchanged.
		/// Subclasses can override this to change that.
		/// </summary>
		protected virtual void OnDumpfileValidated(object sender, System.EventArgs e)
		{
			InitDump(ConfigCheck);
		}


	}
}
