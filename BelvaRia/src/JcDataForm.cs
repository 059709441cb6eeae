/*
 * Ties one data set, its adapter, an optional grid and an optional filter panel to commands for
 * saving, refreshing, discarding changes, clearing filters and print preview. Callers assign
 * SourceDataAdapter, SourceDataSet, SourceDBGrid and SourceFilterPanel. The command click handlers
 * then route to the virtual UpdateData, LoadData and CancelData. The toolbar is rebuilt by
 * InsertToolBarButtons when LoadLayout runs and whenever the filter panel is toggled. The form's
 * context menu is cleared and refilled each time it pops up. The grid's SaveBookmark is called
 * before, and SetBookmark after, each save or fill.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using C1.Win.C1Input;
using C1.Win.C1Command;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.Design;
using System.Collections.Specialized;


namespace BelvaRia
{
	public class JcDataForm : JcChildForm
	{
		public C1.Win.C1Command.C1Command c1CommandUpdate;
		public C1.Win.C1Command.C1Command c1CommandRefresh;
		public C1.Win.C1Command.C1Command c1CommandCancel;
		public C1.Win.C1Command.C1Command c1CommandDeleteFilter;
		public C1.Win.C1Command.C1ToolBar c1ToolBar1;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkUpdate;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkRefresh;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkCancel;
		public C1.Win.C1Command.C1Command c1CommandPrintPreview;
		private C1.Win.C1Command.C1CommandLink c1CommandLink1;
		private C1.Win.C1Command.C1CommandLink c1CommandLink2;
		private C1.Win.C1Command.C1CommandLink c1CommandLinkContextCancel;
		private C1.Win.C1Command.C1CommandLink c1CommandLink3;
		public C1.Win.C1Input.C1DbNavigator c1DbNavigator1;
		public C1.Win.C1Command.C1Command c1CommandEditSourceFilter;
		public C1.Win.C1Command.C1Command c1CommandApplySourceFilter;
		public C1.Win.C1Command.C1Command c1CommandDeleteSourceFilter;
		protected System.Windows.Forms.ImageList imageListNavBar;
		
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// UpdateData and LoadData use this adapter without a null check, so it must be assigned
		/// before either runs.
		/// </summary>
		private JcDataAdapter sourceDataAdapter = null;

		/// <summary>
		/// Assigned only through the SourceDataSet setter, which also binds the navigator.
		/// </summary>
		private DataSet sourceDataSet = null;

		/// <summary>
		/// Optional; every member that uses it checks for null first.
		/// </summary>
		protected JcDbGrid sourceDBGrid = null;

		/// <summary>
		/// When set, InsertToolBarButtons switches the toolbar between filter-editing commands and
		/// data commands according to its Visible state.
		/// </summary>
		private JcFilterPanel sourceFilterPanel = null;

		public JcDataForm()
		{
			InitializeComponent();
			// The handler clears the menu before refilling it, so the entries reflect the form's
			// state at each popup.
			this.c1ContextMenuForm.Popup += new EventHandler(c1ContextMenuForm_Popup);
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcDataForm));
            this.c1CommandUpdate = new C1.Win.C1Command.C1Command();
            this.c1CommandRefresh = new C1.Win.C1Command.C1Command();
            this.c1CommandCancel = new C1.Win.C1Command.C1Command();
            this.c1ToolBar1 = new C1.Win.C1Command.C1ToolBar();
            this.c1CommandLinkUpdate = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkRefresh = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkCancel = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandDeleteFilter = new C1.Win.C1Command.C1Command();
            this.c1CommandLink1 = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLink2 = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLink3 = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandLinkContextCancel = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandPrintPreview = new C1.Win.C1Command.C1Command();
            this.c1DbNavigator1 = new C1.Win.C1Input.C1DbNavigator();
            this.imageListNavBar = new System.Windows.Forms.ImageList(this.components);
            this.c1CommandEditSourceFilter = new C1.Win.C1Command.C1Command();
            this.c1CommandApplySourceFilter = new C1.Win.C1Command.C1Command();
            this.c1CommandDeleteSourceFilter = new C1.Win.C1Command.C1Command();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1DbNavigator1)).BeginInit();
            this.SuspendLayout();
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Commands.Add(this.c1CommandUpdate);
            this.c1CommandHolder1.Commands.Add(this.c1CommandRefresh);
            this.c1CommandHolder1.Commands.Add(this.c1CommandCancel);
            this.c1CommandHolder1.Commands.Add(this.c1CommandDeleteFilter);
            this.c1CommandHolder1.Commands.Add(this.c1CommandPrintPreview);
            this.c1CommandHolder1.Commands.Add(this.c1CommandEditSourceFilter);
            this.c1CommandHolder1.Commands.Add(this.c1CommandApplySourceFilter);
            this.c1CommandHolder1.Commands.Add(this.c1CommandDeleteSourceFilter);
            this.c1CommandHolder1.ImageTransparentColor = System.Drawing.Color.White;
            // 
            // c1CommandClose
            // 
            this.c1CommandClose.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandClose.Image")));
            // 
            // imageList1616
            // 
            this.imageList1616.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1616.ImageStream")));
            // 
            // imageList2424
            // 
            this.imageList2424.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2424.ImageStream")));
            // 
            // c1CommandUpdate
            // 
            this.c1CommandUpdate.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandUpdate.Image")));
            this.c1CommandUpdate.Name = "c1CommandUpdate";
            this.c1CommandUpdate.Text = "Speichern";
            this.c1CommandUpdate.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandUpdate_Click);
            // 
            // c1CommandRefresh
            // 
            this.c1CommandRefresh.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandRefresh.Image")));
            this.c1CommandRefresh.Name = "c1CommandRefresh";
            this.c1CommandRefresh.Text = "Aktualisieren";
            this.c1CommandRefresh.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandRefresh_Click);
            // 
            // c1CommandCancel
            // 
            this.c1CommandCancel.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandCancel.Image")));
            this.c1CommandCancel.Name = "c1CommandCancel";
            this.c1CommandCancel.Text = "Änderungen verwerfen";
            this.c1CommandCancel.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandCancel_Click);
            // 
            // c1ToolBar1
            // 
            this.c1ToolBar1.AutoSize = false;
            this.c1ToolBar1.BackColor = System.Drawing.SystemColors.Control;
            this.c1ToolBar1.CommandHolder = null;
            this.c1ToolBar1.CommandLinks.Add(this.c1CommandLinkUpdate);
            this.c1ToolBar1.CommandLinks.Add(this.c1CommandLinkRefresh);
            this.c1ToolBar1.CommandLinks.Add(this.c1CommandLinkCancel);
            this.c1ToolBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.c1ToolBar1.Location = new System.Drawing.Point(0, 0);
            this.c1ToolBar1.Movable = false;
            this.c1ToolBar1.Name = "c1ToolBar1";
            this.c1ToolBar1.Size = new System.Drawing.Size(687, 24);
            this.c1ToolBar1.Text = "c1ToolBar1";
            // 
            // c1CommandLinkUpdate
            // 
            this.c1CommandLinkUpdate.ButtonLook = C1.Win.C1Command.ButtonLookFlags.TextAndImage;
            this.c1CommandLinkUpdate.Command = this.c1CommandUpdate;
            this.c1CommandLinkUpdate.ToolTipText = "Änderungen speichern";
            // 
            // c1CommandLinkRefresh
            // 
            this.c1CommandLinkRefresh.ButtonLook = C1.Win.C1Command.ButtonLookFlags.TextAndImage;
            this.c1CommandLinkRefresh.Command = this.c1CommandRefresh;
            this.c1CommandLinkRefresh.OwnerDraw = true;
            // 
            // c1CommandLinkCancel
            // 
            this.c1CommandLinkCancel.ButtonLook = C1.Win.C1Command.ButtonLookFlags.TextAndImage;
            this.c1CommandLinkCancel.Command = this.c1CommandCancel;
            // 
            // c1CommandDeleteFilter
            // 
            this.c1CommandDeleteFilter.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandDeleteFilter.Image")));
            this.c1CommandDeleteFilter.Name = "c1CommandDeleteFilter";
            this.c1CommandDeleteFilter.Text = "Filter löschen";
            this.c1CommandDeleteFilter.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandDeleteFilter_Click);
            // 
            // c1CommandLink2
            // 
            this.c1CommandLink2.Command = this.c1CommandCancel;
            // 
            // c1CommandLink3
            // 
            this.c1CommandLink3.Command = this.c1CommandRefresh;
            // 
            // c1CommandPrintPreview
            // 
            this.c1CommandPrintPreview.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandPrintPreview.Image")));
            this.c1CommandPrintPreview.Name = "c1CommandPrintPreview";
            this.c1CommandPrintPreview.Text = "Druckansicht";
            this.c1CommandPrintPreview.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandPrintPreview_Click);
            // 
            // c1DbNavigator1
            // 
            this.c1DbNavigator1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.c1DbNavigator1.ButtonSize = new System.Drawing.Size(16, 16);
            this.c1DbNavigator1.ButtonToolTips.Content = new string[] {
        "Edit:Datensatz bearbeiten",
        "Delete:Datensatz löschen",
        "Add:Neu",
        "Last:Zum letzten Datensatz",
        "Next:Zum nächsten Datensatz",
        "Previous:Zum vorigen Datensatz",
        "First:Zum ersten Datensatz"};
            this.c1DbNavigator1.ImageList = this.imageListNavBar;
            this.c1DbNavigator1.Location = new System.Drawing.Point(0, 376);
            this.c1DbNavigator1.Name = "c1DbNavigator1";
            this.c1DbNavigator1.Size = new System.Drawing.Size(368, 24);
            this.c1DbNavigator1.TabIndex = 3;
            this.c1DbNavigator1.UIStrings.Content = new string[] {
        "(empty):(leer)",
        "Confirmation:Bestätigung",
        "(inactive):(inaktiv)",
        "Row`::Datensatz:",
        "of {0}:von {0}",
        "Do you want to delete the row?:Soll der Datensatz wirklich gelöscht werden?"};
            // 
            // imageListNavBar
            // 
            this.imageListNavBar.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageListNavBar.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListNavBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListNavBar.ImageStream")));
            this.imageListNavBar.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // c1CommandEditSourceFilter
            // 
            this.c1CommandEditSourceFilter.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandEditSourceFilter.Image")));
            this.c1CommandEditSourceFilter.Name = "c1CommandEditSourceFilter";
            this.c1CommandEditSourceFilter.Text = "Quellfilter bearbeiten";
            this.c1CommandEditSourceFilter.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandEditSourceFilter_Click);
            // 
            // c1CommandApplySourceFilter
            // 
            this.c1CommandApplySourceFilter.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandApplySourceFilter.Image")));
            this.c1CommandApplySourceFilter.Name = "c1CommandApplySourceFilter";
            this.c1CommandApplySourceFilter.Text = "Quellfilter anwenden";
            this.c1CommandApplySourceFilter.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandApplySourceFilter_Click);
            // 
            // c1CommandDeleteSourceFilter
            // 
            this.c1CommandDeleteSourceFilter.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandDeleteSourceFilter.Image")));
            this.c1CommandDeleteSourceFilter.Name = "c1CommandDeleteSourceFilter";
            this.c1CommandDeleteSourceFilter.Text = "Quellfilter löschen";
            this.c1CommandDeleteSourceFilter.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandDeleteSourceFilter_Click);
            // 
            // JcDataForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuForm);
            this.ClientSize = new System.Drawing.Size(687, 405);
            this.Controls.Add(this.c1DbNavigator1);
            this.Controls.Add(this.c1ToolBar1);
            this.Name = "JcDataForm";
            this.Text = "JcDataForm";
            this.Load += new System.EventHandler(this.JcDataForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1DbNavigator1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		public JcDataAdapter SourceDataAdapter
		{
			get
			{ return sourceDataAdapter; }

			set
			{ sourceDataAdapter = value; }
		}

		public virtual DataSet SourceDataSet
		{
			get
			{ return sourceDataSet; }

			set
			{ 
				//sourcedataset muss in c1nav gebindet werden damit die navigation funktioniert
				c1DbNavigator1.DataSource = value.Tables[0];
				if (value.Tables[0].DefaultView.Sort == "")
					this.SetOrderByFields(value.Tables[0]);
				sourceDataSet = value; 
			}
		}

		public JcDbGrid SourceDBGrid
		{
			get
			{ return this.sourceDBGrid; }

			set
			{ this.sourceDBGrid = value; }
		}

		public JcFilterPanel SourceFilterPanel
		{
			get
			{ return sourceFilterPanel; }

			set
			{ sourceFilterPanel = value; }
		}

		private void JcDataForm_Load(object sender, System.EventArgs e)
		{
			// Convert.ToBoolean throws FormatException on text other than true/false. The catch
			// shows the message, and AllowPrintview keeps its previous value. Example: a
			// configured "false" yields false, which hides print preview in both the toolbar and
			// the grid menu.
			try
			{
				JcContext.SetStatus(" ");
				AllowPrintview = Convert.ToBoolean(JcContext.ClientConfig("AllowPrintview", "true")); 
			}
			catch (Exception exp)
			{
				JcContext.MessageBoxOkError(exp.Message);
			}
		}

        /// <summary>
        /// Empty hook with no caller shown here; overriding forms supply the behaviour.
        /// </summary>
        protected virtual void SetEditPermissions(bool allowUpdate, bool allowDelete, bool allowAddNew)
        {
        }

		public override void LoadLayout()
		{
			base.LoadLayout ();
			// Runs after the base layout has loaded, so the toolbar reflects the panel and grid
			// properties as they stand at that point.
			this.InsertToolBarButtons();
		}

		/// <summary>
		/// used by subforms
		/// </summary>
		/// <param name="filters"></param>
		/// <param name="deleteFirst"></param>
		public void SetFilter(NameValueCollection filters, bool deleteFirst)
		{
			// Forwards to the grid's own SetFilter; without a grid the call does nothing.
			if (this.SourceDBGrid != null)
			{
				JcDbGrid grid = (JcDbGrid)this.SourceDBGrid;
				grid.SetFilter(filters, deleteFirst);
			}
		}

		/// <summary>
		/// Datenzeilen aktualisieren. 
		/// </summary>
		protected virtual int UpdateData()
		{
			// Before saving, the current edit is committed through the form's BindingContext, so a
			// row still being edited is part of the Update. The binding is keyed by data set and
			// SourceTable when SourceTable is non-empty, otherwise by the data set alone. The
			// method returns the row count reported by the adapter's Update.
			int numRowsUpdated = 0;

			if (this.SourceDBGrid != null)
				this.SourceDBGrid.SaveBookmark();

			//aktuellen Datensatz beenden
			if (SourceDataAdapter.SourceTable != "")
				this.BindingContext[SourceDataSet, SourceDataAdapter.SourceTable].EndCurrentEdit();
			else
				this.BindingContext[SourceDataSet].EndCurrentEdit();
			
			//Datensätze speichern
			numRowsUpdated = SourceDataAdapter.Update(SourceDataSet);
			
			// After a save returns, the grid's Dirty flag is cleared and its bookmark restored. If
			// Update throws, neither happens.
			if (this.SourceDBGrid != null)
			{
				this.SourceDBGrid.Dirty = false;
				this.SourceDBGrid.SetBookmark();
			}
			return numRowsUpdated;
		}

		/// <summary>
		/// default implementation for sourceDataAdapter.Fill(SourceDataSet)
		/// override this if rows not filled in bulk by primary key
		/// </summary>
		public virtual void LoadData()
		{
			if (this.SourceDBGrid != null)
				this.SourceDBGrid.SaveBookmark();
			// Fills the existing data set object in place rather than assigning a new one, so the
			// navigator binding made in the SourceDataSet setter stays valid.
			DataSet sourceDataSet = this.SourceDataSet; 
			SourceDataAdapter.Fill(sourceDataSet);
			if (this.SourceDBGrid != null)
			{
				// Both DataChanged and Dirty are reset, because a fresh fill leaves nothing
				// pending.
				this.SourceDBGrid.DataChanged = false;
				this.SourceDBGrid.Dirty = false;
				this.SourceDBGrid.SetBookmark();
			}
		}

		/// <summary>
		/// default implementation discards changes
		/// </summary>
		protected virtual void CancelData()
		{
			// Reverts every table to its last accepted state in memory; the adapter is not called.
			SourceDataSet.RejectChanges();
		}

		/// <summary>
		/// Toolbar und Menu für DataForm
		/// </summary>
		protected virtual void InsertDataMenu(C1.Win.C1Command.C1CommandMenu menu)
		{
            JcLib.InsertMenuCommand(menu, c1CommandRefresh, true);
            // Refresh is always added. Cancel and save are added only when the form is editable
            // and changes are not saved automatically.
            if (this.IsEditable() && !AutoUpdate)
			{
				JcLib.InsertMenuCommand(menu, c1CommandCancel, false);
				JcLib.InsertMenuCommand(menu, c1CommandUpdate, false);

			}
		}

		/// <summary>
		/// Toolbar Commands
		/// </summary>
		protected virtual void InsertToolBarButtons()
		{
			// Cleared first so that repeated calls from LoadLayout and ToggleFilter don't stack
			// duplicate buttons. With a visible panel only delete and apply source filter appear.
			// With a hidden panel, edit source filter appears together with the data commands.
			// With no panel, only the data commands appear.
			this.c1ToolBar1.CommandLinks.Clear();
			bool hasSourceFilterPanel = false;
			if (this.SourceFilterPanel != null)
			{
				if (this.SourceFilterPanel.Visible)
				{
					hasSourceFilterPanel = true;
					JcLib.InsertToolBarCommand(this.c1ToolBar1, this.c1CommandDeleteSourceFilter);
					JcLib.InsertToolBarCommand(this.c1ToolBar1, this.c1CommandApplySourceFilter);
				}
				else
				{
					JcLib.InsertToolBarCommand(this.c1ToolBar1, this.c1CommandEditSourceFilter);
				}
			}
			if (!hasSourceFilterPanel)
			{
				JcLib.InsertToolBarCommand(this.c1ToolBar1, this.c1CommandRefresh, 999);

				if (this.IsEditable() && !AutoUpdate)
				{
					JcLib.InsertToolBarCommand(this.c1ToolBar1, this.c1CommandUpdate, 999);
				}
				if (this.SourceDBGrid != null && this.AllowPrintview)
				{
					JcLib.InsertToolBarCommand(this.c1ToolBar1, this.c1CommandPrintPreview, 999);
				}
			}
		}

		protected void Grid_InsertContextMenu(object sender, BelvaRia.MenuEventArgs e)
		{
			// Senders other than JcDbGrid are ignored.
			if (sender is JcDbGrid)
			{
				JcDbGrid grid = (JcDbGrid)sender;
				this.InsertGridContextMenu(grid, e.Menu);
			}
		}

		protected virtual void InsertGridContextMenu(JcDbGrid grid, C1.Win.C1Command.C1CommandMenu menu)
		{
			// Both links go in at index 0, so when both apply the menu starts with delete filter,
			// then print preview, then the previous entries.
			if (this.SourceDBGrid != null && this.AllowPrintview)
			{
				C1.Win.C1Command.C1CommandLink cl = new C1.Win.C1Command.C1CommandLink(this.c1CommandPrintPreview);
				menu.CommandLinks.Insert(0, cl);
			}
			if (grid.AllowFilter)
			{
				C1.Win.C1Command.C1CommandLink cl = new C1.Win.C1Command.C1CommandLink(this.c1CommandDeleteFilter);
				menu.CommandLinks.Insert(0, cl);
			}
			this.InsertDataMenu(menu);
		}

		protected virtual void InsertGridDefaults(JcDbGrid grid)
		{
		}

		private void c1CommandUpdate_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			UpdateData();
		}

		private void c1CommandRefresh_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
            LoadData();
		}

		private void c1CommandCancel_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			CancelData();
		}


		protected virtual void c1CommandDeleteFilter_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			JcDbGrid grid = this.SourceDBGrid;
			if (grid != null)
			{
				grid.DeleteFilter();
			}
		}

		private void c1TrueDBGrid1_UpdateRequired(object sender, System.EventArgs e)
		{
			UpdateData();
		}

		/// <summary>
		/// InsertContextMenu is the form's own menu builder; the list is rebuilt on each popup.
		/// </summary>
		private void c1ContextMenuForm_Popup(object sender, System.EventArgs e)
		{
			C1.Win.C1Command.C1CommandMenu cm = this.c1ContextMenuForm;
			cm.CommandLinks.Clear();
			this.InsertContextMenu(cm);
		}

		private void c1CommandPrintPreview_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			JcDbGrid grid = this.SourceDBGrid;
			if (grid != null)
			{
				// The form caption is passed as the print title.
				grid.PreviewPrint(this.Text);
			}
		}

		private void c1CommandEditSourceFilter_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			this.ToggleFilter(true);
		}

		private void c1CommandApplySourceFilter_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			this.ToggleFilter(false);
		}

		protected virtual void ToggleFilter(bool editMode)
		{
			if (this.SourceFilterPanel != null)
			{
				// Layout is suspended so that the panel, grid and toolbar changes are applied
				// together.
				base.SuspendLayout();
				try
				{
					this.SourceFilterPanel.Visible = editMode;
					// Must come after the Visible change, because InsertToolBarButtons chooses its
					// buttons from the panel's Visible state.
					this.InsertToolBarButtons();
					if (!editMode)
					{
						// Leaving edit mode reloads the data, so the filter entered takes effect.
						this.LoadData();
					}
				}
				finally
				{
					// Set in finally, so the grid reappears and layout resumes even if LoadData
					// throws.
					if (this.SourceDBGrid != null)
					{
						this.SourceDBGrid.Visible = !editMode;
					}
					base.ResumeLayout();
				}
			}
		}

		private void c1CommandDeleteSourceFilter_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			// Only empties the filter controls; the data is reloaded when the filter is applied.
			this.SourceFilterPanel.Clear();
		}

	}
}
