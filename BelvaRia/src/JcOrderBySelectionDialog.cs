/*
 * Turns the field selection dialog into a sort-order editor by adding a button that flips the
 * direction of marked rows in the selected list. It inherits all list moving and string parsing,
 * so after a toggle SelectedFields returns such a field with " DESC" appended, or without it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Zusammenfassung für JcOrderBySelectionDialog.
	/// </summary>
	public class JcOrderBySelectionDialog : JcFieldSelectionDialog
	{
		private System.Windows.Forms.Button buttonToggleDirection;
		private System.ComponentModel.IContainer components;

		public JcOrderBySelectionDialog()
		{
			// This call is important for the windows Forms Designer and localization
			InitializeComponent();
		}

		/// <summary> 
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcOrderBySelectionDialog));
			this.buttonToggleDirection = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataSetNotSelected)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSetSelected)).BeginInit();
			this.panelMain.SuspendLayout();
			this.panelTop1.SuspendLayout();
			this.panelBottom1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			this.SuspendLayout();
			// 
			// labelDescription
			// 
			this.labelDescription.Name = "labelDescription";
			// 
			// labelCaptionNotSelected
			// 
			this.labelCaptionNotSelected.Name = "labelCaptionNotSelected";
			// 
			// labelCaptionSelected
			// 
			this.labelCaptionSelected.Name = "labelCaptionSelected";
			// 
			// buttonSwapRightOne
			// 
			this.buttonSwapRightOne.Name = "buttonSwapRightOne";
			// 
			// buttonSwapLeftOne
			// 
			this.buttonSwapLeftOne.Name = "buttonSwapLeftOne";
			// 
			// buttonSwapLeftAll
			// 
			this.buttonSwapLeftAll.Name = "buttonSwapLeftAll";
			// 
			// buttonSwapRightAll
			// 
			this.buttonSwapRightAll.Name = "buttonSwapRightAll";
			// 
			// panelMain
			// 
			this.panelMain.Name = "panelMain";
			// 
			// panelTop1
			// 
			this.panelTop1.Name = "panelTop1";
			// 
			// splitter1
			// 
			this.splitter1.Name = "splitter1";
			// 
			// panelBottom1
			// 
			this.panelBottom1.Name = "panelBottom1";
			// 
			// listBoxNotSelected
			// 
			this.listBoxNotSelected.Name = "listBoxNotSelected";
			// 
			// listBoxSelected
			// 
			this.listBoxSelected.Name = "listBoxSelected";
			// 
			// buttonOK
			// 
			this.buttonOK.ImageIndex = 3;
			this.buttonOK.Location = new System.Drawing.Point(8, 376);
			this.buttonOK.Name = "buttonOK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.ImageIndex = 4;
			this.buttonCancel.Location = new System.Drawing.Point(184, 376);
			this.buttonCancel.Name = "buttonCancel";
			// 
			// imageList1616
			// 
			this.imageList1616.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1616.ImageStream")));
			// 
			// imageList2424
			// 
			this.imageList2424.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2424.ImageStream")));
			// 
			// buttonToggleDirection
			// 
			this.buttonToggleDirection.Location = new System.Drawing.Point(200, 344);
			this.buttonToggleDirection.Name = "buttonToggleDirection";
			this.buttonToggleDirection.Size = new System.Drawing.Size(160, 28);
			this.buttonToggleDirection.TabIndex = 3;
			this.buttonToggleDirection.Text = "buttonToggleDirection";
			this.buttonToggleDirection.Click += new System.EventHandler(this.buttonToggleDirection_Click);
			// 
			// JcOrderBySelectionDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(370, 408);
			this.Controls.Add(this.buttonToggleDirection);
			this.Name = "JcOrderBySelectionDialog";
			this.Load += new System.EventHandler(this.JcOrderBySelectionDialog_Load);
			this.Controls.SetChildIndex(this.buttonToggleDirection, 0);
			this.Controls.SetChildIndex(this.panelMain, 0);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			((System.ComponentModel.ISupportInitialize)(this.dataSetNotSelected)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSetSelected)).EndInit();
			this.panelMain.ResumeLayout(false);
			this.panelTop1.ResumeLayout(false);
			this.panelBottom1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// This runs after the base Load handler, which was subscribed earlier in the base
		/// constructor, so the button text set here follows the one from InitTexts.
		/// </summary>
		private void JcOrderBySelectionDialog_Load(object sender, System.EventArgs e)
		{
			this.LoadControlText(this.buttonToggleDirection, "server");
		}

		protected override void InitTexts()
		{
			string txt = "Hier können Sie die aktuelle Sortierung bearbeiten.\n" +
							"Umkehren der Sortierung einzelner Spalten durch Markieren der Spalten und Klick auf \"Sortierung umkehren\"";
			this.labelDescription.Text = txt;
			
			this.labelCaptionNotSelected.Text = "Verfügbare Spalten";
			this.labelCaptionSelected.Text = "Sortieren nach";
			
			this.buttonToggleDirection.Text = "Sortierung umkehren";
			this.Text = "Sortierung bearbeiten";
		}

		/// <summary>
		/// Collects the marked names first, then flips each row's flag (1 to -1, -1 to 1) and
		/// rebuilds its alias. The final loop marks the same names again. Example: "Date" with flag
		/// 1 becomes -1, and SelectedFields then yields "Date DESC".
		/// </summary>
		private void buttonToggleDirection_Click(object sender, System.EventArgs e)
		{
			ListBox listBox;
			listBox = this.listBoxSelected;

			if (listBox.SelectedItems.Count > 0)
			{
				DataTable table = this.dataSetSelected.Tables[0];
				ArrayList markedList = new ArrayList();
				string fieldname = "";
				DataRowView rowView;

				foreach (object o in listBox.SelectedItems) 
				{
					rowView = (DataRowView)o;
					fieldname = rowView.Row["Fieldname"].ToString();
					markedList.Add(fieldname);
				}
				
				int sortFlag;
				DataRow row;
				DataRowView rView;
				for (int i=0; i<markedList.Count; i++)
				{
					fieldname = (string)markedList[i];
					row = table.Rows.Find(fieldname);
					if (row != null)
					{
						sortFlag = 1;
						// A DBNull flag is treated as unset and becomes 1 (ascending).
						if (row["SortFlag"] != null && row["SortFlag"] != DBNull.Value)
						{
							sortFlag = Convert.ToInt16(row["SortFlag"]);
							if (sortFlag > 0)	
								sortFlag = -1;
							else
								sortFlag = 1;
						}
						row["SortFlag"] = sortFlag;
						row["Fieldalias"] = this.FieldAlias(fieldname, sortFlag);
					}
				}
				if (markedList.Count > 0)
					table.AcceptChanges();

				// Marks each row by name and clears all others, so the selection matches the rows
				// that were toggled.
				for (int i=0; i<listBox.Items.Count; i++)
				{
					rView = (DataRowView)listBox.Items[i];
					fieldname = rView.Row["Fieldname"].ToString();
					if (markedList.Contains(fieldname))
						listBox.SetSelected(i, true);
					else
						listBox.SetSelected(i, false);
				}
			}
		}
	}
}
