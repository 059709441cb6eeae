/*
 * Couples a data panel with a C1 record navigator and a JcDbGrid, and keeps the grid's add, edit
 * and delete permissions, bookmarks, column layout and Excel export in step with the panel's bound
 * DataSet. Assigning SourceDataSet binds the navigator to the first table. SourceDbGrid must then
 * be set before InitDbGrid binds the grid to that table, loads its column layout and hooks its
 * update, change, context-menu and optional drag-and-drop events. Reloads and saves wrap the base
 * class calls with grid bookmark handling so the selected row survives. Drag-and-drop carries a
 * JcDataObjectContainer from a pressed row to a target row and reloads both sides on success.
 * JcDbPanelNavigatorHeader adds a resizable header whose height is kept in configuration, and
 * JcXmlSqlPatch is a patch-type XML dump that copies database revisions from a config check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;

using C1.Win.C1TrueDBGrid;
using C1.Win.C1Input;
using C1.Win.C1Command;
using C1.C1Excel;

using BelvaRia.Styles;

namespace BelvaRia
{
    /// <summary>
    /// Summary description for JcDbPanelNavigator.
    /// </summary>
    public class JcDbPanelNavigator : JcDbPanelMenu
    {
        /// <summary>
        /// Record navigator at the bottom-left of the panel; it is bound to the first table of
        /// SourceDataSet and shown or hidden through UseNavigator and ToggleFilter.
        /// </summary>
        private C1.Win.C1Input.C1DbNavigator c1DbNavigator1;

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Backing field for SourceDataSet; only Tables[0] is ever bound, both to the navigator and
        /// to the grid.
        /// </summary>
        private System.Data.DataSet sourceDataSet;
        /// <summary>
        /// Grid driven by this panel; it stays null until SourceDbGrid is assigned, and most
        /// members check for that before touching the grid.
        /// </summary>
        private JcDbGrid sourceDbGrid;
        /// <summary>
        /// Backing field for UseNavigator; it is true by default, so the navigator is visible
        /// unless a subclass turns it off.
        /// </summary>
        private bool useNavigator = true;
        /// <summary>
        /// Mouse position of a pending drag start in grid client coordinates; Point.Empty means no
        /// drag is pending, so a press at exactly (0,0) is treated the same as no press.
        /// </summary>
        private Point ddStartPoint = Point.Empty;
        /// <summary>
        /// Grid row under the pending drag start, or -1 when there is none; it is always set and
        /// reset together with ddStartPoint.
        /// </summary>
        private int ddStartRow = -1;

        public JcDbPanelNavigator()
        {
            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();

            // The print view is allowed for every navigator panel; ShowPrintView below forwards it
            // to the grid's own preview.
            AllowPrintview = true;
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
        /// Designer layout: the navigator sits below panelData at the bottom-left, with German
        /// tooltips and prompt texts, and is brought to the front of the z-order.
        /// InitializeJcControl later recomputes its position from the parent height.
        /// </summary>
        private void InitializeComponent()
        {
            this.c1DbNavigator1 = new C1.Win.C1Input.C1DbNavigator();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1DbNavigator1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Size = new System.Drawing.Size(456, 304);
            // 
            // panelData
            // 
            this.panelData.Location = new System.Drawing.Point(12, 20);
            this.panelData.Size = new System.Drawing.Size(416, 264);
            // 
            // c1DbNavigator1
            // 
            this.c1DbNavigator1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.c1DbNavigator1.ButtonSize = new System.Drawing.Size(16, 16);
            this.c1DbNavigator1.ButtonToolTips.Content = new string[] {
        "Edit:Datensatz bearbeiten",
        "Delete:Datensatz löschen",
        "Add:Neu",
        "Last:Zum letzten Datensatz",
        "Next:Zum nächsten Datensatz",
        "Previous:Zum vorigen Datensatz",
        "First:Zum ersten Datensatz"};
            this.c1DbNavigator1.Location = new System.Drawing.Point(4, 279);
            this.c1DbNavigator1.Name = "c1DbNavigator1";
            this.c1DbNavigator1.Size = new System.Drawing.Size(270, 22);
            this.c1DbNavigator1.TabIndex = 7;
            this.c1DbNavigator1.UIStrings.Content = new string[] {
        "Row`::Datensatz:",
        "Do you want to delete the row?:Soll der Datensatz wirklich gelöscht werden?",
        "(inactive):(inaktiv)",
        "(empty):(leer)",
        "Confirmation:Bestätigung",
        "of {0}:von {0}"};
            this.c1DbNavigator1.VisualStyle = C1.Win.C1Input.VisualStyle.System;
            // 
            // JcDbPanelNavigator
            // 
            this.Controls.Add(this.c1DbNavigator1);
            this.Name = "JcDbPanelNavigator";
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.Controls.SetChildIndex(this.c1ToolBar1, 0);
            this.Controls.SetChildIndex(this.c1DbNavigator1, 0);
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1DbNavigator1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Applies the current application style. The navigator only gets the input style while it
        /// is in use, and the grid loses its border so it sits flat inside the panel. Any failure
        /// is shown as a warning instead of propagating.
        /// </summary>
        protected override void SetAppStyle()
        {
            try
            {
                base.SetAppStyle();

                if (UseNavigator)
                {
                    c1DbNavigator1.VisualStyle = JcAppStyleHandler.CurrentStyle.InputStyle;
                }
                if (sourceDbGrid != null)
                {
                    sourceDbGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
                }
            }
            catch (Exception ex)
            {
                JcContext.MessageBoxOkWarning(JcContext.ErrorMessage("Problem in JcDbPanelNavigator.SetAppStyle().", ex));
            }
        }

        /// <summary>
        /// Controls whether the navigator is shown; the null check lets a subclass set it before
        /// the navigator exists, in which case only the flag is stored.
        /// </summary>
        protected bool UseNavigator
        {
            get { return useNavigator; }
            set
            {
                useNavigator = value;
                if (c1DbNavigator1 != null) c1DbNavigator1.Visible = value;
            }
        }

        /// <summary>
        /// Setting a non-null DataSet binds its first table to the navigator and then loads the
        /// sort fields. Each step has its own try, so a failed binding still lets the sort order
        /// load. Setting null only clears the field and leaves the navigator's previous binding as
        /// it was.
        /// </summary>
        public override DataSet SourceDataSet
        {
            get { return sourceDataSet; }

            set
            {
                sourceDataSet = value;
                if (sourceDataSet != null)
                {
                    try
                    {
                        c1DbNavigator1.DataSource = sourceDataSet.Tables[0];
                    }
                    catch (System.Exception ex)
                    {
                        JcContext.MessageBoxOkWarning("SourceDataSet konnte nicht an Navigator gebunden werden.\n" + ex.Message);
                    }
                    try
                    {
                        SetOrderByFields();
                    }
                    catch (System.Exception ex)
                    {
                        JcContext.MessageBoxOkWarning("Problem beim Laden der Sortierung.\n" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// The getter reads the base permission and, as a side effect, pushes it into the grid's
        /// AllowAddNew when the two differ, so the grid follows changes made to the base value
        /// elsewhere. Both branches return the base value. The setter writes the base value first
        /// and then the grid.
        /// </summary>
        public override bool AllowInsert
        {
            get
            {
                bool bAllowInsert = base.AllowInsert;

                if (SourceDbGrid != null)
                {
                    if (SourceDbGrid.AllowAddNew != bAllowInsert)
                    {
                        SourceDbGrid.AllowAddNew = bAllowInsert;
                    }

                    return bAllowInsert;
                }
                else
                {
                    return base.AllowInsert;
                }
            }
            set
            {
                base.AllowInsert = value;

                if (SourceDbGrid != null)
                {
                    SourceDbGrid.AllowAddNew = value;
                }
            }
        }

        /// <summary>
        /// Same pattern as AllowInsert, mapped to the grid's AllowUpdate.
        /// </summary>
        public override bool AllowUpdate
        {
            get
            {
                bool bAllowUpdate = base.AllowUpdate;

                if (SourceDbGrid != null)
                {
                    if (SourceDbGrid.AllowUpdate != bAllowUpdate)
                    {
                        SourceDbGrid.AllowUpdate = bAllowUpdate;
                    }

                    return bAllowUpdate;
                }
                else
                {
                    return base.AllowUpdate;
                }
            }
            set
            {
                base.AllowUpdate = value;

                if (SourceDbGrid != null)
                {
                    SourceDbGrid.AllowUpdate = value;
                }
            }
        }

        /// <summary>
        /// Same pattern as AllowInsert, mapped to the grid's AllowDelete.
        /// </summary>
        public override bool AllowDelete
        {
            get
            {
                bool bAllowDelete = base.AllowDelete;

                if (SourceDbGrid != null)
                {
                    if (SourceDbGrid.AllowDelete != bAllowDelete)
                    {
                        SourceDbGrid.AllowDelete = bAllowDelete;
                    }

                    return bAllowDelete;
                }
                else
                {
                    return base.AllowDelete;
                }
            }
            set
            {
                base.AllowDelete = value;

                if (SourceDbGrid != null)
                {
                    SourceDbGrid.AllowDelete = value;
                }
            }
        }

        /// <summary>
        /// Assigning the grid only stores it; binding, permissions and events come from InitDbGrid,
        /// which must be called afterwards.
        /// </summary>
        public JcDbGrid SourceDbGrid
        {
            get { return sourceDbGrid; }
            set
            {
                sourceDbGrid = value;
            }
        }

        // --- Jc-Standardmethoden ---
        //
        public override void InitializeJcControl()
        {
            // Runs only once. It places the navigator 2 pixels from the left at the bottom of its
            // parent: for example, a parent 304 high and a navigator 22 high give y = 282. A
            // failure here is reported, and base initialisation still runs.
            if (!Initialised)
            {
                try
                {
                    c1DbNavigator1.Location = new Point(2, c1DbNavigator1.Parent.Height - c1DbNavigator1.Height);
                }
                catch (System.Exception ex)
                {
                    JcContext.MessageBoxOkWarning(JcContext.ErrorMessage("Problem beim Setzen der Position des Navigators.", ex));
                }

                base.InitializeJcControl();
            }
        }

        /// <summary>Öffentlicher Member. Initialisiert das DbGrid (SourceDbGrid).</summary>
        /// 
        /// <remarks>
        /// Vor dem Aufruf der Methode muss das SourceDbGrid gesetzt sein.
        /// 
        /// Es wird folgendes initialisiert:
        /// 
        /// 1. DataSource für das Grid
        /// 2. Grid-Properties (AllowAddNew, AllowDelete, AllowUpdate)
        /// 3. Grid-Events (UpdateRequired, ControlChanged, ContextMenu, DragDrop)
        /// 
        /// Zusätzlich wird die Methode InitDbGridColumnLayout() aufgerufen.
        /// 
        /// <example>
        /// 
        /// // Beispiel für Aufruf / Bindung an Grid:
        /// 
        /// private void InitDbPanel()
        /// {
        ///     InitDbGrid(DbGrid);
        ///
        ///     // Hier weitercoden nach Initialisierung des DbGrids (z.B. Layout der Navigatorbuttons etc.)
        /// }
        /// 
        /// </example>
        /// </remarks>
        public void InitDbGrid()
        {
            // Guards the parameterless overload so it never passes a null grid on; the exception
            // is thrown to the caller, not shown in a message box.
            if (SourceDbGrid == null)
            {
                throw new JcException(JcErrorLevel.Error, "InitDbGrid() darf nur aufgerufen werden, wenn vorher das SourceDbGrid gesetzt wurde");
            }

            InitDbGrid(SourceDbGrid);
        }

        /// <summary>Initialisiert das übergebene JcDbGrid.</summary>
        /// <remarks>
        /// Es werden DataSource, Properties und Events gesetzt. Zusätzlich wird das Layout des Grids geladen.
        /// </remarks>
        public virtual void InitDbGrid(JcDbGrid grid)
        {
            // Without a DataSet there is nothing to bind, so the grid is left untouched and no
            // events are hooked.
            if (SourceDataSet == null) return;

            try
            {
                grid.SuspendLayout();

                // The data source is set before the permissions and the column layout, because
                // InitDbGridColumnLayout checks the grid's data column names.
                grid.SetDataSource(SourceDataSet.Tables[0]);

                // A grid that the designer left undocked is made to fill its container; an
                // explicit dock setting is kept.
                if (grid.Dock == DockStyle.None)
                {
                    grid.Dock = DockStyle.Fill;
                }

                // The grid takes the panel's qualified name before its column layout is loaded.
                grid.QualifiedName = this.QualifiedName;

                // Reading these properties first runs the getters above, which may already sync
                // the grid; the values are then assigned explicitly.
                grid.AllowAddNew = this.AllowInsert;
                grid.AllowDelete = this.AllowDelete;
                grid.AllowUpdate = this.AllowUpdate;

                // A layout failure is reported separately, so the event hooking below still runs.
                try
                {
                    this.InitDbGridColumnLayout(grid);
                }
                catch (System.Exception ex1)
                {
                    JcContext.MessageBoxOkWarning("Problem beim Initialisieren des Column-Layouts des Grids " + grid.Name + "\n" + ex1.Message);
                }

                grid.UpdateRequired += new System.EventHandler(grid_UpdateRequired);
                grid.ControlChanged += new System.EventHandler(grid_ControlChanged);

                grid.InsertingContextMenu += new MenuEventHandler(grid_InsertingContextMenu);

                // Drag support is wired only when the panel allows it. The mouse handlers detect a
                // drag start, and the drag handlers accept JcDataObjectContainer drops.
                if (AllowDragDrop)
                {
                    grid.AllowDrag = true;
                    grid.AllowDrop = true;
                    grid.MouseDown += new MouseEventHandler(grid_MouseDown);
                    grid.MouseUp += new MouseEventHandler(grid_MouseUp);
                    grid.MouseMove += new MouseEventHandler(grid_MouseMove);
                    grid.DragDrop += new DragEventHandler(grid_DragDrop);
                    grid.QueryContinueDrag += new QueryContinueDragEventHandler(grid_QueryContinueDrag);
                    grid.DragOver += new DragEventHandler(grid_DragOver);
                }

                // Before a refresh, the handler below ends editing on the grid and clears its
                // changed flag.
                this.BeforeCommandRefreshClicked += new EventHandler(JcDbPanelNavigator_BeforeCommandRefreshClicked);

                grid.ResumeLayout();
            }
            catch (System.Exception ex)
            {
                JcContext.MessageBoxOkWarning("Problem beim initialisieren des Grids " + grid.Name + "\n" + ex.Message);
            }
        }

        /// <summary>
        /// Returns null when no grid or no table is set. Otherwise it builds a book with the
        /// panel's settings key and caption. The book is filled from the data table, limited to the
        /// columns visible in the grid's current split and grouped by the grid's group-by columns.
        /// If no column is visible, a warning is shown and the book is returned without a data
        /// source.
        /// </summary>
        protected override JcExcelBook GetExcelBook()
        {
            JcExcelBook eb = null;

            if (this.SourceDbGrid != null && this.SourceDataTable != null)
            {
                JcDbGrid grid = SourceDbGrid;
                DataTable data = SourceDataTable;

                eb = CreateExcelBook();
                eb.SetSettingBaseKey(this.BaseKey);
                eb.BookCaption = this.Caption;

                // VisibleColumns yields a comma-separated list; for example, "Name,City" becomes
                // the array {"Name", "City"} below.
                string visibleColumns = grid.VisibleColumns(SourceDbGrid.SplitIndex);

                if (visibleColumns.Length == 0)
                {
                    JcContext.MessageBoxOkWarning("Keine Spalten eingeblendet.");
                }
                else
                {
                    string groupByColumns = grid.GroupByColumns();
                    // Splitting an empty string would give one empty name, so the no-grouping case
                    // passes an empty array instead.
                    if (groupByColumns.Length > 0)
                    {
                        eb.SetDataSource(data, visibleColumns.Split(','), groupByColumns.Split(','));
                    }
                    else
                    {
                        eb.SetDataSource(data, visibleColumns.Split(','), new string[] {});
                    }
                }
            }
            return eb;
        }

        /// <summary>Öffentlicher Member. Initialisiert den Columnlayout von SourceDbGrid im JcDbPanel.</summary>
        /// 
        /// <remarks>
        /// Die Initialisierung des Layouts wird von InitDbGrid() durchgeführt.
        /// 
        /// Diese Methode ist überschreibbar, z.B. um auf Ereignisse einzuwirken,
        /// die beim Initialisieren der Grid auftreten, wie z.B. Comboboxen zu befüllen.
        /// 
        /// Für die abgeleiteten Forms sollte InitDbGridColumnLayout nur für Sonderformatierungen tatsächlich
        /// überschrieben werden. Der Standardaufruf der abgeleiteten Form muss LoadColumnLayout sein - nach 
        /// dem Aufruf von LoadColumnLayout der abgeleiteten Form können weitere spezielle Initialisierungen
        /// innerhalb des abgeleiteten Forms folgen, wie das Hinzufügen von Combobox-Inhalten.
        /// </remarks>
        public virtual void InitDbGridColumnLayout(JcDbGrid grid)
        {
            // The saved layout is loaded first, and the timestamp format below is then applied on
            // top of it.
            grid.LoadColumnLayout();

            if (grid.AutoColumnNames.Count > 0)
            {
                string[] strArFieldsWithTS = {"ts", "TS"};

                foreach (string strFieldName in strArFieldsWithTS)
                {
                    if (grid.AutoColumnNames.Contains(strFieldName) && grid.DataColumnNames.Contains(strFieldName))
                    {
                        grid.Columns[strFieldName].NumberFormat = "dd.MM.yyyy HH:mm:ss";
                    }
                }
            }
        }

        /// <summary>
        /// Remembers the grid's current row before a reload so that AfterLoadData can return to it.
        /// </summary>
        public override void BeforeLoadData()
        {
            if (SourceDbGrid != null)
            {
                SourceDbGrid.SaveBookmark();
            }
        }

        public override void AfterLoadData()
        {
            if (SourceDbGrid != null)
            {
                // Restores the row saved in BeforeLoadData and ends any edit mode left from before
                // the reload; the base class then finishes.
                SourceDbGrid.SetBookmark();
                SourceDbGrid.EditActive = false;
            }

            base.AfterLoadData();
        }

        /// <summary>
        /// Wraps the base save with bookmark handling. When the adapter does not requery after an
        /// update, the current row is saved before the save and restored after it. If the adapter
        /// reports update errors, the grid restores its last changed row before the bookmark is
        /// set. The base result is returned unchanged.
        /// </summary>
        public override int UpdateData()
        {
            if (SourceDataAdapter != null && !SourceDataAdapter.RequeryAfterUpdate)
            {
                SourceDbGrid.SaveBookmark();
            }

            int result = base.UpdateData();

            if (SourceDataAdapter != null && SourceDbGrid != null)
            {
                if (SourceDataAdapter.HasUpdateErrors)
                {
                    SourceDbGrid.RestoreLastChangedRow(true);
                }

                if (!SourceDataAdapter.RequeryAfterUpdate)
                {
                    SourceDbGrid.SetBookmark();
                }
            }

            return result;
        }

        /// <summary>
        /// Saves through the grid with the adapter's user prompt switched off. The finally block
        /// puts the original prompt setting back even when the save throws. A JcException shows its
        /// full message, and any other exception shows its plain message.
        /// </summary>
        protected override void OnCommandUpdateClicked(object sender, ClickEventArgs e)
        {
            JcDataAdapter adapter = SourceDataAdapter;
            bool promptUser = adapter.PromptUser;
            try
            {
                adapter.PromptUser = false;
                SourceDbGrid.UpdateData();
            }
            catch (JcException ex)
            {
                JcContext.MessageBoxOkWarning(ex.FullMessage);
            }
            catch (Exception ex)
            {
                JcContext.MessageBoxOkWarning(ex.Message);
            }
            finally
            {
                adapter.PromptUser = promptUser;
            }
        }

        /// <summary>
        /// While the filter is in edit mode the navigator is hidden, and it is shown again when the
        /// filter closes. This only happens when a filter control exists and the navigator is in
        /// use.
        /// </summary>
        protected override void ToggleFilter(bool editMode)
        {
            base.ToggleFilter(editMode);
            if (SourceFilterControl != null && UseNavigator && c1DbNavigator1 != null)
            {
                c1DbNavigator1.Visible = !editMode;
            }
        }

        /// <summary>
        /// Runs before a refresh; it ends editing and clears the changed flag, so the grid holds no
        /// pending edit state when the data reloads.
        /// </summary>
        private void JcDbPanelNavigator_BeforeCommandRefreshClicked(object sender, EventArgs e)
        {
            if (SourceDbGrid != null)
            {
                SourceDbGrid.EditActive = false;
                SourceDbGrid.DataChanged = false;
            }
        }

        /// <summary>
        /// Previews the grid with the parent form's title as its heading; without a grid nothing
        /// happens.
        /// </summary>
        protected override void ShowPrintView()
        {
            if (SourceDbGrid != null)
            {
                SourceDbGrid.PreviewPrint(this.ParentForm.Text);
            }
        }

        #region grid_InsertingContextMenu
        /// <summary>
        /// Passes the grid's menu to InsertContextMenu so the panel's own entries are added to it.
        /// </summary>
        private void grid_InsertingContextMenu(object sender, MenuEventArgs e)
        {
            InsertContextMenu(e.Menu);
        }
        #endregion

        #region grid_UpdateRequired
        /// <summary>
        /// Saves immediately only when AutoUpdate is set; otherwise the change waits for an
        /// explicit update.
        /// </summary>
        private void grid_UpdateRequired(object sender, EventArgs e)
        {
            if (AutoUpdate)
            {
                UpdateData();
            }
        }
        #endregion

        #region grid_ControlChanged
        private void grid_ControlChanged(object sender, EventArgs e)
        {
            // Any control change in the grid marks the panel dirty.
            Dirty = true;
        }
        #endregion

        // --- DragDrop Events ---
        #region Drag-and-drop

        public Point DdStartPoint
        {
            // Exposes the pending drag start so other code can read or reset it.
            get { return ddStartPoint; }
            set { ddStartPoint = value; }
        }

        public int DdStartRow
        {
            get { return ddStartRow; }
            set { ddStartRow = value; }
        }

        /// <summary>
        /// Eventhandler für MouseDown des SoureGrids - Ermitteln der Zeilenposition
        /// </summary>
        private void grid_MouseDown(object sender, MouseEventArgs e)
        {
            JcDbGrid grid = (JcDbGrid)sender;

            int row;
            int col;
            // A drag start is recorded only when none is pending, the grid is not editing, the
            // left button is pressed and the point lies on a cell. CellContaining supplies the
            // row; the column is not used.
            if (ddStartPoint.IsEmpty && !grid.EditActive && e.Button == MouseButtons.Left && grid.CellContaining(e.X, e.Y, out row, out col))
            {
                ddStartPoint = new Point(e.X, e.Y);
                ddStartRow = row;
            }
        }

        /// <summary>
        /// Eventhandler für MouseUp des Grids - DDStart auf Empty setzen
        /// </summary>
        private void grid_MouseUp(object sender, MouseEventArgs e)
        {
            // Any button release clears the pending start, so a click without movement never
            // starts a drag.
            ddStartPoint = Point.Empty;
            ddStartRow = -1;
        }

        /// <summary>Eventhandler für MouseMove des SoureGrids - DragDrop starten.</summary>
        private void grid_MouseMove(object sender, MouseEventArgs e)
        {
            JcDbGrid grid = (JcDbGrid)sender;

            // A drag needs a recorded start, no active edit and the left button still held.
            if (!ddStartPoint.IsEmpty && !grid.EditActive && e.Button == MouseButtons.Left)
            {
                // The empty rectangle at the start point is inflated by JcLib.DragMinSize on every
                // side. With a size of 4 by 4 and a start at (100,50), it covers x from 96 up to
                // but not including 104, and y from 46 up to 54. The drag begins once the mouse
                // leaves that rectangle.
                Rectangle ddStartRectangle = new Rectangle(ddStartPoint, Size.Empty);
                ddStartRectangle.Inflate(JcLib.DragMinSize);
              
                if (!ddStartRectangle.Contains(e.X, e.Y))
                {
                    // Makes the pressed row current before DataObject() is called, since the mouse
                    // may now be over another row.
                    grid.Row = ddStartRow;

                    // Erzeuge DataObject des aktuellen Focusobjektes, das dieses Panel bearbeitet
                    JcDataClass dataObject = DataObject();
                    if (dataObject != null)
                    {
                        JcDataObjectContainer container = new JcDataObjectContainer(dataObject);
                        container.SourceParent = this;

                        // DoDragDrop does not return until the drop or cancel has finished. The
                        // panel is stored as SourceParent so the drop handler can reload it.
                        grid.DoDragDrop(container, DragDropEffects.All);
                    }

                    // Reset after the drag, whether or not a data object was produced, so that a
                    // new drag needs a new press.
                    ddStartPoint = Point.Empty;
                    ddStartRow = -1;
                }
            }
        }

        /// <summary>Eventhandler für QueryContinueDrag des SourceGrids - DragDrop-Queries beantworten.</summary>
        private void grid_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Bit 1 of KeyState is the left mouse button. Escape takes priority over a held
            // button, and a released button without Escape leads to a drop.
            if ((e.KeyState & 1) == 1 && !e.EscapePressed)
            {
                // Mouse-Button 1 ist noch gedrückt, Operation weiterlaufen lassen
                e.Action = DragAction.Continue;
            }
            else if (e.EscapePressed)
            {
                // Operation unterbrechen.
                e.Action = DragAction.Cancel;
            }
            else
            {
                // Mouse-Button wurde losgelassen, Objekt droppen.
                e.Action = DragAction.Drop;
            }
        }

        /// <summary>Eventhandler für DragOver des TargetGrids.</summary>
        private void grid_DragOver(object sender, DragEventArgs e)
        {
            // Only a JcDataObjectContainer is accepted, looked up by its full type name. Bit 8 of
            // KeyState is the Ctrl key, which turns a move into a copy.
            if (e.Data.GetDataPresent(Type.GetType("BelvaRia.JcDataObjectContainer")))
            {
                if ((e.KeyState & 8) == 8)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.Move;
                }

                // Aktiviere das ParentForm, ansonsten 
                // wird der Dialog hinter den Hauptdialog einfrieren.
                this.ParentForm.Activate();
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }


        /// <summary>Eventhandler für DragDrop des SourceGrids.</summary>
        /// <remarks>
        /// <newpara/>Im DataObject bzw. DataContainer befindet sich ein Datensatz des SourceParents.
        /// Es handelt sich beim Container um ein <c>JcDataObjectContainer</c>, in dem wiederum ein 
        /// <c>JcDataClass</c>-Objekt enthalten ist.
        /// <newpara/>Sofern das Drag-und-drop lt. des Target-DataObjects erfolgreich war,
        /// werden das SourceParent und dieses Panel neu geladen.
        /// </remarks>
        private void grid_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // The drop is handled only for a JcDbGrid sender; the container is read back under
                // the same type name that DragOver checks.
                if (sender is JcDbGrid)
                {
                    IDataObject iData = e.Data;

                    // Check, ob die angefragte Information im IDataObject vorhanden ist
                    if (iData.GetDataPresent(Type.GetType("BelvaRia.JcDataObjectContainer")))
                    {
                        // Hole Container-Objekt "aus dem Regal", das initial mitgeliefert wurde
                        JcDataObjectContainer container = (JcDataObjectContainer)
                            iData.GetData(Type.GetType("BelvaRia.JcDataObjectContainer"));

                        if (container != null)
                        {
                            // Hole aus der Anfrage den Inhalt, der per DD-Operation transportiert wurde
                            JcDataClass dataObject_Source = container.DataObject;
                            // Stays null when the drop misses a cell or the cell has no data row,
                            // and in that case nothing is transferred or reloaded.
                            JcDataClass dataObject_Target = null;

                            JcDbGrid gridTarget = (JcDbGrid)sender;

                            int row;
                            int col;

                            // this.PointToClient converts the given screen coordinates to client coordinates
                            System.Drawing.Point screenPoint = gridTarget.PointToClient(new System.Drawing.Point(e.X, e.Y));

                            // Zeile und Spalte im Grid, auf die gedroppt wurde 
                            // (wird als Rückgabeparameter der Function CellContaining geliefert)
                            if (gridTarget.CellContaining(screenPoint.X, screenPoint.Y, out row, out col))
                            {
                                // The row is looked up from the converted client point, not from
                                // the row index that CellContaining returned.
                                DataRow targetRow = gridTarget.DataRow(screenPoint);
                                if (targetRow != null)
                                {
                                    dataObject_Target = DataObject(targetRow);
                                }

                            }

                            // Die DD-Funktionalität ist zweistufig. Einerseits wird die eigentliche DD-Operation
                            // und Übernahme, andererseits eine event. notwendige Anpassung der aktuell am Target
                            // aktivierten Element durchgeführt.

                            if (dataObject_Source != null && dataObject_Target != null && dataObject_Target.DragDrop(dataObject_Source, e.Effect))
                            {
                                // Handle/Refresh der Target-Element bzw. der Eltern-Elemente durchführen.

                                object sourceParent = container.SourceParent;
                                // A tree-node source refreshes its parent node in the tree, and
                                // another panel reloads its data. The check against this skips a
                                // panel that is its own source, because it is reloaded just below
                                // anyway.
                                if (sourceParent != null)
                                {
                                    if (sourceParent is JcTreeNode)
                                    {
                                        JcTreeNode myNode = (JcTreeNode)sourceParent;
                                        ((JcTreeView)myNode.TreeView).RefreshParentNode(myNode);
                                    }
                                    else if (sourceParent is JcDbPanel && !sourceParent.Equals(this))
                                    {
                                        ((JcDbPanel)sourceParent).LoadData();
                                    }
                                }

                                // The target panel always reloads after a successful transfer.
                                this.LoadData();
                            }
                        }
                        iData = null;
                    }
                }
            }
            catch (JcException exc)
            {
                // Drop failures appear as error boxes rather than warnings; a JcException shows
                // its full message.
                JcContext.MessageBoxOkError(exc.FullMessage);
            }
            catch (Exception exc)
            {
                JcContext.MessageBoxOkError(exc.Message);
            }
        }

        #endregion
    }


    /// <summary>
    /// JcDbPanelNavigatorHeader
    /// </summary>
    public class JcDbPanelNavigatorHeader : JcDbPanelNavigator
    {
        /// <summary>
        /// Header shown above the data area; Caption and Explanation are forwarded to it.
        /// </summary>
        protected BelvaRia.JcDataPanelHeader jcDataPanelHeader1;

        private System.Windows.Forms.Splitter splitter1;
        /// <summary>
        /// Public fill area below the header and the splitter.
        /// </summary>
        public System.Windows.Forms.Panel panelDataBottom;
        private System.ComponentModel.IContainer components;

        public JcDbPanelNavigatorHeader()
        {
            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();
        }

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing )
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
        /// Designer layout: the header docks to the top at 60 pixels, a 3-pixel splitter below it
        /// lets the user resize it, and panelDataBottom fills the rest. The order of Controls.Add
        /// makes the header dock first, then the splitter, then the fill panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.jcDataPanelHeader1 = new BelvaRia.JcDataPanelHeader();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelDataBottom = new System.Windows.Forms.Panel();
            this.panelMain.SuspendLayout();
            this.panelData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.SuspendLayout();

            // 
            // panelData
            // 
            this.panelData.Controls.Add(this.panelDataBottom);
            this.panelData.Controls.Add(this.splitter1);
            this.panelData.Controls.Add(this.jcDataPanelHeader1);

            // 
            // jcDataPanelHeader1
            // 
            this.jcDataPanelHeader1.AllowUpdate = true;
            this.jcDataPanelHeader1.BaseKey = "undefined_JcDbPanelMenu";
            this.c1CommandHolder1.SetC1ContextMenu(this.jcDataPanelHeader1, this.c1ContextMenuPanel);
            this.jcDataPanelHeader1.Caption = "";
            this.jcDataPanelHeader1.CaptionFromSettings = true;
            this.jcDataPanelHeader1.CaptionHeight = 32;
            this.jcDataPanelHeader1.ControlName = "JcDataPanelHeader";
            this.jcDataPanelHeader1.Dock = System.Windows.Forms.DockStyle.Top;
            this.jcDataPanelHeader1.Explanation = "";
            this.jcDataPanelHeader1.ExplanationFromSettings = true;
            this.jcDataPanelHeader1.Initialised = false;
            this.jcDataPanelHeader1.Location = new System.Drawing.Point(0, 0);
            this.jcDataPanelHeader1.Name = "jcDataPanelHeader1";
            this.jcDataPanelHeader1.Size = new System.Drawing.Size(416, 60);
            this.jcDataPanelHeader1.SourceDataTable = null;
            this.jcDataPanelHeader1.TabIndex = 1;

            //
            // splitter1
            //
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 60);
            this.splitter1.MinExtra = 2;
            this.splitter1.MinSize = 2;
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(416, 3);
            this.splitter1.TabIndex = 2;
            this.splitter1.TabStop = false;

            //
            // panelDataBottom
            //
            this.panelDataBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDataBottom.Location = new System.Drawing.Point(0, 63);
            this.panelDataBottom.Name = "panelDataBottom";
            this.panelDataBottom.Size = new System.Drawing.Size(416, 201);
            this.panelDataBottom.TabIndex = 6;

            // 
            // JcDbPanelNavigatorHeader
            // 
            this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuPanel);
            this.Name = "JcDbPanelNavigatorHeader";
            this.panelMain.ResumeLayout(false);
            this.panelData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// The caption is held by the header control, so reading and writing it goes there instead
        /// of to the base panel.
        /// </summary>
        public override string Caption
        {
            get { return jcDataPanelHeader1.Caption; }
            set { jcDataPanelHeader1.Caption = value; }
        }

        public override string Explanation
        {
            get { return jcDataPanelHeader1.Explanation; }
            set { jcDataPanelHeader1.Explanation = value; }
        }

        /// <summary>
        /// Runs only once. It reads the header height from user or server configuration, defaulting
        /// to the current height. A value that does not convert to an integer is ignored, and the
        /// designer height stays. The header is initialised before the base class.
        /// </summary>
        public override void InitializeJcControl()
        {
            if (!Initialised)
            {
                panelDataBottom.Dock = System.Windows.Forms.DockStyle.Fill;

                // The key built here is the same one SaveLayout writes, so a height saved there is
                // read back on the next start.
                string panelHeight = JcContext.UserOrServerConfig(QualifiedKey("headerPanel", "Height", ""), jcDataPanelHeader1.Height.ToString());

                try
                {
                    jcDataPanelHeader1.Height = Convert.ToInt32(panelHeight);
                }
                catch
                {
                }

                jcDataPanelHeader1.InitializeJcControl();

                base.InitializeJcControl();
            }
        }

        /// <summary>
        /// Stores the header height, including any change made by dragging the splitter, under the
        /// key that InitializeJcControl reads. It then saves the header layout and the base layout.
        /// </summary>
        public override void SaveLayout(JcDomain domain)
        {
            JcContext.SaveConfig(domain, QualifiedKey("headerPanel", "Height", ""), this.jcDataPanelHeader1.Height.ToString());

            jcDataPanelHeader1.SaveLayout(domain);
            base.SaveLayout(domain);
        }

        /// <summary>
        /// Copies the caption computed by the base class into the header after the base method has
        /// run.
        /// </summary>
        public override void SetPanelCaption()
        {
            base.SetPanelCaption();
            jcDataPanelHeader1.Caption = PanelCaption;
        }
    }


    /// <summary>
    /// Datenklasse der XML-Datei für die Loader<br/>
    /// </summary>
    public class JcXmlSqlPatch : JcXmlSqlDumpBase
    {
		/// <summary>
		/// Identifies this dump as a patch.
		/// </summary>
		public override JcXmlDumpType DumpType 
        {
			get { return JcXmlDumpType.Patch; }
		}

        //===============================================================
        /// <summary>
        /// XML-Dump konstruieren
        /// <param name="fileName">Name der XML-Datei</param> 
        /// </summary>
        public JcXmlSqlPatch(string fileName, JcConfigCheck check)
            : base(fileName, check)
        {
        }

        // initialize member variables and File attributes
        protected override void InitVersionRequirements()
        {
            // Copies target and current revisions only for the databases the config check is set
            // to configure; for a database that is not configured, the fields keep the values they
            // already had.
            JcConfigCheck context = ConfigCheck;

            if (context.ConfigureSysDb)
            {
                requiredSysDbBuild = context.RequiredSysDbBuild;     // Zielrevision der Systemdatenbank
                currentSysDbRevision = context.SysDbRevision;       // Aktuelle Revision der Systemdatenbank
            }

            if (context.ConfigureDataDb)
            {
                requiredDataDbBuild = context.RequiredDataDbBuild;     // Zielrevision der Datenbank
                currentDataDbRevision = context.DataDbRevision;       // Aktuelle Revision der Datenbank
            }
        }
    }
}
