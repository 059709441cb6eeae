/*
 * A user control that lets the user pick a script file and run its contents as one batch on a
 * database connection. The select button fills the text box from an open-file dialog. The execute
 * button takes the path from the text box, asks for confirmation, joins the file's non-empty lines
 * with "\n" and passes the result to ExecuteNonQueryBatch between Open and Close. The connection
 * is fetched on demand: each read of Connection first raises ConnectionRequired, so a host handler
 * can assign it through the setter just before the field is returned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Resources;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcDataPanelDbDump.
	/// </summary>
	public class JcDataPanelDbDump : BelvaRia.JcDataPanel
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button buttonSelectDump;
		private BelvaRia.JcTextBox jcTextBox1;
		private System.Windows.Forms.Button buttonExecuteDump;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Raised on every read of Connection, before mConnection is returned, so a handler that
		/// sets Connection supplies the value that the read then returns.
		/// </summary>
		public event EventHandler ConnectionRequired;

		public JcDataPanelDbDump()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcDataPanelDbDump));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.buttonExecuteDump = new System.Windows.Forms.Button();
			this.buttonSelectDump = new System.Windows.Forms.Button();
			this.jcTextBox1 = new BelvaRia.JcTextBox(this.components);
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.jcTextBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.panel1});
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(4, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(420, 116);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "groupBox1";
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.buttonExecuteDump,
																				 this.buttonSelectDump,
																				 this.jcTextBox1});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panel1.Location = new System.Drawing.Point(3, 16);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(414, 97);
			this.panel1.TabIndex = 0;
			// 
			// buttonExecuteDump
			// 
			this.buttonExecuteDump.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExecuteDump.Image = ((System.Drawing.Image)(resources.GetObject("buttonExecuteDump.Image")));
			this.buttonExecuteDump.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonExecuteDump.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonExecuteDump.Location = new System.Drawing.Point(236, 56);
			this.buttonExecuteDump.Name = "buttonExecuteDump";
			this.buttonExecuteDump.Size = new System.Drawing.Size(172, 28);
			this.buttonExecuteDump.TabIndex = 8;
			this.buttonExecuteDump.Text = "Dump ausführen";
			this.buttonExecuteDump.Click += new System.EventHandler(this.buttonExecuteDump_Click);
			// 
			// buttonSelectDump
			// 
			this.buttonSelectDump.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSelectDump.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonSelectDump.Location = new System.Drawing.Point(236, 28);
			this.buttonSelectDump.Name = "buttonSelectDump";
			this.buttonSelectDump.Size = new System.Drawing.Size(172, 28);
			this.buttonSelectDump.TabIndex = 7;
			this.buttonSelectDump.Text = "Dump wählen";
			this.buttonSelectDump.Click += new System.EventHandler(this.buttonSelectDump_Click);
			// 
			// jcTextBox1
			// 
			this.jcTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.jcTextBox1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(160)));
			this.jcTextBox1.Location = new System.Drawing.Point(4, 8);
			this.jcTextBox1.Name = "jcTextBox1";
			this.jcTextBox1.Size = new System.Drawing.Size(404, 20);
			this.jcTextBox1.TabIndex = 6;
			this.jcTextBox1.Tag = null;
			// 
			// JcDataPanelDbDump
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox1});
			this.Name = "JcDataPanelDbDump";
			this.Size = new System.Drawing.Size(428, 120);
			this.Load += new System.EventHandler(this.JcDataPanelDbDump_Load);
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.jcTextBox1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public string Caption
		{
			get
			{
				return this.groupBox1.Text;
			}
			set
			{
				this.groupBox1.Text = value;
			}
		}

		/// <summary>
		/// The getter returns the text only when it is empty or names an existing file; otherwise
		/// it moves focus to the text box and returns "".
		/// </summary>
		public string FileName
		{
			get{
				string strRes = this.jcTextBox1.Text;
				if (strRes != "")
				{
					if (!File.Exists(strRes))
					{
						this.jcTextBox1.Focus();
						strRes = "";
					}
				}
				return strRes;
			}
			// Writes through Value rather than Text, and stores "" in place of a path to a file
			// that does not exist.
			set{
				string strVal = value;
				if (strVal != "")
				{
					if (!File.Exists(strVal))
					{
						strVal = "";
					}
				}
				this.jcTextBox1.Value = strVal;
			}
		}
		
		JcDbConnection mConnection;
		public JcDbConnection Connection
		{
			get
			{
				if (this.ConnectionRequired != null)
				{
					this.ConnectionRequired(this,new System.EventArgs());
				}
				return mConnection;
			}
			set{mConnection = value;}
		}

		private void JcDataPanelDbDump_Load(object sender, System.EventArgs e)
		{
		
		}
		/// <summary>
		/// Reads the path from jcTextBox1.Text, not from FileName, so the file's existence is not
		/// checked first; a missing file makes the FileStream constructor throw inside the try.
		/// </summary>
		private void ExecuteDump()
		{
			// This local shadows the property, so ConnectionRequired is raised once per run.
			JcDbConnection Connection = this.Connection;
			if (Connection != null)
			{
				if (this.jcTextBox1.Text != "")
				{
					DialogResult dr = JcContext.MessageBoxOkCancelQuestion("Dump ausführen?");
					if (dr == DialogResult.OK)
					{
						JcContext.SetStatus("Batch wird ausgeführt");
						Cursor.Current = Cursors.WaitCursor;
						string strFile = this.jcTextBox1.Text;
						// Open sits before the try, so the finally block covers failures only from
						// reading the file onward.
						Connection.Open();
						try
						{
							string strBatch2 = "";
							// FileShare.ReadWrite lets the file be read while another process
							// holds it open for writing; Encoding.Default is the system's ANSI
							// code page.
							using (StreamReader sr = new StreamReader(
									   new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), 
									   Encoding.Default))
							{
								string strLine = "";
								while((strLine = sr.ReadLine()) != null)
								{
									// ReadLine drops the line ending, so CRLF input becomes "\n"
									// here; empty lines are skipped but whitespace-only lines are
									// kept. Example: "a\r\n\r\nb" gives "a\nb\n".
									if (strLine.Length > 0)
									{
										strBatch2 = strBatch2 + strLine + "\n";
									}
								}
							}
							Connection.ExecuteNonQueryBatch(strBatch2,JcErrorLevel.Warning,true);
							JcContext.MessageBoxOkInformation("Fertig");
						}
						catch
						{
							throw;
						}
						finally
						{
							// Runs after success or any exception from reading or executing, so
							// the connection is closed and the cursor reset either way.
							Connection.Close();
							Cursor.Current = Cursors.Default;
						}
					}
				}
				else
				{
					JcContext.MessageBoxOkInformation("Bitte Dump-Datei wählen!");
					this.jcTextBox1.Focus();
				}
			}	
			else
			{
				// A null connection only sets the status text; no message box is shown.
				JcContext.SetStatus("Verbindung nicht initialisiert");
			}
		}

		private void buttonSelectDump_Click(object sender, System.EventArgs e)
		{
			JcContext.SetStatus("Auswählen ..");
			if (this.jcTextBox1.Text != "")
			{
				this.openFileDialog1.FileName = this.jcTextBox1.Text;
			}
			this.openFileDialog1.Multiselect = false;
			// The .sql filter comes first and is the default choice; the second entry shows all
			// files.
			this.openFileDialog1.Filter = "sql Dateien (*.sql)|*.sql|Alle Dateien (*.*)|*.*";
			this.openFileDialog1.ShowDialog();
			if (this.openFileDialog1.FileNames.Length > 0)
			{
				this.jcTextBox1.Text = this.openFileDialog1.FileNames[0];
			}
		}

		private void buttonExecuteDump_Click(object sender, System.EventArgs e)
		{
			this.ExecuteDump();
		}

	}
}
