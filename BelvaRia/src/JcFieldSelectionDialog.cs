/*
 * Keeps two lists of field names, available and selected, each held in its own one-table DataSet
 * and shown in a bound ListBox. Callers pass comma-separated names through AvailableFields or
 * SelectedFields. SetFields splits off a trailing " DESC" as a negative sort flag, then moves the
 * row out of the other table or creates a new one. The arrow buttons and drag-and-drop both end in
 * SwapFields, which rebuilds name strings from the marked rows and sends them back through
 * SetFields. Reading a property joins the rows back into one comma string.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcFieldSelectionDialog : JcDialogForm
	{
		protected System.Data.DataSet dataSetNotSelected;
		protected System.Windows.Forms.Label labelDescription;
		protected System.Windows.Forms.Label labelCaptionNotSelected;
		protected System.Windows.Forms.Label labelCaptionSelected;
		protected System.Windows.Forms.Button buttonSwapRightOne;
		protected System.Windows.Forms.Button buttonSwapLeftOne;
		protected System.Windows.Forms.Button buttonSwapLeftAll;
		protected System.Windows.Forms.Button buttonSwapRightAll;
		protected System.Data.DataSet dataSetSelected;

		protected System.Windows.Forms.Panel panelMain;
		protected System.Windows.Forms.Panel panelTop1;
		protected System.Windows.Forms.Splitter splitter1;
		protected System.Windows.Forms.Panel panelBottom1;
		protected System.Windows.Forms.ListBox listBoxNotSelected;
		protected System.Windows.Forms.ListBox listBoxSelected;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// InitializeComponent creates plain designer DataSets; the try block replaces them with
		/// NewDataSet instances. Any exception is swallowed, so a failure leaves the lists partly
		/// set up.
		/// </summary>
		public JcFieldSelectionDialog()
		{
			// This call is important for the windows Forms Designer and localization
			InitializeComponent();

			try
			{
				InitListBox(this.listBoxNotSelected);
				InitListBox(this.listBoxSelected);
				this.dataSetNotSelected = this.NewDataSet();
				this.dataSetSelected = this.NewDataSet();
				// Binding to the DataTables makes every list item a DataRowView, which SwapFields
				// and the subclass rely on when they cast items.
				this.listBoxNotSelected.DataSource = this.dataSetNotSelected.Tables[0];
				this.listBoxSelected.DataSource = this.dataSetSelected.Tables[0];
			} 
			catch {}
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcFieldSelectionDialog));
			this.panelMain = new System.Windows.Forms.Panel();
			this.panelBottom1 = new System.Windows.Forms.Panel();
			this.buttonSwapRightAll = new System.Windows.Forms.Button();
			this.buttonSwapLeftAll = new System.Windows.Forms.Button();
			this.buttonSwapLeftOne = new System.Windows.Forms.Button();
			this.buttonSwapRightOne = new System.Windows.Forms.Button();
			this.labelCaptionSelected = new System.Windows.Forms.Label();
			this.labelCaptionNotSelected = new System.Windows.Forms.Label();
			this.listBoxSelected = new System.Windows.Forms.ListBox();
			this.listBoxNotSelected = new System.Windows.Forms.ListBox();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelTop1 = new System.Windows.Forms.Panel();
			this.labelDescription = new System.Windows.Forms.Label();
			this.dataSetNotSelected = new System.Data.DataSet();
			this.dataSetSelected = new System.Data.DataSet();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.panelMain.SuspendLayout();
			this.panelBottom1.SuspendLayout();
			this.panelTop1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataSetNotSelected)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSetSelected)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(8, 352);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(176, 28);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(184, 352);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(176, 28);
			// 
			// imageList1616
			// 
			this.imageList1616.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1616.ImageStream")));
			// 
			// imageList2424
			// 
			this.imageList2424.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2424.ImageStream")));
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.panelBottom1);
			this.panelMain.Controls.Add(this.splitter1);
			this.panelMain.Controls.Add(this.panelTop1);
			this.panelMain.Location = new System.Drawing.Point(8, 8);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(352, 336);
			this.panelMain.TabIndex = 2;
			// 
			// panelBottom1
			// 
			this.panelBottom1.Controls.Add(this.buttonSwapRightAll);
			this.panelBottom1.Controls.Add(this.buttonSwapLeftAll);
			this.panelBottom1.Controls.Add(this.buttonSwapLeftOne);
			this.panelBottom1.Controls.Add(this.buttonSwapRightOne);
			this.panelBottom1.Controls.Add(this.labelCaptionSelected);
			this.panelBottom1.Controls.Add(this.labelCaptionNotSelected);
			this.panelBottom1.Controls.Add(this.listBoxSelected);
			this.panelBottom1.Controls.Add(this.listBoxNotSelected);
			this.panelBottom1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBottom1.Location = new System.Drawing.Point(0, 68);
			this.panelBottom1.Name = "panelBottom1";
			this.panelBottom1.Size = new System.Drawing.Size(352, 268);
			this.panelBottom1.TabIndex = 4;
			// 
			// buttonSwapRightAll
			// 
			this.buttonSwapRightAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonSwapRightAll.Location = new System.Drawing.Point(160, 96);
			this.buttonSwapRightAll.Name = "buttonSwapRightAll";
			this.buttonSwapRightAll.Size = new System.Drawing.Size(32, 24);
			this.buttonSwapRightAll.TabIndex = 7;
			this.buttonSwapRightAll.Text = ">>";
			this.buttonSwapRightAll.Click += new System.EventHandler(this.buttonSwapRightAll_Click);
			// 
			// buttonSwapLeftAll
			// 
			this.buttonSwapLeftAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonSwapLeftAll.Location = new System.Drawing.Point(160, 168);
			this.buttonSwapLeftAll.Name = "buttonSwapLeftAll";
			this.buttonSwapLeftAll.Size = new System.Drawing.Size(32, 24);
			this.buttonSwapLeftAll.TabIndex = 6;
			this.buttonSwapLeftAll.Text = "<<";
			this.buttonSwapLeftAll.Click += new System.EventHandler(this.buttonSwapLeftAll_Click);
			// 
			// buttonSwapLeftOne
			// 
			this.buttonSwapLeftOne.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonSwapLeftOne.Location = new System.Drawing.Point(160, 144);
			this.buttonSwapLeftOne.Name = "buttonSwapLeftOne";
			this.buttonSwapLeftOne.Size = new System.Drawing.Size(32, 24);
			this.buttonSwapLeftOne.TabIndex = 5;
			this.buttonSwapLeftOne.Text = "<";
			this.buttonSwapLeftOne.Click += new System.EventHandler(this.buttonSwapLeftOne_Click);
			// 
			// buttonSwapRightOne
			// 
			this.buttonSwapRightOne.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonSwapRightOne.Location = new System.Drawing.Point(160, 120);
			this.buttonSwapRightOne.Name = "buttonSwapRightOne";
			this.buttonSwapRightOne.Size = new System.Drawing.Size(32, 24);
			this.buttonSwapRightOne.TabIndex = 4;
			this.buttonSwapRightOne.Text = ">";
			this.buttonSwapRightOne.Click += new System.EventHandler(this.buttonSwapRightOne_Click);
			// 
			// labelCaptionSelected
			// 
			this.labelCaptionSelected.Location = new System.Drawing.Point(192, 8);
			this.labelCaptionSelected.Name = "labelCaptionSelected";
			this.labelCaptionSelected.Size = new System.Drawing.Size(136, 16);
			this.labelCaptionSelected.TabIndex = 3;
			this.labelCaptionSelected.Text = "labelCaptionSelected";
			// 
			// labelCaptionNotSelected
			// 
			this.labelCaptionNotSelected.Location = new System.Drawing.Point(0, 8);
			this.labelCaptionNotSelected.Name = "labelCaptionNotSelected";
			this.labelCaptionNotSelected.Size = new System.Drawing.Size(168, 16);
			this.labelCaptionNotSelected.TabIndex = 2;
			this.labelCaptionNotSelected.Text = "labelCaptionNotSelected";
			// 
			// listBoxSelected
			// 
			this.listBoxSelected.AllowDrop = true;
			this.listBoxSelected.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
																				| System.Windows.Forms.AnchorStyles.Left) 
																				| System.Windows.Forms.AnchorStyles.Right));
			this.listBoxSelected.Location = new System.Drawing.Point(192, 24);
			this.listBoxSelected.Name = "listBoxSelected";
			this.listBoxSelected.Size = new System.Drawing.Size(160, 238);
			this.listBoxSelected.TabIndex = 1;
			// 
			// listBoxNotSelected
			// 
			this.listBoxNotSelected.AllowDrop = true;
			this.listBoxNotSelected.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
																					| System.Windows.Forms.AnchorStyles.Left) 
																					| System.Windows.Forms.AnchorStyles.Right));
			this.listBoxNotSelected.DisplayMember = "Fieldalias";
			this.listBoxNotSelected.Location = new System.Drawing.Point(0, 24);
			this.listBoxNotSelected.Name = "listBoxNotSelected";
			this.listBoxNotSelected.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBoxNotSelected.Size = new System.Drawing.Size(160, 238);
			this.listBoxNotSelected.TabIndex = 0;
			this.listBoxNotSelected.ValueMember = "Fieldname";
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 65);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(352, 3);
			this.splitter1.TabIndex = 2;
			this.splitter1.TabStop = false;
			// 
			// panelTop1
			// 
			this.panelTop1.Controls.Add(this.labelDescription);
			this.panelTop1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop1.Location = new System.Drawing.Point(0, 0);
			this.panelTop1.Name = "panelTop1";
			this.panelTop1.Size = new System.Drawing.Size(352, 65);
			this.panelTop1.TabIndex = 1;
			// 
			// labelDescription
			// 
			this.labelDescription.Location = new System.Drawing.Point(8, 8);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(360, 32);
			this.labelDescription.TabIndex = 0;
			this.labelDescription.Text = "labelDescription";
			// 
			// dataSetNotSelected
			// 
			this.dataSetNotSelected.DataSetName = "NewDataSet";
			this.dataSetNotSelected.Locale = new System.Globalization.CultureInfo("de-DE");
			// 
			// dataSetSelected
			// 
			this.dataSetSelected.DataSetName = "NewDataSet";
			this.dataSetSelected.Locale = new System.Globalization.CultureInfo("de-DE");
			// 
			// JcFieldSelectionDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(369, 384);
			this.Controls.Add(this.panelMain);
			this.Name = "JcFieldSelectionDialog";
			this.Text = "JcFieldSelectionDialog";
			this.Load += new System.EventHandler(this.JcFieldSelectionDialog_Load);
			this.Controls.SetChildIndex(this.panelMain, 0);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.panelMain.ResumeLayout(false);
			this.panelBottom1.ResumeLayout(false);
			this.panelTop1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataSetNotSelected)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSetSelected)).EndInit();
			this.ResumeLayout(false);

		}
		
		#region "#Region Initialisierung"

		/// <summary>
		/// Restores the stored layout and the saved height of panelTop1, falling back to its
		/// current height. The Resize handler is attached only after that height is set, so
		/// restoring it does not call OnControlResize. Errors are swallowed.
		/// </summary>
		private void JcFieldSelectionDialog_Load(object sender, System.EventArgs e)
		{
			this.LoadFormText = false;
			try
			{
				this.LoadLayout();
				this.AutoSaveSettings = true;
				this.panelBottom1.Dock = DockStyle.Fill;
				this.panelTop1.Height = Convert.ToInt16(this.FormSetting(this.QualifiedKey("panelTop1", "Height", ""), this.panelTop1.Height.ToString()));
				this.panelTop1.Resize +=new EventHandler(this.panelTop1_Resize);
				this.InitTexts();
				labelDescription.Dock = DockStyle.Fill;
			}
			catch {}
		}

		/// <summary>
		/// Virtual so that derived dialogs can supply their own captions; it is called from the
		/// Load handler.
		/// </summary>
		protected virtual void InitTexts()
		{
			string txt = "Hier können Sie die aktuelle Spaltenauswahl bearbeiten.\n" +
							"Mehrfach-Markieren durch Halten der Strg-Taste\n" + 
							"Markieren von Bereichen durch Halten der Umschalttaste";
			this.labelDescription.Text = txt;
			
			this.labelCaptionNotSelected.Text = "Verfügbare Spalten";
			this.labelCaptionSelected.Text = "Gewählte Spalten";
			
			this.Text = "Spaltenauswahl bearbeiten";
		}

		#endregion

		#region "Spaltenverwaltung"

		public string AvailableFields
		{
			get
			{
				string result = this.DataSetToString(this.dataSetNotSelected.Tables[0]);
				return result;
			}

			// Goes through SetFields, so it adds to the list rather than replacing it, and an
			// empty string changes nothing.
			set
			{
				this.SetFields(0, value);
			}
		}

		public string SelectedFields
		{
			get
			{
				string result = this.DataSetToString(this.dataSetSelected.Tables[0]);
				return result;
			}

			set
			{
				this.SetFields(1, value);
			}
		}

		/// <summary>
		/// Example: rows (Name, 1), (Date, -1), (Id, 1) give "Name,Date DESC,Id". Rows with an
		/// empty Fieldname are skipped, and an empty table gives "".
		/// </summary>
		protected string DataSetToString(DataTable dataTable)
		{
			string result = "";
			foreach (DataRow row in dataTable.Rows)
			{
				if ((row["Fieldname"] != null) && (((string)row["Fieldname"] != "")))
					{
					result += row["Fieldname"];
					if ((row["SortFlag"] != null) && (Convert.ToInt16(row["SortFlag"]) < 0))
						result += " DESC";
					result += ",";
				}
			}
			// Every kept field appends a comma, so only the final one is trimmed.
			result = result.TrimEnd(',');
			return result;
		}

		/// <summary>
		/// Removes the rows of both tables but keeps their columns and key, so the lists can be
		/// filled again.
		/// </summary>
		public void Clear()
		{
			this.dataSetNotSelected.Clear();
			this.dataSetSelected.Clear();
		}

		/// <summary>
		/// The string is split on commas without trimming, so "A, B" gives the name " B" with a
		/// leading space. A null string throws on Length.
		/// </summary>
		public virtual void SetFields(int targetIndex, string fieldString)
		{
			if (fieldString.Length > 0)
			{
				ArrayList fields = new ArrayList();
				string[] sStringArr = fieldString.Split(",".ToCharArray());
				foreach (string fieldName in sStringArr)
				{
					fields.Add(fieldName);
				}
				this.SetFields(targetIndex, fields);
			}
		}

		/// <summary>
		/// A targetIndex of 0 targets the available list, and any other value targets the selected
		/// list; the opposite table is the source. Names already in the target are left as they
		/// are, so the direction carried by the input is ignored for them.
		/// </summary>
		public void SetFields(int targetIndex, ArrayList fieldNames)
		{
			DataSet targetDataSet, sourceDataSet;
			targetDataSet = (targetIndex==0) ? this.dataSetNotSelected : this.dataSetSelected;
			sourceDataSet = (targetIndex==0) ? this.dataSetSelected : this.dataSetNotSelected;

			DataTable targetTable = targetDataSet.Tables[0];
			DataTable sourceTable = sourceDataSet.Tables[0];

			string fieldName;
			int sortFlag;
			DataRow row;

			foreach (object o in fieldNames) 
			{
				fieldName = (string)o;
				sortFlag = 1;

				this.SplitFieldname(fieldName, out fieldName, out sortFlag);

				row = null;
				// Find searches the Fieldname primary key using the name with " DESC" removed, so
				// "Date" and "Date DESC" count as the same row.
				row = targetTable.Rows.Find(fieldName);
				if (row == null)
				{
					row = sourceTable.Rows.Find(fieldName);
					string fieldAlias = this.FieldAlias(fieldName, sortFlag);
					if (row != null) 
					{
						row["Fieldalias"] = this.FieldAlias(fieldName, sortFlag);
						row["SortFlag"] = sortFlag;

						// The values are copied into the target before Delete, because a deleted
						// row no longer exposes its current values. The alias and flag set just
						// above travel with the copy.
						targetTable.Rows.Add(row.ItemArray);
						row.Delete();
						// AcceptChanges makes the deletion final, so the row leaves the source
						// table and its bound list.
						sourceDataSet.AcceptChanges();
					}
					else
					{
						this.AddRow(targetDataSet, fieldName, fieldAlias, sortFlag);
					} // END OF if else
				} // END OF if (row == null)
			}	// END OF foreach 
		}

		/// <summary>
		/// "Date DESC" gives "Date" and -1, while "Name" gives "Name" and 1. Because the test is
		/// &gt; 0, a string that starts with " DESC" is not treated as descending.
		/// </summary>
		protected void SplitFieldname(string fullFieldName, out string fieldName, out int sortFlag)
		{
			sortFlag = 1;
			fieldName = fullFieldName;
			if (fieldName.IndexOf(" DESC") > 0)
			{
				fieldName = fieldName.Replace(" DESC", "");
				sortFlag = -1;
			}
		}

		/// <summary>
		/// The display text comes from JcContext.FieldAlias for the name. For a flag of 0 or less,
		/// a second lookup keyed "DESC" is appended.
		/// </summary>
		protected string FieldAlias(string fieldName, int sortFlag)
		{
			string descending = (sortFlag > 0) ? "" : JcContext.FieldAlias("DESC"," (absteigend)");
			string fieldAlias = JcContext.FieldAlias(fieldName, fieldName) + descending;
			return fieldAlias;
		}

		/// <summary>
		/// The values follow the column order Fieldname, Fieldalias, SortFlag. LoadDataRow updates
		/// a row whose key matches or adds a new one, and true marks it unchanged. A failure is
		/// shown as a warning and is not rethrown.
		/// </summary>
		protected void AddRow(DataSet dataSet, string fieldName, string fieldAlias, int sortFlag)
		{
			try
			{
				object[] values = new object[3];
				values[0] = fieldName;
				values[1] = fieldAlias;
				values[2] = sortFlag;
				DataTable dataTable = dataSet.Tables[0];
				dataTable.BeginLoadData();
				dataTable.LoadDataRow(values, true);
				dataTable.EndLoadData();
			}
			catch (Exception e)
			{
				JcContext.MessageBoxOkWarning("Feld " + fieldName + " konnte nicht ins DataSet geschrieben werden.\n" + e.Message);
			}
		}

		/// <summary>
		/// Builds the schema shared by both lists: the required, unique key Fieldname, the display
		/// text Fieldalias, and SortFlag as Int16, where 1 is ascending and a negative value is
		/// descending.
		/// </summary>
		protected virtual DataSet NewDataSet()
		{
			DataSet result = new DataSet();
			DataTable table = new DataTable();
			DataColumn columnFieldname = new DataColumn();
			DataColumn columnFieldAlias = new DataColumn();
			DataColumn columnSortFlag = new DataColumn();

			result.DataSetName = "DataSetDisplayFields";
			result.Locale = new System.Globalization.CultureInfo("de-DE");

			result.Tables.AddRange(new DataTable[]{table});

			columnFieldname.AllowDBNull = false;
			columnFieldname.ColumnName = "Fieldname";

			columnFieldAlias.ColumnName = "Fieldalias";

			columnSortFlag.ColumnName = "SortFlag";
			columnSortFlag.DataType = System.Type.GetType("System.Int16");
			// Rows loaded without a flag count as ascending.
			columnSortFlag.DefaultValue = 1;

			table.Columns.AddRange(new DataColumn[]{columnFieldname, columnFieldAlias, columnSortFlag});
			UniqueConstraint uClause = new UniqueConstraint(new DataColumn[]{columnFieldname}, true);
			table.Constraints.AddRange(new Constraint[]{uClause});
			// This primary key is what Rows.Find in SetFields and in the toggle handler looks up.
			table.PrimaryKey = new DataColumn[]{columnFieldname};

			table.TableName = "Table1";
			return result;
		}

		/// <summary>
		/// Called for both lists. It wires the drag-and-drop handlers and sets the same member
		/// bindings and extended multi-selection on each.
		/// </summary>
		protected void InitListBox(ListBox listBox)
		{
			listBox.MouseUp +=new MouseEventHandler(this.listBox_MouseUp);
			listBox.DragEnter +=new DragEventHandler(this.listBox_DragEnter);
			listBox.DragDrop +=new DragEventHandler(this.listBox_DragDrop);
			listBox.ValueMember = "Fieldname";
			listBox.DisplayMember = "Fieldalias";
			listBox.SelectionMode = SelectionMode.MultiExtended;
			listBox.AllowDrop = true;
		}

		private void listBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ListBox listBox = (ListBox)sender;
			if (e.Shift)
			{
				listBox.SelectionMode = SelectionMode.MultiExtended;
			}
		}

		private void listBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ListBox listBox = (ListBox)sender;
			listBox.SelectionMode = SelectionMode.MultiSimple;
		}
		
		/// <summary>
		/// Starts a drag whose data is the ListBox itself whenever something is selected. The drop
		/// handler reads it back by type.
		/// </summary>
		private void listBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ListBox listBox = (ListBox)sender;
			if (listBox.SelectedItems.Count > 0)
				this.DoDragDrop(listBox, DragDropEffects.All);
		}

		private void listBox_MouseDown2(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// warten bis feststeht, ob ein oder mehrere Elemente markiert wurden
		}

		private void listBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ListBox listBox = (ListBox)sender;
			int idx = listBox.IndexFromPoint(e.X,e.Y);
			if (idx > -1) 
			{
				if (! listBox.SelectedItems.Contains(listBox.Items[idx])) 
				{
					listBox.SetSelected(idx, true);
				}
				if (listBox.SelectedItems.Count > 0)
					this.DoDragDrop(listBox, DragDropEffects.All);
			}
		}

		private void listBox_DragEnter(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.All;
		}

		/// <summary>
		/// Only ListBox payloads are handled, and dropping a list onto itself does nothing.
		/// </summary>
		private void listBox_DragDrop(object sender, DragEventArgs e)
		{
			ListBox targetListBox = (ListBox)sender;

			IDataObject data = e.Data;
			if(data.GetDataPresent(typeof(ListBox))) 
			{
				ListBox sourceListBox = (ListBox)data.GetData(typeof(ListBox));
				if (! targetListBox.Equals(sourceListBox))
				{
					this.SwapFields(sourceListBox, targetListBox);
				}
			}
		}

		protected virtual void SwapFields(ListBox sourceListBox, ListBox targetListBox)
		{
			if (! targetListBox.Equals(sourceListBox))
			{
				ArrayList valueList = new ArrayList();
				// The target is recognised by comparing Name, so the two lists must keep different
				// names.
				int targetIndex = (targetListBox.Name==this.listBoxNotSelected.Name) ? 0 : 1;

				DataRowView rowView;
				foreach (object o in sourceListBox.SelectedItems)
				{
					rowView = (DataRowView)o;
					// The direction is written back as " DESC" so that the sort flag survives the
					// move.
					valueList.Add((string)rowView.Row["Fieldname"] + ((Convert.ToInt16(rowView.Row["SortFlag"]) < 0) ? " DESC" : ""));
				}
				this.SetFields(targetIndex, valueList);
			}
		}

		#endregion

		#region "Steuerelementsteuerung"

		private void panelTop1_Resize(object sender, System.EventArgs e)
		{
			this.OnControlResize(sender, "", true, false);
		}

		/// <summary>
		/// Marks every item and then reuses the single-move handler.
		/// </summary>
		private void buttonSwapRightAll_Click(object sender, System.EventArgs e)
		{
			for (int i=0; i<listBoxNotSelected.Items.Count; i++)
			{
				this.listBoxNotSelected.SetSelected(i, true);
			}
			this.buttonSwapRightOne_Click(sender, e);
		}

		private void buttonSwapRightOne_Click(object sender, System.EventArgs e)
		{
			if (this.listBoxNotSelected.SelectedItems.Count > 0)
			{
				this.SwapFields(this.listBoxNotSelected, this.listBoxSelected);
			}
		}

		private void buttonSwapLeftOne_Click(object sender, System.EventArgs e)
		{
			if (this.listBoxSelected.SelectedItems.Count > 0)
			{
				this.SwapFields(this.listBoxSelected, this.listBoxNotSelected);
			}
		}

		/// <summary>
		/// Mirror of buttonSwapRightAll_Click for the selected list.
		/// </summary>
		private void buttonSwapLeftAll_Click(object sender, System.EventArgs e)
		{
			for (int i=0; i<listBoxSelected.Items.Count; i++)
			{
				this.listBoxSelected.SetSelected(i, true);
			}
			this.buttonSwapLeftOne_Click(sender, e);
		}

		#endregion
	}
}
