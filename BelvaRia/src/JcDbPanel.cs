/*
 * Data-bound panel control that ties a DataSet to a JcDataAdapter and an optional JcFilterControl.
 * It loads and saves the data and builds its toolbar, edit, view and context menus from a fixed
 * set of command objects. LoadData and UpdateData wrap the adapter call with the BeforeLoadData
 * and AfterLoadData hooks and keep the Dirty flag in step. InitDataAdapter hooks the adapter's
 * events, so the filter control supplies the where clause and the panel raises PanelFilled and
 * PanelUpdated. Menus are cleared and rebuilt on every popup: while the filter control is visible
 * they show filter commands instead of data commands, and item-specific entries come from the data
 * object of the current row. SourceDataSet, SourceDataAdapter and SourceFilterControl must be set
 * before InitDataAdapter and InitFilterControl run, because those methods throw when their target
 * is missing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using BelvaRia.Styles;
using C1.Win.C1Command;

namespace BelvaRia
{
    /// <summary>
    /// Adds no visible child controls of its own, only command components. Data binding, printing,
    /// export and per-row data objects are left to virtual members that are empty or return null
    /// here.
    /// </summary>
    public class JcDbPanel : JcControl
    {
        /// <summary>
        /// Owns every command and menu below, so they share one look and feel; SetAppStyle replaces
        /// the designer's Office2003 setting at runtime.
        /// </summary>
        public C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
        /// <summary>
        /// Its links are cleared and rebuilt by InsertContextMenu on every Popup, so nothing added
        /// to it at design time survives an opening.
        /// </summary>
        public C1.Win.C1Command.C1ContextMenu c1ContextMenuPanel;
        private C1.Win.C1Command.C1Command c1CommandUpdate;
        private C1.Win.C1Command.C1Command c1CommandRefresh;
        private C1.Win.C1Command.C1Command c1CommandCancel;
        private C1.Win.C1Command.C1Command c1CommandDeleteFilter;
        private C1.Win.C1Command.C1Command c1CommandPrintPreview;
        private C1.Win.C1Command.C1Command c1CommandEditSourceFilter;
        private C1.Win.C1Command.C1Command c1CommandApplySourceFilter;
        private C1.Win.C1Command.C1Command c1CommandDeleteSourceFilter;
        private C1.Win.C1Command.C1Command c1CommandCopy;
        private C1.Win.C1Command.C1Command c1CommandPaste;
        /// <summary>
        /// The designer gives it one placeholder link. At runtime it holds either the dummy command
        /// (while closed) or the real edit commands (while open).
        /// </summary>
        public C1.Win.C1Command.C1CommandMenu c1CommandMenuEdit;
        private C1.Win.C1Command.C1CommandLink c1CommandLink1;
        private C1.Win.C1Command.C1Command c1CommandDelete;
        /// <summary>
        /// Has no click handler. InsertDummyCommand puts it into the edit and view dropdowns as
        /// their only item between openings.
        /// </summary>
        private C1.Win.C1Command.C1Command c1CommandDummy;
        private C1.Win.C1Command.C1Command c1CommandCopy2;
        private C1.Win.C1Command.C1Command c1CommandPaste2;
        private C1.Win.C1Command.C1Command c1CommandExport;
        private C1.Win.C1Command.C1CommandMenu c1CommandMenuView;
        private C1.Win.C1Command.C1CommandLink c1CommandLink2;
        private C1.Win.C1Command.C1Command c1CommandExportToExcel;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set true by the ControlChanged event of any data panel passed to InitDataPanel; set
        /// false after a load or an error-free save.
        /// </summary>
        private bool dirty;
        private bool allowExport;
        private DataSet sourceDataSet;
        private JcDataAdapter sourceDataAdapter;
        private JcFilterControl sourceFilterControl;
        /// <summary>
        /// Read only by LoadDefaultView, and only before the first load; after that the current
        /// visibility of the filter control decides.
        /// </summary>
        private bool loadInFilterMode;
        /// <summary>
        /// Set true at the end of each LoadDefaultView call, whichever branch it took.
        /// </summary>
        private bool isLoaded;
        private bool allowCopy;
        private bool allowPaste;
        private bool allowCopy2;
        private bool allowPaste2;
        private bool allowExcelExport;
        /// <summary>
        /// When true, the filter values of a JcFilterControlContainer are saved and loaded together
        /// with its layout.
        /// </summary>
        private bool filterFromSettings;
        /// <summary>
        /// Null means SubnodesDataTable falls back to SourceDataTable.
        /// </summary>
        private DataTable subnodesDataTable;
        private bool groupSubnodes;
        /// <summary>
        /// When true, the context menu leaves out the Save command; the toolbar ignores this flag.
        /// </summary>
        private bool autoUpdate = true;
        private bool allowInsert = true;
        private bool allowDelete = true;
        private bool allowUpdate = true;
        private bool allowDragDrop = true;
        /// <summary>
        /// When true, every LoadDefaultView call outside filter mode reloads; when false, only the
        /// first call does.
        /// </summary>
        private bool alwaysReload = true;
        /// <summary>
        /// Stays empty until UiHash is first read outside design mode, then holds that value for
        /// the panel's lifetime.
        /// </summary>
        private string uiHash = "";
        private string panelCaption = "";
        private string panelBaseCaption = "";
        private string panelCaptionSuffix = "";
        private bool allowPrintview = true;
        private bool allowEditMenu = true;
        private bool allowViewMenu = true;
        /// <summary>
        /// Fallback entries used when no data object exists for the current row (DataObject()
        /// returns null).
        /// </summary>
        private JcC1CommandCollection nullObjectMenuCommands = new JcC1CommandCollection();
        /// <summary>
        /// InitializeJcControl fills this and ContextEditMenuCommands with the delete, copy and
        /// paste commands allowed at that moment.
        /// </summary>
        private JcC1CommandCollection editMenuCommands = new JcC1CommandCollection();
        private JcC1CommandCollection viewMenuCommands = new JcC1CommandCollection();
        private JcC1CommandCollection contextEditMenuCommands = new JcC1CommandCollection();
        private JcC1CommandCollection contextViewMenuCommands = new JcC1CommandCollection();

        /// <summary>
        /// Only creates the designer components. Menu events, command texts and click handlers for
        /// copy, paste and export are wired later in InitializeJcControl.
        /// </summary>
        public JcDbPanel()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates all commands, registers each with c1CommandHolder1 and loads their images from
        /// the resources. Copy, paste and export commands get no text or click handler here;
        /// InitializeJcControl adds them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JcDbPanel));
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.c1ContextMenuPanel = new C1.Win.C1Command.C1ContextMenu();
            this.c1CommandUpdate = new C1.Win.C1Command.C1Command();
            this.c1CommandRefresh = new C1.Win.C1Command.C1Command();
            this.c1CommandCancel = new C1.Win.C1Command.C1Command();
            this.c1CommandDeleteFilter = new C1.Win.C1Command.C1Command();
            this.c1CommandPrintPreview = new C1.Win.C1Command.C1Command();
            this.c1CommandEditSourceFilter = new C1.Win.C1Command.C1Command();
            this.c1CommandApplySourceFilter = new C1.Win.C1Command.C1Command();
            this.c1CommandDeleteSourceFilter = new C1.Win.C1Command.C1Command();
            this.c1CommandMenuEdit = new C1.Win.C1Command.C1CommandMenu();
            this.c1CommandLink1 = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandDelete = new C1.Win.C1Command.C1Command();
            this.c1CommandDummy = new C1.Win.C1Command.C1Command();
            this.c1CommandCopy = new C1.Win.C1Command.C1Command();
            this.c1CommandPaste = new C1.Win.C1Command.C1Command();
            this.c1CommandCopy2 = new C1.Win.C1Command.C1Command();
            this.c1CommandPaste2 = new C1.Win.C1Command.C1Command();
            this.c1CommandExport = new C1.Win.C1Command.C1Command();
            this.c1CommandMenuView = new C1.Win.C1Command.C1CommandMenu();
            this.c1CommandLink2 = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandExportToExcel = new C1.Win.C1Command.C1Command();
            ((System.ComponentModel.ISupportInitialize) (this.c1CommandHolder1)).BeginInit();
            this.SuspendLayout();
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Commands.Add(this.c1ContextMenuPanel);
            this.c1CommandHolder1.Commands.Add(this.c1CommandUpdate);
            this.c1CommandHolder1.Commands.Add(this.c1CommandRefresh);
            this.c1CommandHolder1.Commands.Add(this.c1CommandCancel);
            this.c1CommandHolder1.Commands.Add(this.c1CommandDeleteFilter);
            this.c1CommandHolder1.Commands.Add(this.c1CommandPrintPreview);
            this.c1CommandHolder1.Commands.Add(this.c1CommandEditSourceFilter);
            this.c1CommandHolder1.Commands.Add(this.c1CommandApplySourceFilter);
            this.c1CommandHolder1.Commands.Add(this.c1CommandDeleteSourceFilter);
            this.c1CommandHolder1.Commands.Add(this.c1CommandMenuEdit);
            this.c1CommandHolder1.Commands.Add(this.c1CommandDelete);
            this.c1CommandHolder1.Commands.Add(this.c1CommandDummy);
            this.c1CommandHolder1.Commands.Add(this.c1CommandCopy);
            this.c1CommandHolder1.Commands.Add(this.c1CommandPaste);
            this.c1CommandHolder1.Commands.Add(this.c1CommandCopy2);
            this.c1CommandHolder1.Commands.Add(this.c1CommandPaste2);
            this.c1CommandHolder1.Commands.Add(this.c1CommandExport);
            this.c1CommandHolder1.Commands.Add(this.c1CommandMenuView);
            this.c1CommandHolder1.Commands.Add(this.c1CommandExportToExcel);
            this.c1CommandHolder1.LookAndFeel = C1.Win.C1Command.LookAndFeelEnum.Office2003;
            this.c1CommandHolder1.Owner = this;
            // 
            // c1ContextMenuPanel
            // 
            this.c1ContextMenuPanel.Name = "c1ContextMenuPanel";
            // 
            // c1CommandUpdate
            // 
            this.c1CommandUpdate.Image = ((System.Drawing.Image) (resources.GetObject("c1CommandUpdate.Image")));
            this.c1CommandUpdate.Name = "c1CommandUpdate";
            this.c1CommandUpdate.Text = "Speichern";
            this.c1CommandUpdate.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandUpdate_Click);
            // 
            // c1CommandRefresh
            // 
            this.c1CommandRefresh.Image = ((System.Drawing.Image) (resources.GetObject("c1CommandRefresh.Image")));
            this.c1CommandRefresh.Name = "c1CommandRefresh";
            this.c1CommandRefresh.Text = "Aktualisieren";
            this.c1CommandRefresh.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandRefresh_Click);
            // 
            // c1CommandCancel
            // 
            this.c1CommandCancel.Image = ((System.Drawing.Image) (resources.GetObject("c1CommandCancel.Image")));
            this.c1CommandCancel.Name = "c1CommandCancel";
            this.c1CommandCancel.Text = "Änderungen verwerfen";
            this.c1CommandCancel.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandCancel_Click);
            // 
            // c1CommandDeleteFilter
            // 
            this.c1CommandDeleteFilter.Image = ((System.Drawing.Image) (resources.GetObject("c1CommandDeleteFilter.Image")));
            this.c1CommandDeleteFilter.Name = "c1CommandDeleteFilter";
            this.c1CommandDeleteFilter.Text = "Filter löschen";
            this.c1CommandDeleteFilter.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandDeleteFilter_Click);
            // 
            // c1CommandPrintPreview
            // 
            this.c1CommandPrintPreview.Image = ((System.Drawing.Image) (resources.GetObject("c1CommandPrintPreview.Image")));
            this.c1CommandPrintPreview.Name = "c1CommandPrintPreview";
            this.c1CommandPrintPreview.Text = "Druckansicht";
            this.c1CommandPrintPreview.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandPrintPreview_Click);
            // 
            // c1CommandEditSourceFilter
            // 
            this.c1CommandEditSourceFilter.Image = ((System.Drawing.Image) (resources.GetObject("c1CommandEditSourceFilter.Image")));
            this.c1CommandEditSourceFilter.Name = "c1CommandEditSourceFilter";
            this.c1CommandEditSourceFilter.Text = "Quellfilter bearbeiten";
            this.c1CommandEditSourceFilter.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandEditSourceFilter_Click);
            // 
            // c1CommandApplySourceFilter
            // 
            this.c1CommandApplySourceFilter.Image = ((System.Drawing.Image) (resources.GetObject("c1CommandApplySourceFilter.Image")));
            this.c1CommandApplySourceFilter.Name = "c1CommandApplySourceFilter";
            this.c1CommandApplySourceFilter.Text = "Quellfilter anwenden";
            this.c1CommandApplySourceFilter.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandApplySourceFilter_Click);
            // 
            // c1CommandDeleteSourceFilter
            // 
            this.c1CommandDeleteSourceFilter.Image = ((System.Drawing.Image) (resources.GetObject("c1CommandDeleteSourceFilter.Image")));
            this.c1CommandDeleteSourceFilter.Name = "c1CommandDeleteSourceFilter";
            this.c1CommandDeleteSourceFilter.Text = "Quellfilter löschen";
            this.c1CommandDeleteSourceFilter.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandDeleteSourceFilter_Click);
            // 
            // c1CommandMenuEdit
            // 
            this.c1CommandMenuEdit.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
                this.c1CommandLink1});
            this.c1CommandMenuEdit.Name = "c1CommandMenuEdit";
            this.c1CommandMenuEdit.Text = "Bearbeiten";
            // 
            // c1CommandLink1
            // 
            this.c1CommandLink1.Text = "New Command";
            // 
            // c1CommandDelete
            // 
            this.c1CommandDelete.Image = ((System.Drawing.Image) (resources.GetObject("c1CommandDelete.Image")));
            this.c1CommandDelete.Name = "c1CommandDelete";
            this.c1CommandDelete.Text = "Löschen";
            this.c1CommandDelete.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandDelete_Click);
            // 
            // c1CommandDummy
            // 
            this.c1CommandDummy.Name = "c1CommandDummy";
            this.c1CommandDummy.Text = "Dummy-Command";
            // 
            // c1CommandCopy
            // 
            this.c1CommandCopy.Image = ((System.Drawing.Image) (resources.GetObject("c1CommandCopy.Image")));
            this.c1CommandCopy.Name = "c1CommandCopy";
            // 
            // c1CommandPaste
            // 
            this.c1CommandPaste.Image = ((System.Drawing.Image) (resources.GetObject("c1CommandPaste.Image")));
            this.c1CommandPaste.Name = "c1CommandPaste";
            // 
            // c1CommandCopy2
            // 
            this.c1CommandCopy2.Image = ((System.Drawing.Image) (resources.GetObject("c1CommandCopy2.Image")));
            this.c1CommandCopy2.Name = "c1CommandCopy2";
            // 
            // c1CommandPaste2
            // 
            this.c1CommandPaste2.Image = ((System.Drawing.Image) (resources.GetObject("c1CommandPaste2.Image")));
            this.c1CommandPaste2.Name = "c1CommandPaste2";
            // 
            // c1CommandExport
            // 
            this.c1CommandExport.Image = ((System.Drawing.Image) (resources.GetObject("c1CommandExport.Image")));
            this.c1CommandExport.Name = "c1CommandExport";
            // 
            // c1CommandMenuView
            // 
            this.c1CommandMenuView.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
                this.c1CommandLink2});
            this.c1CommandMenuView.Name = "c1CommandMenuView";
            this.c1CommandMenuView.Text = "Ansicht";
            // 
            // c1CommandLink2
            // 
            this.c1CommandLink2.Text = "New Command";
            // 
            // c1CommandExportToExcel
            // 
            this.c1CommandExportToExcel.Image = ((System.Drawing.Image) (resources.GetObject("c1CommandExportToExcel.Image")));
            this.c1CommandExportToExcel.Name = "c1CommandExportToExcel";
            this.c1CommandExportToExcel.Text = "Ausgabe nach Excel";
            // 
            // JcDbPanel
            // 
            this.Name = "JcDbPanel";
            this.Size = new System.Drawing.Size(469, 357);
            ((System.ComponentModel.ISupportInitialize) (this.c1CommandHolder1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Virtual so derived panels can react to the change, for example to update a caption; the
        /// base only stores it.
        /// </summary>
        public virtual bool Dirty
        {
            set { dirty = value; }
            get { return dirty; }
        }

        public bool AutoUpdate
        {
            get { return autoUpdate; }
            set { autoUpdate = value; }
        }

        /// <summary>
        /// May be forced to false by the SourceDataAdapter setter when the adapter cannot insert.
        /// </summary>
        public virtual bool AllowInsert
        {
            get { return allowInsert; }

            set { allowInsert = value; }
        }

        /// <summary>
        /// Decides at InitializeJcControl time whether Delete appears in the menus. It is checked
        /// again in the delete click handler and in DeleteData, so clearing it later blocks
        /// deleting even though the menu entry stays.
        /// </summary>
        public virtual bool AllowDelete
        {
            get { return allowDelete; }
            set { allowDelete = value; }
        }

        public virtual bool AllowUpdate
        {
            get { return allowUpdate; }
            set { allowUpdate = value; }
        }

        public virtual bool AllowDragDrop
        {
            get { return allowDragDrop; }
            set { allowDragDrop = value; }
        }

        /// <summary>
        /// Defaults to false. It gates the Export toolbar button and its click handler.
        /// </summary>
        public virtual bool AllowExport
        {
            get { return allowExport; }
            set { allowExport = value; }
        }


        /// <summary>
        /// Delete permission alone does not make the panel editable, so with only AllowDelete true
        /// there is no Save command.
        /// </summary>
        protected virtual bool IsEditable()
        {
            return (AllowUpdate || AllowInsert);
        }


        public virtual DataSet SourceDataSet
        {
            get { return sourceDataSet; }
            set { sourceDataSet = value; }
        }

        /// <summary>
        /// Always the first table of the DataSet; other tables are ignored by every member that
        /// uses this property.
        /// </summary>
        public virtual DataTable SourceDataTable
        {
            get
            {
                DataTable dt = null;

                if (SourceDataSet != null)
                {
                    dt = SourceDataSet.Tables[0];
                }
                return dt;
            }
        }

        /// <summary>
        /// Asks the form's binding context for the position manager of SourceDataTable, so the
        /// result follows whichever row the bound controls have selected.
        /// </summary>
        public DataRow CurrentRow()
        {
            DataRow currentRow = null;

            if (SourceDataTable != null)
            {
                // The same BindingContext and data source give back the same CurrencyManager that
                // the bound grid or fields use.
                CurrencyManager cm = (CurrencyManager) this.BindingContext[SourceDataTable];
                // An empty list has no Current item, so the null result is kept.
                if (cm.Count > 0)
                {
                    Object currentObject = cm.Current;

                    // An exact type comparison, so an object of a DataRowView subclass also yields
                    // null.
                    if (currentObject.GetType() == typeof(System.Data.DataRowView))
                    {
                        System.Data.DataRowView dataRowView = (System.Data.DataRowView) currentObject;
                        currentRow = dataRowView.Row;
                    }
                }
            }
            return currentRow;
        }

        /// <summary>
        /// Counts DataTable.Rows, which includes rows marked Deleted and ignores any DefaultView
        /// filter; 0 when there is no DataSet.
        /// </summary>
        public int DataRowCount
        {
            get
            {
                int count = 0;
                DataTable dataTable = SourceDataTable;
                if (dataTable != null)
                {
                    count = dataTable.Rows.Count;
                }
                return count;
            }
        }

        /// <summary>
        /// Assigning an adapter brings its capabilities and the panel's Allow flags to their
        /// logical AND: whichever side is true where the other is false gets set to false.
        /// </summary>
        public virtual JcDataAdapter SourceDataAdapter
        {
            get { return sourceDataAdapter; }
            set
            {
                // Stored before the flags are reconciled, so the adapter stays assigned even if
                // reconciliation throws and only a warning is shown.
                sourceDataAdapter = value;
                if (sourceDataAdapter != null)
                {
                    try
                    {
                        // Example: adapter CanDelete true and AllowDelete false set
                        // adapter.CanDelete to false; adapter CanDelete false and AllowDelete true
                        // set AllowDelete to false. When both agree, nothing changes.
                        if (sourceDataAdapter.CanDelete != AllowDelete)
                        {
                            if (sourceDataAdapter.CanDelete)
                            {
                                sourceDataAdapter.CanDelete = false;
                            }
                            else
                            {
                                AllowDelete = false;

                            }
                        }
                        if (sourceDataAdapter.CanUpdate != AllowUpdate)
                        {
                            if (sourceDataAdapter.CanUpdate)
                            {
                                sourceDataAdapter.CanUpdate = false;
                            }
                            else
                            {
                                AllowUpdate = false;
                            }

                        }
                        if (sourceDataAdapter.CanInsert != AllowInsert)
                        {
                            if (sourceDataAdapter.CanInsert)
                            {
                                sourceDataAdapter.CanInsert = false;
                            }
                            else
                            {
                                AllowInsert = false;
                            }

                        }
                    }
                    catch (Exception e)
                    {
                        // Exceptions are shown as a warning box and not rethrown, so the caller
                        // continues with partly reconciled flags.
                        JcContext.MessageBoxOkWarning("Problem beim Setzen des SourceDataAdapters.\n" + e.Message);
                    }
                }
            }
        }

        public JcFilterControl SourceFilterControl
        {
            get { return sourceFilterControl; }
            set { sourceFilterControl = value; }
        }

        /// <summary>
        /// Runs UpdateData with the adapter's PromptUser switched off when dontPrompt is true, then
        /// restores the old value in finally, even when the save throws.
        /// </summary>
        public int UpdateData(bool dontPrompt)
        {
            int updated = 0;
            JcDataAdapter adapter = SourceDataAdapter;

            // Read before the change so the finally block can restore exactly this value. A false
            // dontPrompt leaves it untouched.
            bool oldPrompt = adapter.PromptUser;
            if (dontPrompt)
            {
                adapter.PromptUser = false;
            }

            try
            {
                updated = UpdateData();
            }
            catch
            {
                throw;
            }
            finally
            {
                if (dontPrompt)
                {
                    adapter.PromptUser = oldPrompt;
                }
            }
            return updated;
        }

        /// <summary>
        /// Returns the row count reported by the adapter's Update, or 0 when adapter or DataSet is
        /// missing.
        /// </summary>
        public virtual int UpdateData()
        {
            int updated = 0;

            if (SourceDataAdapter != null && SourceDataSet != null)
            {
                BeforeLoadData();
                // An empty SourceTable means the controls are bound to the DataSet itself;
                // otherwise to the table member it names. Ending the edit on that binding commits
                // a field still being edited into its DataRow, so the Update below includes it.
                if (SourceDataAdapter.SourceTable != "")
                {
                    this.BindingContext[SourceDataSet, SourceDataAdapter.SourceTable].EndCurrentEdit();
                }
                else
                {
                    this.BindingContext[SourceDataSet].EndCurrentEdit();
                }
                // Update sends the DataSet's pending inserts, updates and deletes through the
                // adapter.
                updated = SourceDataAdapter.Update(SourceDataSet);
                // With update errors, Dirty stays true and AfterLoadData is skipped, so the panel
                // still counts as changed.
                if (!SourceDataAdapter.HasUpdateErrors)
                {
                    Dirty = false;
                    // AfterLoadData runs only when at least one row was written; with 0 rows only
                    // Dirty is cleared.
                    if (updated >= 0)
                    {
                        if (updated > 0)
                        {
                            AfterLoadData();
                        }
                    }
                }
            }
            return updated;
        }

        /// <summary>
        /// Deletes the current row after PromptDelete and saves at once through UpdateData. The
        /// return value is 0 in every path.
        /// </summary>
        protected virtual int DeleteData()
        {
            if (AllowDelete)
            {
                DataRow dr = CurrentRow();
                if (dr != null)
                {
                    DialogResult result = PromptDelete(dr);
                    bool doDelete = false;

                    bool oldPromptUserDelete = SourceDataAdapter.PromptUserDelete;

                    // None means no panel-level question was asked, so the adapter's own delete
                    // prompt remains active. OK means the user already confirmed, so the adapter
                    // prompt is suppressed. Any other result, such as Cancel, deletes nothing.
                    if (result == DialogResult.None)
                    {
                        doDelete = true;
                    }
                    else if (result == DialogResult.OK)
                    {
                        doDelete = true;
                        SourceDataAdapter.PromptUserDelete = false;
                    }

                    if (doDelete)
                    {
                        try
                        {
                            // Delete only marks the row as Deleted; the UpdateData call sends the
                            // deletion to the source.
                            dr.Delete();
                            UpdateData();
                        }
                        finally
                        {
                            // Restored even when UpdateData throws, so a suppressed prompt does
                            // not carry over to later deletions.
                            SourceDataAdapter.PromptUserDelete = oldPromptUserDelete;
                        }
                    }
                }
            }
            return 0;
        }


        /// <summary>
        /// Returns None here, so the base class relies on the adapter's delete prompt.
        /// </summary>
        protected virtual DialogResult PromptDelete(DataRow dr)
        {
            return DialogResult.None;
        }

        /// <summary>
        /// Does nothing unless both adapter and DataSet are set. Fill loads into the existing
        /// DataSet, and AfterLoadData then clears Dirty.
        /// </summary>
        public virtual void LoadData()
        {
            if (SourceDataAdapter != null && SourceDataSet != null)
            {
                BeforeLoadData();
                DataSet ds = SourceDataSet;
                SourceDataAdapter.Fill(ds);
                AfterLoadData();
            }
        }

        /// <summary>
        /// Enters filter edit mode, which clears the loaded rows; see ToggleFilter.
        /// </summary>
        public virtual void LoadFilter()
        {
            ToggleFilter(true);
        }

        public bool LoadInFilterMode
        {
            get { return loadInFilterMode; }
            set { loadInFilterMode = value; }
        }

        public bool IsLoaded
        {
            get { return isLoaded; }
            set { isLoaded = value; }
        }

        public bool AlwaysReload
        {
            get { return alwaysReload; }
            set { alwaysReload = value; }
        }

        /// <summary>
        /// Before the first load, the mode comes from LoadInFilterMode; afterwards it comes from
        /// whether the filter control is currently visible.
        /// </summary>
        public virtual void LoadDefaultView()
        {
            bool filterMode = false;

            if (IsLoaded)
            {
                filterMode = FilterMode;
            }
            else
            {
                filterMode = LoadInFilterMode;
            }

            // Filter mode takes effect only when a filter control exists. Example: on the first
            // call with LoadInFilterMode true and a filter control set, the filter is shown and
            // nothing is loaded. On a later call outside filter mode with AlwaysReload false,
            // nothing happens except IsLoaded staying true.
            if ((filterMode) && (SourceFilterControl != null))
            {
                LoadFilter();
            }
            else if ((!IsLoaded) || (AlwaysReload))
            {
                LoadData();
            }
            IsLoaded = true;
        }

        /// <summary>
        /// RejectChanges reverts every table of the DataSet to its last accepted state, undoing
        /// inserts, edits and deletions that were not yet saved.
        /// </summary>
        public virtual void CancelData()
        {
            if (SourceDataSet != null)
            {
                SourceDataSet.RejectChanges();
            }
        }

        /// <summary>
        /// Runs before each Fill and before each Update in UpdateData.
        /// </summary>
        public virtual void BeforeLoadData()
        {
        }

        /// <summary>
        /// Runs after each Fill and after saves that wrote at least one row. Overrides should keep
        /// this base call so that Dirty is cleared.
        /// </summary>
        public virtual void AfterLoadData()
        {
            Dirty = false;
        }

        /// <summary>
        /// Builds an MD5 string from QualifiedName plus the millisecond part (0 to 999) of the
        /// current time and caches it. Example: a millisecond value of 417 hashes QualifiedName +
        /// "417". In design mode the value stays empty.
        /// </summary>
        public string UiHash
        {
            get
            {
                if (!DesignMode && uiHash == "")
                {
                    uiHash = JcLib.ToMd5String(QualifiedName + DateTime.Now.Millisecond.ToString());
                }

                return uiHash;
            }
        }


        public string PanelCaption
        {
            get { return panelCaption; }

            set { panelCaption = value; }
        }

        public virtual string PanelBaseCaption
        {
            get { return panelBaseCaption; }

            set { panelBaseCaption = value; }
        }

        public virtual string PanelCaptionSuffix
        {
            get { return panelCaptionSuffix; }
            set { panelCaptionSuffix = value; }
        }


        public event EventHandler PanelCaptionChanged;

        /// <summary>
        /// Combines the caption parts, stores the result in PanelCaption and raises
        /// PanelCaptionChanged, even when the text is unchanged.
        /// </summary>
        public virtual void SetPanelCaption()
        {
            string caption = PanelBaseCaption;

            JcFilterControl jcFilterControl = SourceFilterControl;

            // Example: base "Orders" with suffix "Open" gives "Orders Open"; an empty suffix adds
            // no trailing space.
            if (PanelCaptionSuffix != "")
            {
                caption = caption + " " + PanelCaptionSuffix;
            }

            if (FilterMode)
            {
                // In filter mode "Orders Open" becomes "Filter für Orders Open". A container
                // filter control then receives that text followed by " bearbeiten" as its own
                // caption.
                caption = "Filter für " + caption;
                if (jcFilterControl is JcFilterControlContainer)
                {
                    JcFilterControlContainer container = (JcFilterControlContainer) jcFilterControl;
                    container.FilterCaption = caption + " bearbeiten";
                }
            }

            PanelCaption = caption;
            if (PanelCaptionChanged != null)
            {
                PanelCaptionChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Runs its body only while Initialised is false, so handlers are attached and commands are
        /// added to the collections once for each time the guard lets it through.
        /// </summary>
        public override void InitializeJcControl()
        {
            if (!Initialised)
            {
                // The context menu is rebuilt on every Popup, so it always reflects the current
                // mode and row.
                this.c1ContextMenuPanel.Popup += new EventHandler(c1ContextMenuPanel_Popup);

                SetPanelCaption();


                // The edit and view dropdowns are refilled on Popup and reset to the dummy on
                // Closed.
                c1CommandMenuEdit.Popup += new EventHandler(c1CommandMenuEdit_Popup);
                c1CommandMenuEdit.Closed += new EventHandler(c1CommandMenuEdit_Closed);
                c1CommandMenuView.Popup += new EventHandler(c1CommandMenuView_Popup);
                c1CommandMenuView.Closed += new EventHandler(c1CommandMenuView_Closed);


                c1CommandCopy.Text = "Kopieren";
                c1CommandCopy.Click += new ClickEventHandler(c1CommandCopy_Click);
                c1CommandPaste.Text = "Einfügen";
                c1CommandPaste.Click += new ClickEventHandler(c1CommandPaste_Click);

                c1CommandCopy2.Click += new ClickEventHandler(c1CommandCopy2_Click);
                c1CommandPaste2.Click += new ClickEventHandler(c1CommandPaste2_Click);

                // Adds the commands in the order Delete, Copy2, Copy, Paste2, Paste, and only
                // those whose Allow flag is set at this moment; later flag changes do not update
                // these collections.
                if (AllowDelete)
                {
                    EditMenuCommands.Add(c1CommandDelete);
                    ContextEditMenuCommands.Add(c1CommandDelete);
                }
                if (AllowCopy2)
                {
                    EditMenuCommands.Add(c1CommandCopy2);
                    ContextEditMenuCommands.Add(c1CommandCopy2);
                }
                if (AllowCopy)
                {
                    EditMenuCommands.Add(c1CommandCopy);
                    ContextEditMenuCommands.Add(c1CommandCopy);
                }
                if (AllowPaste2)
                {
                    EditMenuCommands.Add(c1CommandPaste2);
                    ContextEditMenuCommands.Add(c1CommandPaste2);
                }
                if (AllowPaste)
                {
                    EditMenuCommands.Add(c1CommandPaste);
                    ContextEditMenuCommands.Add(c1CommandPaste);
                }

                c1CommandExport.Click += new ClickEventHandler(c1CommandExport_Click);
                c1CommandExport.Text = "Exportieren";

                c1CommandExportToExcel.Click += new ClickEventHandler(c1CommandExportToExcel_Click);
                // Replaces the text the designer gave this command.
                c1CommandExportToExcel.Text = "Ausgabe in Excel";

                base.InitializeJcControl();
            }
        }

        /// <summary>
        /// Takes the command look and feel from the current application style. Any failure,
        /// including in the base style code, is shown as a warning instead of being thrown.
        /// </summary>
        protected override void SetAppStyle()
        {
            try
            {
                this.c1CommandHolder1.LookAndFeel = JcAppStyleHandler.CurrentStyle.CommandLookAndFeel;
                base.SetAppStyle();
            }
            catch (Exception ex)
            {
                JcContext.MessageBoxOkWarning(JcContext.ErrorMessage("Problem in JcDbPanel.SetAppStyle().", ex));
            }
        }


        /// <summary>
        /// Applies the stored sort for this table to its DefaultView. The key is built from the
        /// table's key and "OrderByFields"; a missing setting gives an empty string, which removes
        /// any sort.
        /// </summary>
        protected virtual void SetOrderByFields()
        {
            DataTable dt = SourceDataTable;
            if (dt != null)
            {
                string orderByKey = QualifiedKey(JcLib.DataTableKey(dt), "OrderByFields", "");
                dt.DefaultView.Sort = JcContext.UserOrServerConfig(orderByKey, "");
            }
        }

        /// <summary>
        /// Reads the same setting as SetOrderByFields but only returns it; the empty string when
        /// there is no table or no setting.
        /// </summary>
        public string DefaultOrderByFields()
        {
            DataTable dt = SourceDataTable;
            string defaultOrderByFields = "";

            if (dt != null)
            {
                string orderByKey = QualifiedKey(JcLib.DataTableKey(dt), "OrderByFields", "");
                defaultOrderByFields = JcContext.UserOrServerConfig(orderByKey, "");
            }
            return defaultOrderByFields;
        }


        /// <summary>
        /// Removes the user-level sort setting, then applies whatever value UserOrServerConfig now
        /// returns for the key.
        /// </summary>
        public virtual void ResetOrderByFields()
        {
            DataTable dt = SourceDataTable;
            if (dt != null)
            {
                string orderByKey = QualifiedKey(JcLib.DataTableKey(dt), "OrderByFields", "");
                JcContext.ResetConfigValue(orderByKey, "user");
                SetOrderByFields();
            }
        }


        public virtual void SaveOrderByFields()
        {
            SaveOrderByFields("user");
        }

        /// <summary>
        /// The domain string must equal "user" exactly to save per user. Any other value, including
        /// "User", is saved as server configuration.
        /// </summary>
        public virtual void SaveOrderByFields(string domain)
        {
            DataTable dt = SourceDataTable;

            if (dt != null)
            {
                string orderByKey = QualifiedKey(JcLib.DataTableKey(dt), "OrderByFields", "");
                // Saves the view's current Sort expression, so a sort the user set through the
                // bound grid is what gets stored.
                string orderByFields = dt.DefaultView.Sort;

                if (domain == "user")
                {
                    JcContext.SaveUserConfig(orderByKey, orderByFields);
                }
                else
                {
                    JcContext.SaveServerConfig(orderByKey, orderByFields);
                }
            }
        }


        public virtual bool AllowPrintview
        {
            get { return allowPrintview; }
            set { allowPrintview = value; }
        }

        public virtual bool AllowCopy
        {
            get { return allowCopy; }
            set { allowCopy = value; }
        }

        public virtual bool AllowPaste
        {
            get { return allowPaste; }
            set { allowPaste = value; }
        }

        public virtual bool AllowCopy2
        {
            get { return allowCopy2; }
            set { allowCopy2 = value; }
        }

        public virtual bool AllowPaste2
        {
            get { return allowPaste2; }
            set { allowPaste2 = value; }
        }


        /// <summary>
        /// Clearing first stops commands from piling up over repeated openings.
        /// </summary>
        private void c1ContextMenuPanel_Popup(object sender, EventArgs e)
        {
            C1CommandMenu mnu = this.c1ContextMenuPanel;
            mnu.CommandLinks.Clear();
            InsertContextMenu(mnu);
        }

        /// <summary>
        /// True only when a filter control exists and is visible, so showing or hiding the control
        /// is what switches the panel between data and filter mode.
        /// </summary>
        public bool FilterMode
        {
            get
            {
                bool fe = false;

                if ((SourceFilterControl != null) && SourceFilterControl.Visible)
                {
                    fe = true;
                }
                return fe;
            }
        }

        /// <summary>
        /// True whenever a filter control is assigned, whether or not it is visible.
        /// </summary>
        public bool HasFilter
        {
            get
            {
                bool fe = false;

                if (SourceFilterControl != null)
                {
                    fe = true;
                }
                return fe;
            }
        }


        /// <summary>
        /// Raised after the standard items are in place, so subscribers can append their own
        /// entries. Nested panels' context menus are forwarded through it as well (see
        /// InitDbPanel).
        /// </summary>
        public event MenuEventHandler InsertingContextMenu;

        /// <summary>
        /// Builds the context menu in three steps: row-specific commands (outside filter mode),
        /// then filter or data commands, then the InsertingContextMenu event.
        /// </summary>
        protected virtual void InsertContextMenu(C1CommandMenu mnu)
        {
            bool filterOn = FilterMode;
            bool hasFilter = HasFilter;

            if (!filterOn)
            {
                if (AllowEditMenu || AllowViewMenu)
                {
                    if ((ContextEditMenuCommands.Count > 0) || (ContextViewMenuCommands.Count > 0))
                    {
                        // The data object of the current row inserts the command collections
                        // itself. Without one, the null-object commands are used instead, and only
                        // when one of the context collections is non-empty.
                        JcDataClass jd = DataObject();

                        if (jd != null)
                        {
                            if (ContextEditMenuCommands.Count > 0)
                            {
                                jd.InsertMenuCommands(mnu, ContextEditMenuCommands);
                            }
                            if (ContextViewMenuCommands.Count > 0)
                            {
                                jd.InsertMenuCommands(mnu, ContextViewMenuCommands);
                            }

                        }
                        else
                        {
                            InsertNullObjectMenuCommands(mnu);
                        }
                    }
                }
            }


            // Only the first command of the second step gets a separator, to set it apart from the
            // row-specific commands. In filter mode that is DeleteSourceFilter; with a hidden
            // filter it is EditSourceFilter; otherwise it is Refresh.
            bool doSeparator = true;

            if (filterOn)
            {
                JcLib.InsertMenuCommand(mnu, c1CommandDeleteSourceFilter, doSeparator);
                doSeparator = false;
                JcLib.InsertMenuCommand(mnu, c1CommandApplySourceFilter, false);
            }
            else if (hasFilter)
            {
                JcLib.InsertMenuCommand(mnu, c1CommandEditSourceFilter, doSeparator);
                doSeparator = false;
            }

            if (!filterOn)
            {
                JcLib.InsertMenuCommand(mnu, c1CommandRefresh, doSeparator);
                // With AutoUpdate on, Save is left out of the context menu.
                if (IsEditable() && !AutoUpdate)
                {
                    JcLib.InsertMenuCommand(mnu, c1CommandUpdate, false);
                }
                if (AllowPrintview)
                {
                    JcLib.InsertMenuCommand(mnu, c1CommandPrintPreview, false);
                }
                if (AllowExcelExport)
                {
                    JcLib.InsertMenuCommand(mnu, c1CommandExportToExcel, false);
                }
            }


            // The event args wrap the same menu object, so subscribers modify the menu that is
            // about to open.
            MenuEventArgs et = new MenuEventArgs(mnu);
            if (InsertingContextMenu != null)
            {
                InsertingContextMenu(this, et);
            }
        }

        /// <summary>
        /// Leaves the dummy as the only link of the menu. The real commands are put back by the
        /// Popup handlers.
        /// </summary>
        protected void InsertDummyCommand(C1CommandMenu mnu)
        {
            mnu.CommandLinks.Clear();
            JcLib.InsertMenuCommand(mnu, c1CommandDummy, false);
        }


        public bool AllowEditMenu
        {
            get { return allowEditMenu; }
            set { allowEditMenu = value; }
        }

        public bool AllowViewMenu
        {
            get { return allowViewMenu; }
            set { allowViewMenu = value; }
        }

        /// <summary>
        /// Empty here; InitDbPanel calls this overload for nested panels.
        /// </summary>
        public virtual void InsertToolBarButtons()
        {
        }

        /// <summary>
        /// In filter mode the toolbar gets only the delete-filter and apply-filter commands.
        /// Otherwise it gets the data, menu and refresh commands in a fixed order.
        /// </summary>
        public virtual void InsertToolBarButtons(C1ToolBar toolBar)
        {
            bool filterOn = FilterMode;
            bool hasFilter = HasFilter;

            if (filterOn)
            {
                JcLib.InsertToolBarCommand(toolBar, c1CommandDeleteSourceFilter);
                JcLib.InsertToolBarCommand(toolBar, c1CommandApplySourceFilter);
            }
            else
            {
                if (AllowExport)
                {
                    JcLib.InsertToolBarCommand(toolBar, c1CommandExport);
                }
                // With the view menu enabled, print preview and Excel export appear inside that
                // menu (InsertViewMenu) instead of as separate buttons.
                if (AllowPrintview && !AllowViewMenu)
                {
                    JcLib.InsertToolBarCommand(toolBar, c1CommandPrintPreview);
                }
                if (AllowExcelExport && !AllowViewMenu)
                {
                    JcLib.InsertToolBarCommand(toolBar, c1CommandExportToExcel);
                }
                if (AllowViewMenu)
                {
                    // Each dropdown is placed on the toolbar holding only the dummy command. Its
                    // Popup handler fills the real items when it opens.
                    JcLib.InsertToolBarCommand(toolBar, c1CommandMenuView);
                    InsertDummyCommand(c1CommandMenuView);
                }
                if (AllowEditMenu)
                {
                    JcLib.InsertToolBarCommand(toolBar, c1CommandMenuEdit);
                    InsertDummyCommand(c1CommandMenuEdit);
                }

                // Unlike the context menu, the toolbar shows Save whenever the panel is editable,
                // regardless of AutoUpdate.
                if (IsEditable())
                {
                    JcLib.InsertToolBarCommand(toolBar, c1CommandUpdate);
                }
                JcLib.InsertToolBarCommand(toolBar, c1CommandRefresh);

                if (hasFilter)
                {
                    JcLib.InsertToolBarCommand(toolBar, c1CommandEditSourceFilter);
                }
            }
        }


        /// <summary>
        /// The setters replace the whole collection. InitializeJcControl adds to whatever instance
        /// is assigned at that time.
        /// </summary>
        public JcC1CommandCollection NullObjectMenuCommands
        {
            get { return nullObjectMenuCommands; }
            set { nullObjectMenuCommands = value; }
        }

        public JcC1CommandCollection EditMenuCommands
        {
            get { return editMenuCommands; }
            set { editMenuCommands = value; }
        }

        public JcC1CommandCollection ViewMenuCommands
        {
            get { return viewMenuCommands; }
            set { viewMenuCommands = value; }
        }

        public JcC1CommandCollection ContextEditMenuCommands
        {
            get { return contextEditMenuCommands; }
            set { contextEditMenuCommands = value; }
        }

        public JcC1CommandCollection ContextViewMenuCommands
        {
            get { return contextViewMenuCommands; }
            set { contextViewMenuCommands = value; }
        }


        /// <summary>
        /// Inserts the commands in collection order, each without a separator.
        /// </summary>
        protected virtual void InsertNullObjectMenuCommands(C1CommandMenu mnu)
        {
            foreach (C1Command command in NullObjectMenuCommands)
            {
                JcLib.InsertMenuCommand(mnu, command, false);
            }
        }

        /// <summary>
        /// With an empty EditMenuCommands, the dropdown stays empty, even if null-object commands
        /// exist.
        /// </summary>
        protected virtual void InsertEditMenu(C1CommandMenu mnu)
        {
            if (EditMenuCommands.Count > 0)
            {
                JcDataClass jd = DataObject();
                if (jd != null)
                {
                    jd.InsertMenuCommands(mnu, EditMenuCommands);
                }
                else
                {
                    InsertNullObjectMenuCommands(mnu);
                }
            }
        }

        /// <summary>
        /// Print preview and Excel export come first. Row-specific view commands follow only when a
        /// data object exists; there is no null-object fallback here.
        /// </summary>
        protected virtual void InsertViewMenu(C1CommandMenu mnu)
        {
            if (AllowPrintview)
            {
                JcLib.InsertMenuCommand(mnu, c1CommandPrintPreview, false);
            }
            if (AllowExcelExport)
            {
                JcLib.InsertMenuCommand(mnu, c1CommandExportToExcel, false);
            }

            if (ViewMenuCommands.Count > 0)
            {
                JcDataClass jd = DataObject();
                if (jd != null)
                {
                    jd.InsertMenuCommands(mnu, ViewMenuCommands);
                }
            }
        }


        /// <summary>
        /// Edit opens filter editing (clearing the rows); apply leaves it.
        /// </summary>
        private void c1CommandEditSourceFilter_Click(object sender, ClickEventArgs e)
        {
            ToggleFilter(true);
        }

        private void c1CommandApplySourceFilter_Click(object sender, ClickEventArgs e)
        {
            ToggleFilter(false);
        }

        /// <summary>
        /// Raised before the caption is rebuilt, so a subscriber that shows or hides the filter
        /// control changes the FilterMode that SetPanelCaption reads.
        /// </summary>
        public virtual event EventHandler FilterToggled;

        /// <summary>
        /// Does not change the filter control's visibility itself. It clears data when entering
        /// edit mode, raises FilterToggled and then refreshes the caption.
        /// </summary>
        protected virtual void ToggleFilter(bool editMode)
        {
            if (SourceFilterControl != null)
            {
                if (editMode)
                {
                    DataTable dt = SourceDataTable;
                    if (dt != null)
                    {
                        // Clear removes all rows without marking them Deleted, so no deletions
                        // reach the source, and rows from the previous filter are not shown while
                        // a new filter is edited.
                        dt.Clear();
                    }
                }

                if (FilterToggled != null)
                {
                    FilterToggled(this, new EventArgs());
                }
            }
            // Runs even without a filter control, so the caption is refreshed in every case.
            SetPanelCaption();
        }

        protected virtual void OnBeforeFilterApplied(System.ComponentModel.CancelEventArgs e)
        {
        }

        protected virtual void ShowPrintView()
        {
        }


        protected virtual void DeleteDataSetFilter()
        {
        }


        private void c1CommandDeleteFilter_Click(object sender, ClickEventArgs e)
        {
        }

        private void c1CommandDeleteSourceFilter_Click(object sender, ClickEventArgs e)
        {
            // Clears the entries of the filter control; the panel stays in filter mode.
            SourceFilterControl.Clear();
        }

        private void c1CommandUpdate_Click(object sender, ClickEventArgs e)
        {
            OnCommandUpdateClicked(sender, e);
        }

        /// <summary>
        /// Saves with the adapter's prompt switched off, and restores the prompt setting afterwards
        /// even when the save throws. Nothing happens without an adapter.
        /// </summary>
        protected virtual void OnCommandUpdateClicked(object sender, ClickEventArgs e)
        {
            JcDataAdapter adapter = SourceDataAdapter;
            if (adapter == null)
            {
                return;
            }
            bool oldPrompt = adapter.PromptUser;
            adapter.PromptUser = false;

            // Moves focus to the first focusable child that is not already focused. The editor
            // that had focus leaves, and its Leave and validation run before the data is saved.
            foreach (Control control in Controls)
            {
                if (control.CanFocus && !(control.Focused))
                {
                    control.Focus();
                    break;
                }
            }

            try
            {
                // The save is skipped while the adapter still reports errors from an earlier
                // update.
                if (!adapter.HasUpdateErrors)
                {
                    UpdateData();
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                adapter.PromptUser = oldPrompt;
            }
        }

        public virtual event EventHandler BeforeCommandRefreshClicked;

        /// <summary>
        /// Subscribers get a chance to act before the data is refilled from the adapter.
        /// </summary>
        private void c1CommandRefresh_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            if (BeforeCommandRefreshClicked != null)
            {
                BeforeCommandRefreshClicked(this, new EventArgs());
            }
            LoadData();
        }

        private void c1CommandCancel_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            CancelData();
        }

        private void c1CommandPrintPreview_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            ShowPrintView();
        }

        public virtual bool AllowExcelExport
        {
            get { return allowExcelExport; }
            set { allowExcelExport = value; }
        }

        private void c1CommandExportToExcel_Click(object sender, ClickEventArgs e)
        {
            ExportToExcel();
        }

        /// <summary>
        /// Builds the workbook through the virtual GetExcelBook chain and opens its options. Any
        /// exception is shown as a warning instead of being thrown.
        /// </summary>
        protected void ExportToExcel()
        {
            try
            {
                JcExcelBook book = GetExcelBook();
                if (book != null)
                {
                    book.ShowOptions();
                }
            }
            catch (Exception e)
            {
                JcContext.MessageBoxOkWarning(e.Message);
            }
        }

        /// <summary>
        /// Forwards to CreateExcelBook. A subclass may override either, and returning null skips
        /// the export quietly.
        /// </summary>
        protected virtual JcExcelBook GetExcelBook()
        {
            JcExcelBook book = CreateExcelBook();

            return book;
        }

        protected virtual JcExcelBook CreateExcelBook()
        {
            // A new empty workbook with no data from this panel.
            JcExcelBook book = new JcExcelBook();
            return book;
        }


        /// <summary>
        /// Precondition: SourceDataAdapter is set; otherwise a JcException is thrown.
        /// </summary>
        protected void InitDataAdapter()
        {
            JcDataAdapter adapter = SourceDataAdapter;

            if (adapter != null)
            {
                InitDataAdapter(adapter);
            }
            else
            {
                throw new JcException(JcErrorLevel.Error, "InitDataAdapter() darf nur aufgerufen werden wenn SourceDataAdapter gesetzt wurde!");
            }
        }

        /// <summary>
        /// Gives the adapter an empty where clause when it has none, so OnFilterRequired always
        /// finds a clause to fill. It then routes the adapter's filter, fill and update events to
        /// this panel.
        /// </summary>
        protected virtual void InitDataAdapter(JcDataAdapter adapter)
        {
            if (adapter != null)
            {
                if (adapter.WhereClause == null)
                {
                    JcWhereClause wc = new JcWhereClause();
                    adapter.WhereClause = wc;
                }
                // Each call adds the handlers again. The adapter raises these events, and they
                // drive the filter lookup, PanelFilled and PanelUpdated.
                adapter.FilterRequired += new JcFilterEventHandler(adapter_FilterRequired);
                adapter.DataSetFilled += new EventHandler(adapter_DataSetFilled);
                adapter.SourceUpdated += new EventHandler(adapter_SourceUpdated);
            }
        }

        private void adapter_FilterRequired(object sender, JcFilterEventArgs e)
        {
            OnFilterRequired(sender, e);
        }

        /// <summary>
        /// Rebuilds the filter part of the adapter's where clause from the filter control. Without
        /// a filter control the clause is left as it is.
        /// </summary>
        protected virtual void OnFilterRequired(object sender, JcFilterEventArgs e)
        {
            if (SourceFilterControl != null)
            {
                JcWhereClause wc = e.WhereClause;

                // Emptied first so conditions from an earlier query are not combined with the new
                // ones. GetFilter then adds the current conditions and their values.
                wc.Filter.Clear();
                SourceFilterControl.GetFilter(wc.Filter, wc.Values);
            }
        }

        public virtual event EventHandler PanelFilled;

        /// <summary>
        /// Re-raised with this panel as sender, so listeners see the panel and not the adapter.
        /// </summary>
        private void adapter_DataSetFilled(object sender, EventArgs e)
        {
            if (PanelFilled != null)
            {
                PanelFilled(this, new EventArgs());
            }
        }

        /// <summary>
        /// Precondition: SourceFilterControl is set; otherwise a JcException is thrown. The focus
        /// handlers only write debug output.
        /// </summary>
        protected void InitFilterControl()
        {
            JcFilterControl fc = SourceFilterControl;

            if (fc != null)
            {
                fc.LostFocus += new EventHandler(filterControl_LostFocus);
                fc.Leave += new EventHandler(filterControl_Leave);
                InitFilterControl(fc);
            }
            else
            {
                throw new JcException(JcErrorLevel.Error, "InitFilterControl() darf nur aufgerufen werden wenn SourceFilterControl gesetzt wurde!");
            }
        }

        void filterControl_Leave(object sender, EventArgs e)
        {
            System.Diagnostics.Debug.WriteLine("filterControl_Leave");
        }

        void filterControl_LostFocus(object sender, EventArgs e)
        {
            System.Diagnostics.Debug.WriteLine("filterControl_LostFocus");
        }

        /// <summary>
        /// Initialises the control, lets it fill the panel, and hides it, so the panel starts
        /// outside filter mode.
        /// </summary>
        protected virtual void InitFilterControl(JcFilterControl filterControl)
        {
            if (filterControl != null)
            {
                filterControl.InitializeJcControl();
                filterControl.Dock = DockStyle.Fill;
                filterControl.Visible = false;
            }

        }

        /// <summary>
        /// Any ControlChanged from the data panel marks this panel Dirty.
        /// </summary>
        protected virtual void InitDataPanel(JcDataPanel dataPanel)
        {
            if (dataPanel != null)
            {
                dataPanel.InitializeJcControl();

                dataPanel.ControlChanged += new EventHandler(dataPanel_ControlChanged);
            }
        }

        /// <summary>
        /// Sets up a nested panel once: it is initialised, its context-menu event is forwarded
        /// through this panel, and its parameterless toolbar method is called.
        /// </summary>
        public virtual void InitDbPanel(JcDbPanel panel)
        {
            if (panel != null)
            {
                if (!panel.Initialised)
                {
                    panel.InitializeJcControl();

                    // Nested context menus reach listeners of this panel's InsertingContextMenu,
                    // with this panel as sender.
                    panel.InsertingContextMenu += new MenuEventHandler(panel_InsertingContextMenu);
                    panel.InsertToolBarButtons();
                }
            }
        }

        public bool FilterFromSettings
        {
            get { return filterFromSettings; }
            set { filterFromSettings = value; }
        }


        /// <summary>
        /// A container filter control saves its layout for any domain. Its filter values are saved
        /// only for the User domain and only when FilterFromSettings is on.
        /// </summary>
        public override void SaveLayout(JcDomain domain)
        {
            if (SourceFilterControl is JcFilterControlContainer)
            {
                ((JcFilterControlContainer) SourceFilterControl).SaveLayout(domain);
                if (FilterFromSettings && (domain == JcDomain.User))
                {
                    ((JcFilterControlContainer) SourceFilterControl).SaveFilter();
                }
            }
            base.SaveLayout(domain);
        }

        /// <summary>
        /// Unlike SaveLayout, the filter values are loaded regardless of domain whenever
        /// FilterFromSettings is on.
        /// </summary>
        public override void LoadLayout()
        {
            if (SourceFilterControl is JcFilterControlContainer)
            {
                ((JcFilterControlContainer) SourceFilterControl).LoadLayout();
                if (FilterFromSettings)
                {
                    ((JcFilterControlContainer) SourceFilterControl).LoadFilter();
                }
            }
            base.LoadLayout();
        }

        private void panel_InsertingContextMenu(object sender, MenuEventArgs e)
        {
            // New args are built around the same menu, so forwarded subscribers edit the nested
            // panel's menu directly.
            MenuEventArgs et = new MenuEventArgs(e.Menu);
            if (InsertingContextMenu != null)
            {
                InsertingContextMenu(this, et);
            }
        }

        public virtual event EventHandler PanelUpdated;

        private void adapter_SourceUpdated(object sender, EventArgs e)
        {
            SendPanelUpdated();
        }

        /// <summary>
        /// Raised for each SourceUpdated event of the adapter; derived panels can call it directly.
        /// </summary>
        protected void SendPanelUpdated()
        {
            if (PanelUpdated != null)
            {
                PanelUpdated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Falls back to SourceDataTable until a separate table is assigned; assigning null
        /// restores the fallback.
        /// </summary>
        protected virtual DataTable SubnodesDataTable
        {
            get
            {
                if (subnodesDataTable == null)
                {
                    return SourceDataTable;
                }
                else
                {
                    return subnodesDataTable;
                }

            }
            set { subnodesDataTable = value; }
        }

        public virtual bool GroupSubnodes
        {
            get { return groupSubnodes; }
            set { groupSubnodes = value; }
        }

        /// <summary>
        /// Rebuilds the child nodes of parentNode from the rows of SubnodesDataTable, one node per
        /// row in DefaultView order.
        /// </summary>
        public virtual void AddSubnodes(JcTreeNode parentNode)
        {
            DataTable dt = SubnodesDataTable;
            if (dt != null)
            {
                parentNode.ClearSubnodes();
                DataView dv = dt.DefaultView;

                // Without a primary key column, the node keeps its cleared state and its
                // SubnodesStatus is not changed.
                DataColumn idColumn = JcLib.PkColumn(dt);
                if (idColumn != null)
                {
                    // The emptiness check counts the table's rows, while the loop below walks its
                    // DefaultView. An empty table gets a single no-data node and status Unknown.
                    if (dt.Rows.Count == 0)
                    {
                        parentNode.AddNoDataNode();
                        parentNode.SubnodesStatus = JcSubnodesStatus.Unknown;
                    }
                    else
                    {
                        string field = idColumn.ColumnName;
                        long id;
                        JcTreeNode subNode;
                        // Walking DefaultView applies its Sort, set by SetOrderByFields, to the
                        // order of the nodes.
                        foreach (DataRowView dr in dv)
                        {
                            // The key value is converted to Int64; a DBNull key makes
                            // Convert.ToInt64 throw.
                            id = Convert.ToInt64(dr[field]);
                            subNode = CreateSubnode(id, dr.Row);

                            if (subNode != null)
                            {
                                parentNode.Nodes.Add(subNode);
                                // Rows for which CreateSubnode returns null are skipped. Each
                                // added node inherits the parent's Filler.
                                subNode.Filler = parentNode.Filler;
                            }
                        }
                        parentNode.SubnodesStatus = JcSubnodesStatus.HasNodes;
                    }
                }
            }
        }

        /// <summary>
        /// Base node with the given id and the text "basis-Node" followed by the id, for example
        /// "basis-Node42" for id 42.
        /// </summary>
        public virtual JcTreeNode CreateSubnode(long id, DataRow dataRow)
        {
            JcTreeNode subNode = new JcTreeNode(id, "basis-Node" + id.ToString());
            return subNode;
        }


        private void dataPanel_ControlChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        /// <summary>
        /// Clears the sender menu and fills it with the current edit commands, so the dropdown
        /// reflects the current row each time it opens.
        /// </summary>
        private void c1CommandMenuEdit_Popup(object sender, EventArgs e)
        {
            C1CommandMenu mnu = null;
            if (sender is C1CommandMenu)
            {
                mnu = (C1CommandMenu) sender;
                mnu.CommandLinks.Clear();
                InsertEditMenu(mnu);
            }
        }

        /// <summary>
        /// Resets the dropdown to its single dummy entry until the next Popup.
        /// </summary>
        private void c1CommandMenuEdit_Closed(object sender, EventArgs e)
        {
            InsertDummyCommand(c1CommandMenuEdit);
        }

        private void c1CommandMenuView_Popup(object sender, EventArgs e)
        {
            C1CommandMenu mnu = null;
            if (sender is C1CommandMenu)
            {
                mnu = (C1CommandMenu) sender;
                mnu.CommandLinks.Clear();
                InsertViewMenu(mnu);
            }
        }

        private void c1CommandMenuView_Closed(object sender, EventArgs e)
        {
            InsertDummyCommand(c1CommandMenuView);
        }

        /// <summary>
        /// Checked here and again inside DeleteData.
        /// </summary>
        private void c1CommandDelete_Click(object sender, ClickEventArgs e)
        {
            if (AllowDelete)
            {
                DeleteData();
            }
        }


        /// <summary>
        /// Copies through the data object of the current row. A false alternative uses Copy and
        /// AllowCopy; a true one uses Copy2 and AllowCopy2. Nothing happens without a data object.
        /// </summary>
        protected virtual void Copy(bool alternative)
        {
            JcDataClass jd = DataObject();

            if (jd != null)
            {
                if (!alternative)
                {
                    if (AllowCopy)
                    {
                        jd.Copy(this);
                    }
                }
                else
                {
                    if (AllowCopy2)
                    {
                        jd.Copy2(this);
                    }
                }
            }
        }

        /// <summary>
        /// Pastes the contents of JcContext.DataObjectContainer into the data object of the current
        /// row. The target's SourceObject is set to this panel before Paste or Paste2 runs.
        /// </summary>
        protected virtual void Paste(bool alternative)
        {
            JcDataObjectContainer jdoc = JcContext.DataObjectContainer;

            if (jdoc != null)
            {
                JcDataClass jd = DataObject();

                if (jd != null)
                {
                    jd.SourceObject = this;
                    bool success = false;

                    if (!alternative)
                    {
                        if (AllowPaste)
                        {
                            success = jd.Paste(jdoc);
                        }
                    }
                    else
                    {
                        if (AllowPaste2)
                        {
                            success = jd.Paste2(jdoc);
                        }
                    }

                    // A successful paste empties the container, so the same content cannot be
                    // pasted a second time; a failed paste leaves it in place.
                    if (success)
                    {
                        JcContext.DataObjectContainer = null;
                    }
                }
            }
        }

        private void c1CommandCopy_Click(object sender, ClickEventArgs e)
        {
            Copy(false);
        }

        private void c1CommandPaste_Click(object sender, ClickEventArgs e)
        {
            Paste(false);
        }

        private void c1CommandCopy2_Click(object sender, ClickEventArgs e)
        {
            Copy(true);
        }

        private void c1CommandPaste2_Click(object sender, ClickEventArgs e)
        {
            Paste(true);
        }

        /// <summary>
        /// Returns null here. As long as it is not overridden, DataObject() returns null as well,
        /// and the menus fall back to the null-object commands.
        /// </summary>
        protected virtual JcDataClass DataObject(DataRow dr)
        {
            return null;
        }

        /// <summary>
        /// Yields a data object only after initialisation, with a table present and a current row
        /// selected; otherwise null.
        /// </summary>
        public override JcDataClass DataObject()
        {
            JcDataClass jd = null;

            if (Initialised && (SourceDataTable != null))
            {
                DataRow currentRow = CurrentRow();
                if (currentRow != null)
                {
                    jd = DataObject(currentRow);
                }
            }
            return jd;
        }

        protected virtual void Export()
        {
        }

        /// <summary>
        /// Export itself is empty here; the click does nothing unless AllowExport is set.
        /// </summary>
        private void c1CommandExport_Click(object sender, ClickEventArgs e)
        {
            if (AllowExport)
            {
                Export();
            }
        }
    }
}
