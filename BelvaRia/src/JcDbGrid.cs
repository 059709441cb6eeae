/*
 * Extends the True DBGrid control with settings kept per grid and per split: column layout, row
 * height, filter operators, grouping and sort order are read and written under config keys that
 * all begin with QualifiedName. InitializeGrid wires the grid's events, styles and print setup
 * once and sets a flag, so LoadColumnLayout, which calls it first, can run again and again without
 * adding handlers twice. The context menu is rebuilt on every popup from the current selection,
 * the clipboard, the filters and the feature switches, and its commands run copy, paste, multi-row
 * delete, grouping and the order and column dialogs. Grid events are passed on as UpdateRequired,
 * ControlChanged, GridButtonClick and DefaultsRequired, and they also keep the shared Dirty flag
 * and LastChangedRow up to date. Columns named US, us or TS are filled in with the current user
 * and a timestamp before a row is committed and when rows are pasted.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using System.Data;
using C1.Win.C1Command;
using System.Drawing.Design;
using System.IO;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
 
namespace BelvaRia
{
	/// <summary>
	/// Grid control on which the rest of the program builds. The designer commands are kept in
	/// c1CommandHolder1 and shown through c1ContextMenuGrid.
	/// </summary>
	public class JcDbGrid:C1.Win.C1TrueDBGrid.C1TrueDBGrid
    {
        /// <summary>
        /// Context menu attached to the grid with SetC1ContextMenu. Its links are cleared and
        /// rebuilt on every popup, so links placed here at design time never show.
        /// </summary>
        protected C1.Win.C1Command.C1ContextMenu c1ContextMenuGrid;
        protected C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
        /// <summary>
        /// Public command objects. Each has its Click handler wired in InitializeComponent to a
        /// method in the c1Commands region, except c1CommandDeleteFilterbar and
        /// c1CommandDeleteSingleRow, which get theirs in InitializeGrid.
        /// </summary>
        public C1.Win.C1Command.C1Command c1CommandSelectOrderByFields;
        public C1.Win.C1Command.C1Command c1CommandSaveOrderByFields;
        public C1.Win.C1Command.C1Command c1CommandResetOrderByFields;
        public C1.Win.C1Command.C1Command c1CommandSaveOrderByFieldDefaults;
        public C1.Win.C1Command.C1Command c1CommandSelectVisibleFields;
        public C1.Win.C1Command.C1Command c1CommandSaveColumnLayout;
        public C1.Win.C1Command.C1Command c1CommandResetColumnLayout;
        public C1.Win.C1Command.C1Command c1CommandCopySelected;
        public C1.Win.C1Command.C1Command c1CommandPasteClipboard;
        public C1.Win.C1Command.C1Command c1CommandCopyVisibleSelected;
        public C1.Win.C1Command.C1Command c1CommandSaveColumnLayoutDefaults;
        /// <summary>
        /// CheckAutoToggle is set on this command, so a click flips Checked. The click handler and
        /// InsertContextMenu both read Checked to learn whether group-by mode is on.
        /// </summary>
        private C1.Win.C1Command.C1Command c1CommandEnableGrouping;
        /// <summary>
        /// Submenu whose design-time link is replaced on every popup by the sort commands, provided
        /// AllowOrderByDialog is true.
        /// </summary>
        protected C1.Win.C1Command.C1CommandMenu c1CommandMenuOrderBy;
        private C1.Win.C1Command.C1CommandLink c1CommandLink1;
        protected C1.Win.C1Command.C1CommandMenu c1CommandMenuFieldSelection;
        private C1.Win.C1Command.C1CommandLink c1CommandLink2;
        private C1.Win.C1Command.C1Command c1CommandExpandGroups;
        private C1.Win.C1Command.C1Command c1CommandCollapseGroups;
        /// <summary>
        /// This command's Click is wired in InitializeGrid, not in InitializeComponent, so it does
        /// nothing until the grid has been initialised.
        /// </summary>
        private C1.Win.C1Command.C1Command c1CommandDeleteFilterbar;
        /// <summary>
        /// This command's Click is wired only if AllowDeleteSingle is already true when
        /// InitializeGrid runs.
        /// </summary>
        private C1.Win.C1Command.C1Command c1CommandDeleteSingleRow;

		// Microsoft Designer Support
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Adds the grid to the container, so it is disposed along with it, and then builds the
		/// designer parts. Event wiring still waits for InitializeGrid.
		/// </summary>
		public JcDbGrid(System.ComponentModel.IContainer container) 
        {
			container.Add(this);
			InitializeComponent();
		}
		
		/// <summary>
		/// Builds only the designer parts. Until InitializeGrid is called, no grid events are
		/// handled and the styles are not applied.
		/// </summary>
		public JcDbGrid()
        {
			InitializeComponent();
        }

        // Dispose

        protected override void Dispose(bool disposing)
        {
            // Runs only for an explicit Dispose. It drops the handler on the static StyleLoaded
            // event under the same condition that InitializeGrid used to add it; otherwise the
            // static event would keep a reference to this grid and keep calling SetAppStyle on it.
            if (disposing)
            {
                if (!DesignMode && JcContext.EditStyles)
                {
                    BelvaRia.Styles.JcAppStyleHandler.StyleLoaded -= new EventHandler(JcAppStyleHandler_StyleLoaded); 
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
		
		/// <summary>
		/// Designer-built setup. It creates every command and registers it with the holder, sets
		/// the German captions and the images from resources, wires most Click handlers, attaches
		/// the context menu, and sets the grid's visual style, print defaults and PropBag. The two
		/// links captioned New Command are placeholders that InsertContextMenu clears.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JcDbGrid));
			this.c1ContextMenuGrid = new C1.Win.C1Command.C1ContextMenu();
			this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
			this.c1CommandSelectOrderByFields = new C1.Win.C1Command.C1Command();
			this.c1CommandSaveOrderByFields = new C1.Win.C1Command.C1Command();
			this.c1CommandResetOrderByFields = new C1.Win.C1Command.C1Command();
			this.c1CommandSaveOrderByFieldDefaults = new C1.Win.C1Command.C1Command();
			this.c1CommandSelectVisibleFields = new C1.Win.C1Command.C1Command();
			this.c1CommandSaveColumnLayout = new C1.Win.C1Command.C1Command();
			this.c1CommandResetColumnLayout = new C1.Win.C1Command.C1Command();
			this.c1CommandCopySelected = new C1.Win.C1Command.C1Command();
			this.c1CommandPasteClipboard = new C1.Win.C1Command.C1Command();
			this.c1CommandCopyVisibleSelected = new C1.Win.C1Command.C1Command();
			this.c1CommandSaveColumnLayoutDefaults = new C1.Win.C1Command.C1Command();
			this.c1CommandEnableGrouping = new C1.Win.C1Command.C1Command();
			this.c1CommandMenuOrderBy = new C1.Win.C1Command.C1CommandMenu();
			this.c1CommandLink1 = new C1.Win.C1Command.C1CommandLink();
			this.c1CommandMenuFieldSelection = new C1.Win.C1Command.C1CommandMenu();
			this.c1CommandLink2 = new C1.Win.C1Command.C1CommandLink();
			this.c1CommandExpandGroups = new C1.Win.C1Command.C1Command();
			this.c1CommandCollapseGroups = new C1.Win.C1Command.C1Command();
			this.c1CommandDeleteFilterbar = new C1.Win.C1Command.C1Command();
			this.c1CommandDeleteSingleRow = new C1.Win.C1Command.C1Command();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// c1ContextMenuGrid
			// 
			this.c1ContextMenuGrid.Name = "c1ContextMenuGrid";
			// 
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.Commands.Add(this.c1ContextMenuGrid);
			this.c1CommandHolder1.Commands.Add(this.c1CommandSelectOrderByFields);
			this.c1CommandHolder1.Commands.Add(this.c1CommandSaveOrderByFields);
			this.c1CommandHolder1.Commands.Add(this.c1CommandResetOrderByFields);
			this.c1CommandHolder1.Commands.Add(this.c1CommandSaveOrderByFieldDefaults);
			this.c1CommandHolder1.Commands.Add(this.c1CommandSelectVisibleFields);
			this.c1CommandHolder1.Commands.Add(this.c1CommandSaveColumnLayout);
			this.c1CommandHolder1.Commands.Add(this.c1CommandResetColumnLayout);
			this.c1CommandHolder1.Commands.Add(this.c1CommandCopySelected);
			this.c1CommandHolder1.Commands.Add(this.c1CommandPasteClipboard);
			this.c1CommandHolder1.Commands.Add(this.c1CommandCopyVisibleSelected);
			this.c1CommandHolder1.Commands.Add(this.c1CommandSaveColumnLayoutDefaults);
			this.c1CommandHolder1.Commands.Add(this.c1CommandEnableGrouping);
			this.c1CommandHolder1.Commands.Add(this.c1CommandMenuOrderBy);
			this.c1CommandHolder1.Commands.Add(this.c1CommandMenuFieldSelection);
			this.c1CommandHolder1.Commands.Add(this.c1CommandExpandGroups);
			this.c1CommandHolder1.Commands.Add(this.c1CommandCollapseGroups);
			this.c1CommandHolder1.Commands.Add(this.c1CommandDeleteFilterbar);
			this.c1CommandHolder1.Commands.Add(this.c1CommandDeleteSingleRow);
			this.c1CommandHolder1.Owner = this;
			// 
			// c1CommandSelectOrderByFields
			// 
			this.c1CommandSelectOrderByFields.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandSelectOrderByFields.Image")));
			this.c1CommandSelectOrderByFields.Name = "c1CommandSelectOrderByFields";
			this.c1CommandSelectOrderByFields.Text = "Sortierung bearbeiten";
			this.c1CommandSelectOrderByFields.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandSelectOrderByFields_Click);
			// 
			// c1CommandSaveOrderByFields
			// 
			this.c1CommandSaveOrderByFields.Name = "c1CommandSaveOrderByFields";
			this.c1CommandSaveOrderByFields.Text = "Sortierung speichern";
			this.c1CommandSaveOrderByFields.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandSaveOrderByFields_Click);
			// 
			// c1CommandResetOrderByFields
			// 
			this.c1CommandResetOrderByFields.Name = "c1CommandResetOrderByFields";
			this.c1CommandResetOrderByFields.Text = "Sortierung zurücksetzen";
			this.c1CommandResetOrderByFields.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandResetOrderByFields_Click);
			// 
			// c1CommandSaveOrderByFieldDefaults
			// 
			this.c1CommandSaveOrderByFieldDefaults.Name = "c1CommandSaveOrderByFieldDefaults";
			this.c1CommandSaveOrderByFieldDefaults.Text = "Sortierung als Standard speichern";
			this.c1CommandSaveOrderByFieldDefaults.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandSaveOrderByFieldDefaults_Click);
			// 
			// c1CommandSelectVisibleFields
			// 
			this.c1CommandSelectVisibleFields.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandSelectVisibleFields.Image")));
			this.c1CommandSelectVisibleFields.Name = "c1CommandSelectVisibleFields";
			this.c1CommandSelectVisibleFields.Text = "Spalten ein/ausblenden";
			this.c1CommandSelectVisibleFields.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandSelectVisibleFields_Click);
			// 
			// c1CommandSaveColumnLayout
			// 
			this.c1CommandSaveColumnLayout.Name = "c1CommandSaveColumnLayout";
			this.c1CommandSaveColumnLayout.Text = "Spalteneinstellungen speichern";
			this.c1CommandSaveColumnLayout.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandSaveColumnLayout_Click);
			// 
			// c1CommandResetColumnLayout
			// 
			this.c1CommandResetColumnLayout.Name = "c1CommandResetColumnLayout";
			this.c1CommandResetColumnLayout.Text = "Spalteneinstellungen rücksetzen";
			this.c1CommandResetColumnLayout.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandResetColumnLayout_Click);
			// 
			// c1CommandCopySelected
			// 
			this.c1CommandCopySelected.Name = "c1CommandCopySelected";
			this.c1CommandCopySelected.Text = "Auswahl kopieren (alle Spalten)";
			this.c1CommandCopySelected.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandCopySelected_Click);
			// 
			// c1CommandPasteClipboard
			// 
			this.c1CommandPasteClipboard.Name = "c1CommandPasteClipboard";
			this.c1CommandPasteClipboard.Text = "Aus Zwischenablage einfügen";
			this.c1CommandPasteClipboard.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandPasteClipboard_Click);
			// 
			// c1CommandCopyVisibleSelected
			// 
			this.c1CommandCopyVisibleSelected.Name = "c1CommandCopyVisibleSelected";
			this.c1CommandCopyVisibleSelected.Text = "Auswahl kopieren (nur sichtbare Spalten)";
			this.c1CommandCopyVisibleSelected.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandCopyVisibleSelected_Click);
			// 
			// c1CommandSaveColumnLayoutDefaults
			// 
			this.c1CommandSaveColumnLayoutDefaults.Name = "c1CommandSaveColumnLayoutDefaults";
			this.c1CommandSaveColumnLayoutDefaults.Text = "Spalteneinstellungen als Standard speichern";
			this.c1CommandSaveColumnLayoutDefaults.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandSaveColumnLayoutDefaults_Click);
			// 
			// c1CommandEnableGrouping
			// 
			this.c1CommandEnableGrouping.CheckAutoToggle = true;
			this.c1CommandEnableGrouping.Name = "c1CommandEnableGrouping";
			this.c1CommandEnableGrouping.Text = "Gruppierung ermöglichen";
			this.c1CommandEnableGrouping.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandEnableGrouping_Click);
			// 
			// c1CommandMenuOrderBy
			// 
			this.c1CommandMenuOrderBy.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLink1});
			this.c1CommandMenuOrderBy.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandMenuOrderBy.Image")));
			this.c1CommandMenuOrderBy.Name = "c1CommandMenuOrderBy";
			this.c1CommandMenuOrderBy.Text = "Sortierung ...";
			// 
			// c1CommandLink1
			// 
			this.c1CommandLink1.Text = "New Command";
			// 
			// c1CommandMenuFieldSelection
			// 
			this.c1CommandMenuFieldSelection.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLink2});
			this.c1CommandMenuFieldSelection.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandMenuFieldSelection.Image")));
			this.c1CommandMenuFieldSelection.Name = "c1CommandMenuFieldSelection";
			this.c1CommandMenuFieldSelection.Text = "Spalten ...";
			// 
			// c1CommandLink2
			// 
			this.c1CommandLink2.Text = "New Command";
			// 
			// c1CommandExpandGroups
			// 
			this.c1CommandExpandGroups.Name = "c1CommandExpandGroups";
			this.c1CommandExpandGroups.Text = "Alle Gruppen erweitern";
			this.c1CommandExpandGroups.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandExpandGroups_Click);
			// 
			// c1CommandCollapseGroups
			// 
			this.c1CommandCollapseGroups.Name = "c1CommandCollapseGroups";
			this.c1CommandCollapseGroups.Text = "Alle Gruppen reduzieren";
			this.c1CommandCollapseGroups.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandCollapseGroups_Click);
			// 
			// c1CommandDeleteFilterbar
			// 
			this.c1CommandDeleteFilterbar.Name = "c1CommandDeleteFilterbar";
			this.c1CommandDeleteFilterbar.Text = "Filterzeile löschen";
			// 
			// c1CommandDeleteSingleRow
			// 
			this.c1CommandDeleteSingleRow.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandDeleteSingleRow.Image")));
			this.c1CommandDeleteSingleRow.Name = "c1CommandDeleteSingleRow";
			this.c1CommandDeleteSingleRow.Text = "Zeile löschen";
			// 
			// 
			// 
			this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuGrid);
			// 
			// JcDbGrid
			// 
			this.CaptionHeight = 17;
			this.GroupByCaption = "Ziehen Sie die Spalten nach welchen Sie gruppieren möchten in diesen Bereich";
			this.Images.Add(((System.Drawing.Image)(resources.GetObject("$this.Images"))));
			this.PreviewInfo.Location = new System.Drawing.Point(0, 0);
			this.PreviewInfo.NavigationPaneDockingStyle = System.Windows.Forms.DockStyle.None;
			this.PreviewInfo.Size = new System.Drawing.Size(0, 0);
			this.PreviewInfo.ZoomFactor = 75;
			this.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("JcDbGrid.PrintInfo.PageSettings")));
			this.PrintInfo.PreviewFormClassName = "BelvaRia.JcPreviewForm";
			this.VisualStyle = C1.Win.C1TrueDBGrid.VisualStyle.Office2007Black;
			this.PropBag = resources.GetString("$this.PropBag");
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region private fields

		/// <summary>
		/// Guards InitializeGrid. Without it, each call to LoadColumnLayout would subscribe every
		/// handler again, and each event would then fire its handler several times.
		/// </summary>
		bool initialised=false;

        #endregion

        #region public properties

        /// <summary>
        /// Becomes true after the first InitializeGrid call made outside design mode, and stays
        /// false in the designer.
        /// </summary>
        public bool Initialised
        {
            get { return initialised; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Sets up the grid once, and only at run time. It sets navigation and filter options,
        /// subscribes all the internal handlers, applies the app style and the print style, and
        /// subscribes to style reloads. Later calls return at once, so it is safe to call from
        /// LoadColumnLayout.
        /// </summary>
        public virtual void InitializeGrid()
        {
            if (!this.DesignMode)
            {
                if (!initialised)
                {
                    // Tab moves through the columns and on into the next split, and
                    // WrapCellPointer lets the cell pointer wrap from the end of one row to the
                    // next.
                    TabAcrossSplits = true;
                    TabAction = TabActionEnum.GridNavigation;
                    // The filter bar has to be on, because LoadFilterOperators, SetFilter,
                    // InsertDefaultValues and the filter-clearing commands all work through the
                    // columns' FilterText.
                    FilterBar = true;
                    WrapCellPointer = true;
                    // This caption replaces the one set in InitializeComponent once the grid runs.
                    GroupByCaption = "Ziehen Sie einen oder mehrere Spalten-Header in diesen Bereich um nach diesen Spalten zu gruppieren";

                    // jcDbGrid_Error shows the grid's own error messages with captions in place of
                    // field names.
                    Error += new C1.Win.C1TrueDBGrid.ErrorEventHandler(jcDbGrid_Error);
                    ValueItemError += new C1.Win.C1TrueDBGrid.ColEventHandler(UserTrueDbGrid_ValueItemError);
                    c1ContextMenuGrid.Popup += new EventHandler(c1ContextMenuGrid_Popup);
                    OnAddNew += new EventHandler(JcDbGrid_OnAddNew);
                    BeforeColUpdate += new BeforeColUpdateEventHandler(JcDbGrid_BeforeColUpdate);
                    BeforeUpdate += new CancelEventHandler(JcDbGrid_BeforeUpdate);
                    BeforeDelete += new CancelEventHandler(JcDbGrid_BeforeDelete);
                    BeforeInsert += new CancelEventHandler(JcDbGrid_BeforeInsert);
                    // AfterDelete gets two handlers. One relays UpdateRequired, the other raises
                    // ControlChanged and sets Dirty, so a single delete does all three.
                    AfterUpdate += new EventHandler(JcDbGrid_UpdateRequired);
                    AfterDelete += new EventHandler(JcDbGrid_UpdateRequired);
                    AfterColUpdate += new ColEventHandler(JcDbGrid_AfterColUpdate);
                    AfterDelete += new EventHandler(JcDbGrid_AfterDelete);
                    ButtonClick += new ColEventHandler(JcDbGrid_ButtonClick);
                    c1CommandDeleteFilterbar.Click += new ClickEventHandler(c1CommandDeleteFilterbar_Click);
                    KeyPress += new KeyPressEventHandler(JcDbGrid_KeyPress);
                    KeyDown += new KeyEventHandler(JcDbGrid_KeyDown);
                    DoubleClick += new EventHandler(JcDbGrid_DoubleClick);
                    AfterSort += new C1.Win.C1TrueDBGrid.FilterEventHandler(JcDbGrid_AfterSort);
                    GroupColMove += new C1.Win.C1TrueDBGrid.GroupColMoveEventHandler(JcDbGrid_GroupColMove);
                    MouseDown += new MouseEventHandler(JcDbGrid_MouseDown);
                    // AllowDeleteSingle must be set before this call for the delete-row command to
                    // get its Click handler. InsertContextMenu checks the property again on each
                    // popup.
                    if (AllowDeleteSingle)
                    {
                        c1CommandDeleteSingleRow.Click += new ClickEventHandler(c1CommandDeleteSingleRow_Click);
                    }
                    // The app style is applied before the print style. SetAppStyle may raise
                    // AppStyleSet, so listeners already see a styled grid during initialisation.
                    SetAppStyle();
                    SetPrintInfoStyle();
                    // The matching unsubscribe is in Dispose, under the same JcContext.EditStyles
                    // check.
                    if (JcContext.EditStyles)
                    {
                        Styles.JcAppStyleHandler.StyleLoaded += new EventHandler(JcAppStyleHandler_StyleLoaded); 
                    }
                    // Set last, so an exception in the steps above leaves the grid uninitialised
                    // and a later call tries again.
                    initialised = true;
                }
            }
        }

        // AppStyleSet

        public event EventHandler AppStyleSet;

        /// <summary>
        /// Runs whenever the application loads a style, so an open grid picks up the new colours at
        /// once.
        /// </summary>
        private void JcAppStyleHandler_StyleLoaded(object sender, EventArgs e)
        {
            SetAppStyle();
        }

        /// <summary>
        /// Copies the colours, the visual style and the marquee from
        /// JcAppStyleHandler.CurrentStyle, forces floating cell tips and alternating rows, and then
        /// raises AppStyleSet. Any exception, for example when no current style is loaded, is shown
        /// as a warning and not rethrown, and in that case AppStyleSet is not raised.
        /// </summary>
        protected virtual void SetAppStyle()
        {
            try
            {
                BelvaRia.Styles.JcAppStyle appstyle=BelvaRia.Styles.JcAppStyleHandler.CurrentStyle;
                VisualStyle = appstyle.TruDbGridStyle;
                CellTips = CellTipEnum.Floating;
                OddRowStyle.BackColor = appstyle.OddRowBackColor;
                EvenRowStyle.BackColor = appstyle.EvenRowBackColor;
                OddRowStyle.ForeColor = appstyle.OddRowForeColor;
                EvenRowStyle.ForeColor = appstyle.EvenRowForeColor;
                HighLightRowStyle.BackColor = appstyle.HighlightRowBackColor;
                HighLightRowStyle.ForeColor = appstyle.HighlightRowForeColor;
                EditorStyle.BackColor = appstyle.EditorBackColor;
                MarqueeStyle = appstyle.MarqueeStyle;
                // The odd and even row colours above only take effect when AlternatingRows is on.
                AlternatingRows = true;
                // Raised after every property has been set, so handlers can override any of them.
                if (AppStyleSet != null)
                {
                    AppStyleSet(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                // The message is German and reads roughly "problem initialising a grid in
                // SetAppStyle()", followed by the exception text.
                JcContext.MessageBoxOkWarning(JcContext.ErrorMessage("Problem beim Initialisieren eines Grids in SetAppStyle().", ex));
            }
        }

        /// <summary>
        /// Hook that LoadColumnLayout calls for each split before that split's stored layout is
        /// applied. The base version only sets the column caption height to 28 pixels.
        /// </summary>
        public virtual void LoadSplitStyle(C1.Win.C1TrueDBGrid.Split split)
        {
            split.ColumnCaptionHeight = 28;
        }

        #endregion
        #region Dirty-Flag

        /// <summary>
        /// Set to true after a column update, after a delete and when a new row is started inline.
        /// This class never clears it, so resetting it is left to the code that uses the Dirty
        /// property.
        /// </summary>
        private bool dirty=false;

        public bool Dirty
        {
            get { return dirty; }
            set { dirty = value; }
        }

        #endregion

        #region data bookmarks

        /// <summary>
        /// Bookmark stored by SaveBookmark and restored by SetBookmark; SetBookmark ignores values
        /// below 0. It starts at 0, so calling SetBookmark before any SaveBookmark moves the grid
        /// to bookmark 0.
        /// </summary>
        private int lastBookmark;

        public int LastBookmark
        {
            get { return lastBookmark; }
            set { lastBookmark = value; }
        }

        #endregion

        #region Fieldname Collections

        /// <summary>
        /// Data fields to show as button columns. LoadColumnLayout hands this same list to the
        /// layout object of every split.
        /// </summary>
        System.Collections.ArrayList buttonFieldnames = new System.Collections.ArrayList();
        /// <summary>
        /// Data fields that LoadColumnLayout locks in every split after the stored layout has been
        /// applied. InitAutoColumnNames adds the auto-filled columns here.
        /// </summary>
        private System.Collections.ArrayList lockFieldnames = new System.Collections.ArrayList();
        /// <summary>
        /// Data fields that UpdateAutoValues and InsertAutoValues fill with the user name or a
        /// timestamp.
        /// </summary>
        System.Collections.ArrayList autoColumnNames = new System.Collections.ArrayList();

        /// <summary>
        /// The setters replace the whole list, while InitAutoColumnNames only appends to whichever
        /// list is current when it runs.
        /// </summary>
        public System.Collections.ArrayList ButtonFieldnames
        {
            get { return buttonFieldnames; }
            set { buttonFieldnames = value; }
        }
        public System.Collections.ArrayList LockFieldnames
        {
            get { return lockFieldnames; }
            set { lockFieldnames = value; }
        }

        /// <summary>
        /// Virtual, so a subclass can supply its own list. Both auto-value methods read through
        /// this property, not through the field.
        /// </summary>
        public virtual System.Collections.ArrayList AutoColumnNames
        {
            get { return autoColumnNames; }
            set { autoColumnNames = value; }
        }
        #endregion

        #region ParentForm, QualifiedName

        /// <summary>
        /// Cached by the ParentForm getter.
        /// </summary>
        System.Windows.Forms.Form parentForm = null;
        private string qualifiedName = "";
        private int rowHeightDefault = 15;

        /// <summary>
        /// Looked up through JcLib.ParentForm on the first read at run time and kept from then on.
        /// In the designer it stays null and the lookup is tried again on the next read.
        /// </summary>
        public Form ParentForm
        {
            get
            {
                if (parentForm == null)
                {
                    if (!this.DesignMode)
                    {
                        parentForm = JcLib.ParentForm(this);
                    }
                }
                return parentForm;
            }
        }

        /// <summary>
        /// Prefix of every config key this grid reads or writes. It is built once as
        /// JcLib.QualifiedParentName + "_" + Name, so a grid named grid1 under the qualified name
        /// Main_Panel1 gets Main_Panel1_grid1. Renaming the control or its parents moves all of its
        /// stored settings to new keys.
        /// </summary>
        public string QualifiedName
        {
            get
            {
                // An empty string means the name has not been built yet, so setting the property
                // to "" makes the next read build it again.
                if (qualifiedName == "")
                {
                    if (!this.DesignMode)
                    {
                        qualifiedName = JcLib.QualifiedParentName(this);
                        qualifiedName = qualifiedName + "_" + this.Name;
                    }
                }
                return qualifiedName;
            }
            // An explicit value replaces the built name. Set it before any Load method runs, or
            // settings are read under the old key.
            set
            {
                qualifiedName = value;
            }
        }

        #endregion

        #region Filters

        /// <summary>
        /// Reads the server setting QualifiedName + "_FilterOperators" and applies each listed
        /// operator to its column. If the setting is missing, ServerConfig returns null and nothing
        /// changes. For example, "Name:LIKE,Id:=" gives Name the operator LIKE with filter text
        /// "%%", and gives Id the operator "=".
        /// </summary>
        public void LoadFilterOperators()
        {
            string filterOps;
            filterOps = JcContext.ServerConfig(this.QualifiedName + "_FilterOperators", null);
            if (filterOps != null)
            {
                // Fieldname1:Operator1,Fieldname2:Operator2, ... des mit "server" vorgesetzten Parameters <this.QualifiedName>_FilterOperators

                string filterOpsLine = filterOps;
                // Splitting on commas means that neither field names nor operators can contain a
                // comma.
                string[] fieldsValues = filterOpsLine.Split(',');

                C1DataColumnCollection dgc = this.Columns;

                foreach (string pairFieldOperator in fieldsValues)
                {
                    // Splitting at most into two parts keeps any later colon inside the operator,
                    // so "A:x:y" gives field A the operator "x:y". An entry without a colon, or
                    // with either side empty, is skipped.
                    string[] fieldValue = pairFieldOperator.Split(":".ToCharArray(), 2);
                    if (fieldValue.Length == 2)
                    {
                        string dataField = fieldValue[0];
                        string filterOp = fieldValue[1];
                        if (dataField != "" && filterOp != "")
                        {
                            // Field names that are not columns of this grid are skipped.
                            if (dgc[dataField] != null)
                            {
                                dgc[dataField].FilterOperator = filterOp;
                            }
                            // The LIKE default is set only for a field found in this grid.
                            if (dgc[dataField] != null && filterOp == "LIKE")
                            {
                                // "%%" marks an empty LIKE filter. InsertContextMenu does not
                                // count it as an active filter, DeleteFilterField restores it, and
                                // InsertDefaultValues ignores it.
                                dgc[dataField].FilterText = "%%";
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Autofield-Verwaltung

        /// <summary>
        /// Fuellt die Spalten US und TS in die Collection der automatisch zu füllenden Spalten.
        /// </summary>
        public void InitAutoColumnNames()
        {
            // Adds every column whose DataField is exactly "us", "US" or "TS" to both
            // AutoColumnNames and LockFieldnames, so such columns are stamped automatically and
            // cannot be edited. The match is case-sensitive, so "Ts" is not matched. Each call
            // appends again, so calling this twice lists the same fields twice.
            if (!this.DesignMode)
            {
                C1DataColumnCollection dgc = Columns;
                foreach (C1DataColumn dc in dgc)
                {
                    string dataFieldName = dc.DataField;
                    // UpdateAutoValues also handles "UserLastUpdated" and "TimeLastUpdated", but
                    // those names reach AutoColumnNames only if other code adds them.
                    switch (dataFieldName)
                    {
                        case "us":
                        case "US":
                        case "TS":
                            AutoColumnNames.Add(dataFieldName);
                            LockFieldnames.Add(dataFieldName);
                            break;
                    }
                }
            }
        }

        #endregion
        #region Rowheight

        /// <summary>
        /// Fallback height, 15 by default, used by LoadRowHeight when neither a user nor a server
        /// setting exists.
        /// </summary>
        public int RowHeightDefault
        {
            get { return rowHeightDefault; }
            set { rowHeightDefault = value; }
        }

        /// <summary>
        /// Applies the stored row height from the user setting, falling back to the server setting
        /// and then to RowHeightDefault.
        /// </summary>
        public virtual void LoadRowHeight()
        {
            try
            {
                // The key is QualifiedName + "_RowHeight".
                int rowHeight = JcContext.UserOrServerConfigToInt32(this.QualifiedName + "_RowHeight", RowHeightDefault);
                // Zero or a negative value leaves the current height unchanged. Any exception,
                // such as an unreadable number, is swallowed, so loading the layout goes on.
                if (rowHeight > 0)
                {
                    RowHeight = rowHeight;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the current height to the user setting. SaveColumnLayout calls this even when it
        /// is saving server defaults, so the row height is stored only per user.
        /// </summary>
        public void SaveRowHeight()
        {
            int rowHeight = RowHeight;
            JcContext.SaveUserConfig(this.QualifiedName + "_RowHeight", rowHeight.ToString());
        }

        #endregion

        #region Feature switches

        /// <summary>
        /// Feature switches, all true by default. They are read each time the context menu opens,
        /// and AllowGrouping also controls whether LoadGrouping restores anything.
        /// </summary>
        private bool allowGrouping = true;
        private bool allowOrderByDialog = true;
        private bool allowFieldselectionDialog = true;

        public bool AllowGrouping
        {
            get { return allowGrouping; }
            set { allowGrouping = value; }
        }

        public bool AllowOrderByDialog
        {
            get { return allowOrderByDialog; }
            set { allowOrderByDialog = value; }
        }

        public bool AllowFieldselectionDialog
        {
            get { return allowFieldselectionDialog; }
            set { allowFieldselectionDialog = value; }
        }

        #endregion

        #region Grouping persistency

        /// <summary>
        /// Restores group-by mode and the grouped columns from the settings QualifiedName +
        /// "_GroupMode" and "_GroupedColumns". It does nothing when AllowGrouping is false. If the
        /// mode is off, only DataView is set back to Normal.
        /// </summary>
        public void LoadGrouping()
        {
            if (AllowGrouping)
            {
                // Reads the user setting, falling back to the server setting and then to false.
                // SaveGrouping writes this value as "True" or "False".
                bool groupMode = JcContext.UserOrServerConfigToBoolean(QualifiedName+"_GroupMode", false);
                DataView = groupMode ? DataViewEnum.GroupBy : DataViewEnum.Normal;
                if (groupMode)
                {
                    // Keeps the context menu's grouping toggle in step with the restored mode, so
                    // the expand and collapse entries appear.
                    c1CommandEnableGrouping.Checked = groupMode;
                    string groupedFields = JcContext.UserOrServerConfig(QualifiedName+"_GroupedColumns", "");
                    if (groupedFields != "")
                    {
                        string groupedFieldsLine = groupedFields;
                        string[] fieldNames = groupedFieldsLine.Split(',');
                        if (fieldNames.Length > 0)
                        {
                            C1DataColumnCollection cdc = this.Columns;
                            C1.Win.C1TrueDBGrid.GroupedColumnCollection gcc = this.GroupedColumns;
                            // Existing grouped columns are cleared first, so the stored list, such
                            // as "Region,City", fully replaces the current grouping, in the stored
                            // order.
                            gcc.Clear();
                            foreach (string fieldName in fieldNames)
                            {
                                C1DataColumn dc = null;
                                // An unknown field name is reported in a warning and skipped. The
                                // try covers an indexer that throws, and the null check covers one
                                // that returns null.
                                try
                                {
                                    dc = this.Columns[fieldName];
                                }
                                catch
                                {
                                    JcContext.MessageBoxOkWarning("Versuch, nach der unbekannten Spalte "+fieldName +" zu gruppieren");
                                }
                                if (dc !=null)
                                {
                                    dc.GroupInfo.OutlineMode = OutlineModeEnum.AutoExpand;
                                    // Tells JcDbGrid_AfterSort to add the default sort order after
                                    // the next sort condition, so rows within the groups stay
                                    // ordered.
                                    SortRequired = true;
                                    gcc.Add(dc);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the grouping state to the given domain. GroupByColumns() returns "" when the grid
        /// is not in group-by mode, so switching grouping off also saves an empty column list.
        /// </summary>
        public void SaveGrouping(JcDomain domain)
        {
            bool groupMode = DataView == DataViewEnum.GroupBy;
            JcContext.SaveConfig(domain, QualifiedName + "_GroupMode", groupMode.ToString());
            // Stored as comma-separated data fields, the format that LoadGrouping splits again.
            JcContext.SaveConfig(domain, QualifiedName + "_GroupedColumns", GroupByColumns());
        }
        #endregion
        #region Load/Save column layout

        /// <summary>
        /// Loads every stored setting into the grid, and the order matters. It initialises the grid
        /// first, then applies the row height and the filter operators, then for each split the
        /// split style, the stored column layout and the locks, then the dropdown layouts and the
        /// grouping, and last the sort icons. ResetColumnLayout and the column dialog call it again
        /// to apply changed settings.
        /// </summary>
        public virtual void LoadColumnLayout()
        {
            this.SuspendLayout();
            // InitializeGrid returns at once after its first run, so repeated loads do not
            // duplicate handlers.
            InitializeGrid();

            LoadRowHeight();
            LoadFilterOperators();

            // Starts at -1 and is incremented at the top of the loop, so the first split gets
            // index 0 and the key QualifiedName_0.
            int splitCount = -1;

            foreach (Split split in Splits)
            {
                splitCount++;
                LoadSplitStyle(split);
                string qualifiedGridName1 = QualifiedName + "_" + splitCount.ToString();
                // Each split's layout is stored under its own key, for example Main_grid1_0 and
                // Main_grid1_1. SaveColumnLayout builds the same keys.
                JcDisplayColumns columnLayout = new JcDisplayColumns(qualifiedGridName1, split.DisplayColumns);
                columnLayout.ButtonFieldnames = ButtonFieldnames;
                columnLayout.LoadColumnLayout();
                // Applied after the stored layout has been loaded, so every split ends up with
                // these columns locked.
                foreach (string fieldname in LockFieldnames)
                {
                    split.DisplayColumns[fieldname].Locked = true;
                }

            }

            // Entries come from AddDropDown and are keyed by column name, so each value is a
            // JcDbDropdown. The cast fails for any other object put in through the
            // DropDownCollection setter.
            if (DropDownCollection.Count > 0)
            {
                JcNameObjectCollection jcc = DropDownCollection;
                foreach (string ddKey in DropDownCollection)
                {
                    JcDbDropdown dd = (JcDbDropdown)jcc[ddKey];
                    dd.LoadLayout();
                }
            }

            // Grouping is restored after the columns are laid out, and sort icons last, so they
            // match the current DataTable sort.
            LoadGrouping();

            // Reads OrderByColumns, which casts DataSource to DataTable, so the grid must be bound
            // to a DataTable or to nothing at this point.
            SetSortIcons();

            this.ResumeLayout();
        }

        /// <summary>
        /// Throws away this grid's user settings and reloads. Every load falls back to the server
        /// setting, and then to the built-in default, when no user value exists.
        /// </summary>
        public void ResetColumnLayout()
        {
            // Deletes the user-domain settings stored under this grid's QualifiedName.
            JcContext.DeleteSettings("user", QualifiedName, false);
            JcContext.ResetUserConfig();
            LoadColumnLayout();
        }

        /// <summary>
        /// Saves for the current user only.
        /// </summary>
        public void SaveColumnLayout()
        {
            SaveColumnLayout(JcDomain.User);
        }

        /// <summary>
        /// Only the exact, case-sensitive string "server" selects server defaults. Any other value,
        /// "Server" or null included, saves for the user.
        /// </summary>
        public void SaveColumnLayout(string domain)
        {
            JcDomain dom = (domain == "server") ? JcDomain.Server : JcDomain.User;
            SaveColumnLayout(dom);
        }

        /// <summary>
        /// Saves each split's layout under QualifiedName_&lt;split index&gt;, together with the
        /// grouped fields. It then saves the row height to the user domain, the dropdown layouts
        /// only when saving server defaults, and the grouping to the given domain.
        /// </summary>
        public void SaveColumnLayout(JcDomain domain)
        {
            int splitCount = -1;

            this.SuspendLayout();

            // Data fields of the grouped columns in order. When nothing is grouped the array is
            // empty.
            string[] fieldnames = new string[GroupedColumns.Count];

            if (GroupedColumns.Count > 0)
            {
                for (int i = 0; i < GroupedColumns.Count; i++)
                {
                    fieldnames[i] = GroupedColumns[i].DataField;
                }
            }

            foreach (Split split in Splits)
            {
                splitCount++;
                string qualifiedGridName1 = QualifiedName + "_" + splitCount.ToString();
                JcDisplayColumns columnLayout = new JcDisplayColumns(qualifiedGridName1, split.DisplayColumns);
                // Every split receives the same array of grouped fields.
                columnLayout.GroupByColumns = fieldnames;
                columnLayout.SaveColumnLayout(domain);
            }
            // Always stored per user, whatever domain was asked for.
            SaveRowHeight();
            // Dropdown layouts are saved only as server defaults, and always with the domain
            // string "server".
            if (domain == JcDomain.Server && DropDownCollection.Count > 0)
            {
                JcNameObjectCollection jcc = DropDownCollection;
                foreach (string ddKey in DropDownCollection)
                {
                    JcDbDropdown dd = (JcDbDropdown)jcc[ddKey];
                    dd.SaveLayout("server");
                }
            }
            // Saved last, so it covers the grouping as it stands after the layout has been saved.
            SaveGrouping(domain);

            this.ResumeLayout();
        }

        #endregion
        #region buttonClick

        /// <summary>
        /// Raised when a cell's button is clicked, and also when a character is typed into a button
        /// column outside the filter bar.
        /// </summary>
        public event JcDbGridColEventHandler GridButtonClick;

        /// <summary>
        /// Wraps the grid's event arguments together with a reference to this grid, the column
        /// index and the column.
        /// </summary>
        private void JcDbGrid_ButtonClick(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
        {
            if (GridButtonClick != null)
            {
                GridButtonClick(sender, new JcDbGridColEventArgs(this, e.ColIndex, e.Column));
            }
        }
        #endregion

        #region Keyboard event handling

        /// <summary>
        /// Tab and Enter are left to grid navigation. Any other character typed into a cell whose
        /// display column has Button set, while the filter bar is not active, raises
        /// GridButtonClick as if the button had been clicked. The key is not marked handled, so the
        /// grid still processes it.
        /// </summary>
        private void JcDbGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                case (char)9: // TAB
                    break;
                case (char)13: // RETURN
                    break;
                default:
                    // Uses the split that has focus and the current column Col as the column index
                    // into it.
                    Split split = Splits[SplitIndex];
                    C1.Win.C1TrueDBGrid.C1DisplayColumn displayCol = split.DisplayColumns[Col];
                    // In the filter bar, typing has to reach the filter cell, so the button action
                    // is not triggered there.
                    if (!split.FilterActive && displayCol.Button)
                    {
                        if (GridButtonClick != null)
                        {
                            GridButtonClick(sender, new JcDbGridColEventArgs(this, Col, displayCol));
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the Delete key is handled here.
        /// </summary>
        private void JcDbGrid_KeyDown(object sender, KeyEventArgs e)
        {
            Keys key = e.KeyCode;
            switch (key)
            {
                case Keys.Delete:
                    // With two or more selected rows, the delete goes through DeleteMultipleRows,
                    // which confirms and deletes by primary key. With one or no selected row, this
                    // handler does nothing and does not mark the key handled.
                    if (this.SelectedRows.Count > 1)
                    {
                        DeleteMultipleRows();
                    }
                    break;
            }
        }

        #endregion

        #region DefaultsRequired

        /// <summary>
        /// This event is raised, when inserting new data
        /// into an editable jcDbGrid.
        /// The event should be on the target form.
        /// </summary>
        public event JcDbGridEventHandler DefaultsRequired;

        #endregion
        #region BeforeColUpdate, BeforeUpdate, BeforeDelete, LastChangedRow

        /// <summary>
        /// Stamps the auto columns just before the grid commits a changed row. UpdateAutoValues
        /// relies on being called at this point.
        /// </summary>
        private void JcDbGrid_BeforeUpdate(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
        {
            UpdateAutoValues();
        }

        /// <summary>
        /// Records the row before a delete, so jcDbGrid_Error can go back to it if the delete
        /// fails.
        /// </summary>
        private void JcDbGrid_BeforeDelete(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
        {
            SetLastChangedRow();
        }

        private void JcDbGrid_BeforeInsert(object sender, C1.Win.C1TrueDBGrid.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Records the row being edited, so jcDbGrid_Error can go back to it after a failed update.
        /// </summary>
        private void JcDbGrid_BeforeColUpdate(object sender, C1.Win.C1TrueDBGrid.BeforeColUpdateEventArgs e)
        {
            SetLastChangedRow();
        }

        #endregion
        // OnAddNew

        private Type addNewFormType = null;

        /// <summary>
        /// When set, starting a new row opens a modal form of this type instead of inline editing.
        /// JcLib.NewForm's result is cast to JcChildForm, so the type has to produce a JcChildForm.
        /// </summary>
        public Type AddNewFormType
        {
            get
            {
                return addNewFormType;
            }
            set
            {
                addNewFormType = value;
            }
        }

        /// <summary>
        /// The grid has AddNew enabled. Determine, whether AddNew
        /// should come up with an internal dialog (the default)
        /// or rather with a child form.
        /// </summary>
        private void JcDbGrid_OnAddNew(object sender, System.EventArgs e)
        {
            // There are two paths. With AddNewFormType set, a modal child form handles the insert.
            // Without it, the inline row gets its defaults from the filter bar and
            // DefaultsRequired lets the host add more.
            if (AddNewFormType != null)
            {
                JcChildForm childForm = (JcChildForm)JcLib.NewForm(AddNewFormType, true);
                if (childForm != null)
                {
                    // Cleared because an MDI child form cannot be shown modally.
                    childForm.MdiParent = null;
                    if (childForm.ShowDialog() == DialogResult.OK)
                    {
                        // Only a dialog closed with OK signals that the data changed.
                        if (UpdateRequired != null)
                        {
                            UpdateRequired(sender, e);
                        }
                    }
                    // Disposed whatever the dialog returned.
                    childForm.Dispose();
                }
            }
            else
            {
                // dirty=true, InsertDefaultValues
                Dirty = true;
                // Copies the filter bar values into the column defaults before DefaultsRequired is
                // raised, so handlers see those defaults and can override them.
                InsertDefaultValues();

                // Eventhandler "Defaultmode" auswerten
                if (DefaultsRequired != null)
                {
                    // Raised after Dirty is set and the filter defaults have been copied.
                    DefaultsRequired(sender, new JcDbGridEventArgs(this));
                }
            }
        }

        #region LastChangedRow

        /// <summary>
        /// -2 means nothing has been recorded yet, -1 means the change happened while a new row was
        /// being added, and 0 or more is the row index.
        /// </summary>
        private int lastChangedRow = -2;

        public int LastChangedRow
        {
            get { return lastChangedRow; }
        }

        /// <summary>
        /// Records the current row when no new row is pending. While a new row is being added it
        /// records -1 instead, so RestoreLastChangedRow goes to the new-row position.
        /// </summary>
        protected void SetLastChangedRow()
        {
            if (AddNewMode == AddNewModeEnum.NoAddNew)
            {
                lastChangedRow = this.Row;
            }
            else
            {
                lastChangedRow = -1;
            }
        }

        /// <summary>
        /// Goes back to the recorded row. For -1 it moves to the index just past the current
        /// split's last row, for example Row 5 for 5 rows, where the new row sits. For -2 it does
        /// nothing.
        /// </summary>
        public void RestoreLastChangedRow()
        {
            int cr = LastChangedRow;
            if (cr > -1)
            {
                Row = LastChangedRow;
            }
            else
            {
                if (cr == -1)
                {
                    // Uses the current split's Rows count as the position of the pending new row.
                    int r = Splits[SplitIndex].Rows.Count;
                    Row = r;
                }
            }
        }

        /// <summary>
        /// Restores the row as described above and then switches the current cell into editing.
        /// </summary>
        public void RestoreLastChangedRow(bool modified)
        {
            RestoreLastChangedRow();
            EditActive = true;
        }
        #endregion
        #region AfterUpdate, UpdateRequired

        /// <summary>
        /// Tells hosts that the underlying data changed. It is raised after a grid update or
        /// delete, after an OK from the AddNew form, by Delete, by DeleteMultipleRows when
        /// something was deleted, and once for each pasted row.
        /// </summary>
        public event EventHandler UpdateRequired;

        /// <summary>
        /// Shared handler for both AfterUpdate and AfterDelete.
        /// </summary>
        private void JcDbGrid_UpdateRequired(object sender, System.EventArgs e)
        {
            if (UpdateRequired != null)
            {
                UpdateRequired(sender, e);
            }
        }
        #endregion

        /// <summary>
        /// Raised after each column edit and after each delete, before Dirty is set.
        /// </summary>
        public event EventHandler ControlChanged;

        #region AfterColUpdate, AfterDelete

        /// <summary>
        /// Passes the change on to ControlChanged and marks the grid dirty.
        /// </summary>
        private void JcDbGrid_AfterColUpdate(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
        {
            if (ControlChanged != null)
            {
                // ColEventArgs derives from EventArgs, so the plain handler receives the grid's
                // own arguments, and listeners can cast them back.
                ControlChanged(sender, (EventArgs)e);
            }
            Dirty = true;
        }

        /// <summary>
        /// A delete counts as a change just like a column edit.
        /// </summary>
        private void JcDbGrid_AfterDelete(object sender, System.EventArgs e)
        {
            if (ControlChanged != null)
            {
                ControlChanged(sender, e);
            }
            Dirty = true;
        }
        #endregion

        #region Contextmenue

        /// <summary>
        /// Rebuilds the menu on every opening, so the entries follow the current selection,
        /// clipboard, filters and switches.
        /// </summary>
        private void c1ContextMenuGrid_Popup(object sender, EventArgs e)
        {
            C1.Win.C1Command.C1CommandMenu mnu = c1ContextMenuGrid;
            // Clearing first stops links from earlier popups from piling up.
            mnu.CommandLinks.Clear();
            InsertContextMenu(mnu);
        }

        // InsertingContextMenu - public

        public event MenuEventHandler InsertingContextMenu;
        
        // InsertContextMenu - protected

        /// <summary>
        /// This is the main point to insert menu links
        /// into the context menu. The event InsertingContextMenu
        /// allows to insert further menu links 
        /// and menus before the menu commands.
        /// </summary>
        protected virtual void InsertContextMenu(C1.Win.C1Command.C1CommandMenu mnu)
        {
            // Handlers of InsertingContextMenu add their links to the menu before any of the
            // grid's own links.
            MenuEventArgs mne = new MenuEventArgs(mnu);
            if (InsertingContextMenu != null)
            {
                InsertingContextMenu(this, mne);
            }

            // The single-row delete entry comes right after any host entries, starting its own
            // group.
            if (AllowDeleteSingle)
            {
                JcLib.InsertMenuCommand(mnu, c1CommandDeleteSingleRow, true);
            }

            // Says whether the next inserted link starts a new separator group. It is set to false
            // inside a group and back to true between groups.
            bool beginGroup = true;
            // Only system administrators get the entries that save the sort and the column layout
            // as server defaults.
            bool sysAdmin=JcContext.CurrentUser.Sysadmin;

            // put the column-widths and the orderByFields to the end (so they'll be grouped together).

            // Paste
            if (AllowAddNew)
            {
                // Paste is offered only if the grid allows adding rows and the clipboard holds
                // text.
                IDataObject data = Clipboard.GetDataObject();
                if (data.GetDataPresent(DataFormats.Text))
                {
                    string txtLines = (string)data.GetData(DataFormats.Text);
                    // The text must contain both a newline and a tab, at positions after the first
                    // character.
                    if (txtLines.IndexOf("\n") > 0 && txtLines.IndexOf("\t") > 0)
                    {
                        // Splitting into at most three parts, and asking for more than two, means
                        // the text needs at least two newlines. Text copied by CopyToClipboard,
                        // such as "Id\tName\r\n3\tA\r\n", gives three parts and passes. The same
                        // text without the final line break gives two parts and does not.
                        string[] lines = txtLines.Split("\n".ToCharArray(), 3);
                        if (lines.Length > 2)
                        {
                            JcLib.InsertMenuCommand(mnu, c1CommandPasteClipboard, beginGroup);
                            beginGroup = false;
                        }
                    }
                }
            }

            // copy
            if (SelectedRows.Count > 0)
            {
                // Both copy variants are offered together. Whether the first one opens a group
                // depends on whether paste was added above.
                JcLib.InsertMenuCommand(mnu, c1CommandCopySelected, beginGroup);
                JcLib.InsertMenuCommand(mnu, c1CommandCopyVisibleSelected, false);
                // The next section, the filter entry, starts a new group.
                beginGroup = true;
            }

            // delete filter
            if (AllowFilter)
            {
                // The clear-filter entry appears only if at least one column holds a real filter.
                bool filterFound = false;
                foreach (C1DataColumn dataCol in Columns)
                {
                    // "%%" is the empty LIKE placeholder and does not count as a filter.
                    if (dataCol.FilterText.Length > 0 && dataCol.FilterText != "%%")
                    {
                        filterFound = true;
                        break;
                    }
                }
                if (filterFound)
                {
                    JcLib.InsertMenuCommand(mnu, c1CommandDeleteFilterbar, true);
                }
            }

            // Grouping always starts a new group, whatever was added before it.
            beginGroup = true;

            // The toggle is always offered while grouping is allowed.
            if (AllowGrouping)
            {
                JcLib.InsertMenuCommand(mnu, c1CommandEnableGrouping, beginGroup);
                // Expand and collapse appear only while group-by mode is checked, and they are
                // grouped with the toggle.
                if (c1CommandEnableGrouping.Checked)
                {
                    beginGroup = false;
                    JcLib.InsertMenuCommand(mnu, c1CommandCollapseGroups, beginGroup);
                    JcLib.InsertMenuCommand(mnu, c1CommandExpandGroups, beginGroup);
                }
                beginGroup = true;
            }

            // Submenues - order first, filed selection second

            C1.Win.C1Command.C1CommandMenu orderMenu = c1CommandMenuOrderBy;
            // The sort submenu is refilled each time with edit, save and reset, plus save as
            // default for administrators.
            if (allowOrderByDialog)
            {
                orderMenu.CommandLinks.Clear();
                JcLib.InsertMenuCommand(orderMenu, c1CommandSelectOrderByFields, false);
                JcLib.InsertMenuCommand(orderMenu, c1CommandSaveOrderByFields, false);
                JcLib.InsertMenuCommand(orderMenu, c1CommandResetOrderByFields, false);
                if (sysAdmin)
                {
                    JcLib.InsertMenuCommand(orderMenu, c1CommandSaveOrderByFieldDefaults, false);
                }
                JcLib.InsertMenuCommand(mnu, orderMenu, beginGroup);
            }

            // The column submenu is built the same way and follows the sort submenu.
            C1.Win.C1Command.C1CommandMenu visibleMenu = c1CommandMenuFieldSelection;
            if (allowFieldselectionDialog)
            {
                visibleMenu.CommandLinks.Clear();
                JcLib.InsertMenuCommand(visibleMenu, c1CommandSelectVisibleFields, true);
                JcLib.InsertMenuCommand(visibleMenu, c1CommandSaveColumnLayout, false);
                JcLib.InsertMenuCommand(visibleMenu, c1CommandResetColumnLayout, false);
                if (sysAdmin)
                {
                    JcLib.InsertMenuCommand(visibleMenu, c1CommandSaveColumnLayoutDefaults, false);
                }
                JcLib.InsertMenuCommand(mnu, visibleMenu, beginGroup);
            }

        }

        #endregion
        #region Autofielder-Management (e.g. Timestamp and User)

        /// <summary>
        /// Updates the auto values.
        /// </summary>
        /// <remarks>
        /// This method has to be used in the BeforeUpdate-Event to ensure proper function.
        /// </remarks>
        protected virtual void UpdateAutoValues()
        {
            // For each name in AutoColumnNames, writes the current user name into US, us or
            // UserLastUpdated, and the current time into TS or TimeLastUpdated. The time is the
            // current culture's short date and short time joined by a space, without seconds.
            // Names not listed in the switch are ignored.
            C1DataColumnCollection dgc = Columns;
            try
            {
                // If a name is not a column of this grid, the indexer fails, and the catch shows
                // one warning and skips all the names after it.
                foreach (string dataFieldName in this.AutoColumnNames)
                {
                    switch (dataFieldName)
                    {
                        case "US":
                        case "us":
                        case "UserLastUpdated":
                            dgc[dataFieldName].Value = JcContext.CurrentUser.Username;
                            break;
                        case "TS":
                        case "TimeLastUpdated":
                            // Stored as text, so the column's type has to accept this
                            // culture-formatted string.
                            dgc[dataFieldName].Value = System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                JcContext.MessageBoxJcException(new JcException(JcErrorLevel.Warning, "Problem bei grid.UpdateAutoValues()\n" + ex.Message));
            }
        }
        /// <summary>
        /// Same mapping as UpdateAutoValues, but it sets DefaultValue instead of Value and knows
        /// only US, us and TS. The timestamp is taken when this method runs, not when the row is
        /// inserted.
        /// </summary>
        protected virtual void InsertAutoValues()
        {
            C1DataColumnCollection dgc = Columns;
            try
            {
                foreach (string dataFieldName in this.AutoColumnNames)
                {
                    switch (dataFieldName)
                    {
                        case "US":
                        case "us":
                            dgc[dataFieldName].DefaultValue = JcContext.CurrentUser.Username;
                            break;
                        case "TS":
                            dgc[dataFieldName].DefaultValue = System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                JcContext.MessageBoxJcException(new JcException(JcErrorLevel.Warning, "Problem bei grid.InsertAutoValues()\n" + ex.Message));
            }
        }
        #endregion

        #region InsertDefaultValues

        // InsertDefaultValues

        /// <summary>
        /// Copy the filter previously entered in the filter-bar
        /// as a default-value into the row about to be inserted.
        /// If the column has a dropdown we copy the 
        /// respective value-member, if available.
        /// </summary>
        protected virtual void InsertDefaultValues()
        {
            // For each column with a plain filter, that is a non-empty FilterText without "%", the
            // filter becomes the column default for the new row. When the column has a dropdown
            // whose value and display members differ, the first dropdown row whose display text
            // equals the filter supplies the value instead. For example, the filter "Berlin" on a
            // dropdown row with display "Berlin" and value 7 gives the default "7".
            foreach (C1DataColumn dataCol in this.Columns)
            {
                string filter = dataCol.FilterText;
                // Filters containing "%", LIKE patterns and the "%%" placeholder among them,
                // cannot serve as a value and are skipped.
                if (filter != "" && (filter.IndexOf("%") < 0) )
                {
                    bool set = false;
                    if (dataCol.DropDown !=null)
                    {
                        C1.Win.C1TrueDBGrid.C1TrueDBDropdown dd=dataCol.DropDown;
                        // When value and display members are the same, the filter text already is
                        // the value, so the plain default below is used.
                        if (dd.ValueMember != dd.DisplayMember)
                        {
                            // The dropdown's DataSource must be a DataTable, because the cast is
                            // not guarded.
                            DataTable dt = (DataTable)dd.DataSource;

                            // cannot use the internally used Rows.Find() method due to its exception "Rows.Find only accepts primary key as arguments"
                            // So I loop here using the Value-memeber (which might be a displaymember if valueMember==displayMember)

                            foreach (DataRow row in dt.Rows)
                            {
                                // Converted to a string before comparing in order to ensure string
                                // comparison even if target type object.
                                string val = Convert.ToString(row[dd.DisplayMember]);

                                if (val == filter)
                                {
                                    dataCol.DefaultValue = row[dd.ValueMember].ToString();
                                    set = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (!set)
                    {
                        // Reached when there is no dropdown or no matching display text. The raw
                        // filter text becomes the default.
                        dataCol.DefaultValue = filter;
                    }
                }
            }
        }

        #endregion

        #region SetDefaultValue, SetCheckboxColumn

        /// <summary>
        /// Setzt bei der Spalte mit dem Namen <colName> einen Default-Wert <defaultValue> ...
        /// </summary>
        public void SetDefaultValue(string colName, string defaultValue)
        {
            // Does nothing while the grid has no columns, for example before binding. An unknown
            // column name is reported in a warning.
            if (Columns.Count > 0)
            {
                C1.Win.C1TrueDBGrid.C1DataColumn col = null;
                try
                {
                    // The try and the null check together cover an indexer that throws and one
                    // that returns null for an unknown name.
                    col = this.Columns[colName];
                }
                catch
                {
                    JcContext.MessageBoxOkWarning("Versuch, einen Default-Wert für die unbekannte Spalte " + colName + " zu setzen");
                }
                if (col != null)
                {
                    col.DefaultValue = defaultValue;
                }
            }
        }

        public virtual void SetCheckBoxColumn(string colName)
        {
            // Same guards as SetDefaultValue. It is virtual, so a subclass can change how
            // check-box columns are presented.
            if (Columns.Count > 0)
            {
                C1.Win.C1TrueDBGrid.C1DataColumn col = null;
                try
                {
                    col = Columns[colName];
                }
                catch
                {
                    JcContext.MessageBoxOkWarning("Versuch, eine Checkbox für die unbekannte Spalte " + colName + " zu formatieren");
                }
                if (col != null)
                {
                    // Shows the column's values as check boxes.
                    col.ValueItems.Presentation = C1.Win.C1TrueDBGrid.PresentationEnum.CheckBox;
                }
            }
        }
        #endregion
        #region Delete Filter

        /// <summary>
        /// clear all filters
        /// </summary>
        public void DeleteFilter()
        {
            // Clears the filter of every display column in every split. A data column shown in
            // several splits is cleared once for each split, with the same result.
            int splitCount = -1;
            foreach (Split split in Splits)
            {
                splitCount++;
                foreach (C1DisplayColumn dispCol in split.DisplayColumns)
                {
                    DeleteFilterField(dispCol);
                }
            }
        }

        public void DeleteFilterField(C1DisplayColumn displayCol)
        {
                    // A LIKE column gets "%%" back instead of an empty text, keeping the
                    // placeholder that LoadFilterOperators set.
                    if (displayCol.DataColumn.FilterOperator == "LIKE")
                    {
                        displayCol.DataColumn.FilterText = "%%";
                    }
                    else
                    {
                        displayCol.DataColumn.FilterText = "";
                    }
        }
        #endregion

        #region SetFilter
        /// <summary>
        /// filters - NameValueCollection with DataFieldname as Key and Filterstring as Value
        /// </summary>
        public void SetFilter(NameValueCollection filters, bool deleteFirst)
        {
            // A null collection is ignored. Keys are data field names and values are filter
            // strings. With deleteFirst, all existing filters are cleared before the new ones are
            // set.
            if (filters != null)
            {
                // All filter changes are made between SuspendBinding and ResumeBinding.
                SuspendBinding();

                if (deleteFirst)
                {
                    DeleteFilter();
                }

                // Only fields shown in the split that has focus are applied. Other keys are
                // skipped without notice.
                Split split = this.Splits[this.SplitIndex];
                C1.Win.C1TrueDBGrid.C1DisplayColumnCollection cdc = split.DisplayColumns;
                foreach (string fieldname in filters.Keys)
                {
                    if (cdc[fieldname] != null)
                    {
                        C1.Win.C1TrueDBGrid.C1DataColumn dc = this.Columns[fieldname];

                        // anstelle von filterName=filter (e.g. ID=3) nah an die Anzeige des zugehörigen Strings setzen, wenn es eine Dropdown mit Value=ID gibt ...

                        string filterValue = filters[fieldname].ToString();
                        bool valueFilterSet = false;
                        // When the filter value is a dropdown key, the display text is filtered
                        // instead. For example, CityId "7" becomes FilterText "Berlin" when the
                        // dropdown row with key 7 shows "Berlin".
                        if (dc.DropDown != null)
                        {
                            C1.Win.C1TrueDBGrid.C1TrueDBDropdown dd = dc.DropDown;
                            if (dd.ValueMember != dd.DisplayMember)
                            {
                                DataTable dt = (DataTable)dd.DataSource;
                                // Rows.Find needs a primary key, so without one the lookup is
                                // skipped and the raw value is used.
                                DataRow row = dt.PrimaryKey.Length > 0 ? dt.Rows.Find(filterValue) : null;
                                if (row != null)
                                {
                                    dc.FilterText = row[dd.DisplayMember].ToString();
                                    valueFilterSet = true;
                                }
                            }
                        }
                        if (!valueFilterSet)
                        {
                            // A LIKE filter is wrapped in wildcards, so "Ber" becomes "%Ber%". The
                            // dropdown display text above is not wrapped.
                            if (dc.FilterOperator == "LIKE")
                            {
                                dc.FilterText = "%" + filterValue + "%";
                            }
                            else
                            {
                                dc.FilterText = filterValue;
                            }
                        }
                    }
                }
                // Rebinding resumes after every key has been applied.
                ResumeBinding();
            }
        }

        /// <summary>
        /// Fieldnames replaced with their caption.
        /// </summary>
        private string AliasedMessage(string message)
        {
            // Replaces every data field name in the message with its column caption, for the
            // columns of the split that has focus and in their display order. It is a plain,
            // case-sensitive substring replacement.
            Split split = Splits[SplitIndex];
            foreach (C1DisplayColumn dispCol in split.DisplayColumns)
            {
                string caption = dispCol.DataColumn.Caption;
                string dataField = dispCol.DataColumn.DataField;
                message = message.Replace(dataField, caption);
            }
            return message;
        }
        #endregion

        #region Navigation

        /// <summary>
        /// Zum nächsten Feld.
        /// </summary>
        protected int NextCol(int start, int deltaCols)
        {
            // Returns start unchanged when the split has no display columns.
            int ret = start;
            int columnCount = Splits[SplitIndex].DisplayColumns.Count;
            if (columnCount > 0)
            {
                // Wraps in both directions. With 5 columns, start 4 and delta +1 gives 5 % 5 = 0,
                // and start 0 and delta -1 gives (-1 % 5 + 5) % 5 = 4. The outer modulo keeps
                // negative results in range.
                ret = ((start + deltaCols) % columnCount + columnCount) % columnCount;
            }
            return ret;
        }

        /// <summary>
        /// Moves the current column by deltaCols, with wrap-around, and returns the column that was
        /// current before.
        /// </summary>
        public int MoveFocus(int deltaCols)
        {
            int oldCol = Col;
            Col = NextCol(oldCol, deltaCols);
            return oldCol;
        }

        #endregion
        #region Bookmark

        /// <summary>
        /// Top visible row saved together with the bookmark, so SetBookmark can restore the scroll
        /// position as well.
        /// </summary>
        private int lastFirstRow;
        // save bookmark

        public void SaveBookmark()
        {
            // Saves both the current row's bookmark and the top visible row, for SetBookmark.
            LastBookmark = Bookmark;
            lastFirstRow = this.FirstRow;
        }

        // set bookmark

        /// <summary>
        /// Restore the the last saved bookmark, scrolling up or down whenever necessary 
        /// to display the bookmarked row with a margin of three
        /// </summary>
        public void SetBookmark()
        {
            try
            {
                // Each saved value is restored only if it is 0 or more. The scroll correction
                // below then works on whatever Bookmark is current.
                if (LastBookmark > -1)
                {
                    Bookmark = LastBookmark;
                }
                int intBookmark = Bookmark;
                // Restoring the saved top row first keeps the view where it was when nothing
                // moved.
                if (lastFirstRow > -1)
                {
                    FirstRow = lastFirstRow;
                }
                // The correction runs only when there is a current row and at least one visible
                // row.
                int vr = (int)VisibleRows;
                if (intBookmark > -1 && vr > 0)
                {
                    int firstRow = FirstRow;
                    // Steps of 10 rows, reduced for short grids. With 8 visible rows the step is 8
                    // - 3 = 5, and with 3 or fewer visible rows it becomes 1.
                    int scrollChunk = 10;
                    if (scrollChunk > (vr - 1)) scrollChunk = vr - 3;
                    if (scrollChunk < 1) scrollChunk = 1;

                    bool scrolled = false;

                    // Scrolls up while the bookmarked row is at or above the top row. With
                    // bookmark 12, top 20 and step 10, the top becomes 10, and since 12 < 11 is
                    // false the loop stops there.
                    while (intBookmark < (firstRow + 1))
                    {
                        firstRow = firstRow - scrollChunk;
                        scrolled = true;
                    }
                    if (!scrolled)
                    {   // do only scroll down if we haven't scrolled up
                        // Scrolls down only when it did not scroll up, until the row is at least
                        // three rows above the bottom. With bookmark 50, top 20, 25 visible rows
                        // and step 10, 50 > 42 moves the top to 30, and 50 > 52 is false, so the
                        // loop stops.
                        while (intBookmark >
                            (firstRow + vr - 3))
                        {
                            firstRow = firstRow + scrollChunk;
                            scrolled = true;
                        }
                    }
                    // if we scrolled up or down we have to do the scroll
                    if (scrolled)
                    {
                        // The new top row is clamped to the range from 0 to the last row of the
                        // split that has focus.
                        if (firstRow < 0)
                        {
                            firstRow = 0;
                        }
                        else if (firstRow > Splits[SplitIndex].Rows.Count - 1)
                        {
                            firstRow = Splits[SplitIndex].Rows.Count - 1;
                        }
                        FirstRow = firstRow;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is shown as a warning and the grid stays where it was.
                JcContext.MessageBoxOkWarning("Problem beim Setzen des Grid-Bookmarks\n" + e.Message);
            }
        }
        #endregion

        #region Error Behandlung

        /// <summary>
        /// Shows the grid's error message with data field names replaced by captions, marks the
        /// error as handled and goes back to the row recorded before the failed change.
        /// </summary>
        private void jcDbGrid_Error(object sender, C1.Win.C1TrueDBGrid.ErrorEventArgs e)
        {
            string msg=AliasedMessage(e.Exception.Message);
            JcContext.MessageBoxOkWarning(msg );
            // Handled stops the grid from showing its own message as well.
            e.Handled = true;
            e.Continue = false;
            // Uses the row recorded by BeforeColUpdate or BeforeDelete. If nothing was recorded,
            // the value is -2 and the grid stays put.
            RestoreLastChangedRow();
        }

        /// <summary>
        /// Any value-item error shows the same fixed message naming this handler.
        /// </summary>
        private void UserTrueDbGrid_ValueItemError(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
        {
            JcContext.MessageBoxOkError("UserTrueDbGrid_ValueItemError");
        }
        #endregion

        #region Dropdowns

        /// <summary>
        /// Maps column names to the JcDbDropdown attached to them. LoadColumnLayout and
        /// SaveColumnLayout go through it to load and save the dropdown layouts.
        /// </summary>
        private JcNameObjectCollection dropDownCollection = new JcNameObjectCollection();

        public JcNameObjectCollection DropDownCollection
        {
            get { return dropDownCollection; }
            set { dropDownCollection = value; }
        }

        /// <summary>
        /// Attaches the dropdown to the named column and registers it under that name. Unknown
        /// column names are ignored.
        /// </summary>
        public void AddDropDown(string colName, JcDbDropdown dropDown)
        {
            if (Columns[colName] != null)
            {
                Columns[colName].DropDown = dropDown;
                DropDownCollection.Add(colName, dropDown);
                // While filtering is allowed, the filter cell of that column gets a button in
                // every split.
                if (AllowFilter)
                {
                    foreach (C1.Win.C1TrueDBGrid.Split split in Splits)
                    {
                        split.DisplayColumns[colName].FilterButton = true;
                    }
                }
            }
        }

        /// <summary>
        /// Undoes AddDropDown. It acts only when the column exists and currently has a dropdown.
        /// </summary>
        public void RemoveDropDown(string colName)
        {
            if (Columns[colName] != null)
            {
                if (Columns[colName].DropDown != null)
                {
                    Columns[colName].DropDown = null;
                    DropDownCollection.Remove(colName);
                    if (AllowFilter)
                    {
                        foreach (C1.Win.C1TrueDBGrid.Split split in Splits)
                        {
                            split.DisplayColumns[colName].FilterButton = false;
                        }
                    }
                }
            }
        }

        #endregion

        #region Print/PrintPreview

        /// <summary>
        /// Uses the parent form's caption as the page title, so the grid must sit on a form:
        /// ParentForm is null in the designer and when there is no parent form.
        /// </summary>
        public void PreviewPrint()
        {
            string title = ParentForm.Text;
            PreviewPrint(title);

        }

        /// <summary>
        /// Hides the marquee of the first split and the group-by area for the printout, sets the
        /// header and footer, shows the preview, and then puts both settings back.
        /// </summary>
        public virtual void PreviewPrint(string title)
        {
            MarqueeEnum marqueeStyle = Splits[0].MarqueeStyle;
            // The marquee is switched off so the current-cell highlight is not printed.
            Splits[0].MarqueeStyle = MarqueeEnum.NoMarquee;

            bool oldGroupByVisible = GroupByAreaVisible;
            GroupByAreaVisible = false;

            PrintInfo.PageHeader = title;
            string pageFooter;
            pageFooter = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
            // The footer has three tab-separated parts: product name and version, the print date
            // and time, and page placeholders with the German "von" for "of".
            PrintInfo.PageFooter = JcContext.License.ProduktName + " " + JcContext.License.VersionInfo.AssemblyShortVersion + "\t" + pageFooter + "\t \\p von \\P";
            PrintInfo.PrintPreview();
            // Restored after PrintPreview has returned.
            Splits[0].MarqueeStyle = marqueeStyle;
            GroupByAreaVisible = oldGroupByVisible;
        }

        /// <summary>
        /// Print defaults applied by InitializeGrid: grid colours, column headers repeated on each
        /// page, no highlighted selection, and a German progress caption.
        /// </summary>
        protected virtual void SetPrintInfoStyle()
        {
            PrintInfo.UseGridColors = true;
            PrintInfo.RepeatColumnHeaders = true;
            PrintInfo.ShowSelection = false;
            PrintInfo.ProgressCaption = "Druck-Voransicht wird erzeugt";
            // A new PageSettings replaces the one loaded from resources. Margins are in hundredths
            // of an inch, so 40 means 0.4 inch on each side.
            System.Drawing.Printing.PageSettings ps = new System.Drawing.Printing.PageSettings();
            ps.Margins.Left = 40;
            ps.Margins.Right = 40;
            ps.Margins.Top = 40;
            ps.Margins.Bottom = 40;
            PrintInfo.PageSettings = ps;
        }

        #endregion
        #region DataTable,...,FocusedDataRow

        /// <summary>
        /// Returns the DataTable behind the grid. A DataTable source is used directly. For a
        /// DataSet source it takes the table named by DataMember, or the first table when
        /// DataMember is empty. It never returns null: a missing source, a failed lookup or any
        /// other source type raises a JcException.
        /// </summary>
        public System.Data.DataTable SourceDataTable()
        {
            System.Data.DataTable dt = null;
            if (this.DataSource != null)
            {
                try
                {
                    // Any DataSource that is neither a DataTable nor a DataSet leaves dt null and
                    // ends in the last exception.
                    if (DataSource is DataTable)
                    {
                        dt = (DataTable)this.DataSource;
                    }
                    else if (DataSource is DataSet)
                    {
                        // A DataMember naming no table yields null, and a DataSet without tables
                        // fails in the lookup. Both end in a JcException.
                        DataSet ds = (DataSet)this.DataSource;
                        string dataMemberName = this.DataMember;
                        if (dataMemberName != null && dataMemberName != "")
                        {
                            dt = ds.Tables[this.DataMember];
                        }
                        else
                        {
                            dt = ds.Tables[0];
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new JcException(JcErrorLevel.Error, "Problem beim Bestimmen der Quell-DataTable", ex);
                }
            }
            else
            {
                throw new JcException(JcErrorLevel.Error, "Die Quell-DataTable kann nicht bestimmt werden, weil keine DAtenquelle gesetzt ist");
            }
            // Reached for a null table lookup or an unsupported source type.
            if (dt == null)
            {
                throw new JcException(JcErrorLevel.Error, "Die Quell-DataTable konnte nicht bestimmt werden");
            }
            return dt;
        }

        private DataColumn pkColumn = null;

        /// <summary>
        /// Primary-key column of the source table, looked up through JcLib.PkColumn and kept once
        /// found. Reading it at run time before a data source is set throws, because
        /// SourceDataTable throws in that case.
        /// </summary>
        public DataColumn PkColumn
        {
            get
            {
                if (pkColumn == null)
                {
                    if (!DesignMode)
                    {
                        DataTable dt = this.SourceDataTable();
                        if (dt != null)
                        {
                            // Stays null if the table has no primary key, so the lookup is tried
                            // again on the next read.
                            pkColumn = JcLib.PkColumn(dt);
                        }
                    }
                }
                return pkColumn;
            }
        }

        private string pkField = "";
        /// <summary>
        /// Name of the primary-key column, kept once found, and "" when there is none or in the
        /// designer. Paste and multi-row delete stop when it is empty.
        /// </summary>
        public string PkField
        {
            get
            {
                if (!this.DesignMode)
                {
                    if (pkField == "")
                    {
                        DataColumn pkColumn = PkColumn;
                        if (pkColumn != null)
                        {
                            pkField = pkColumn.ColumnName;
                        }
                    }
                }
                return pkField;
            }
        }

        /// <summary>
        /// Primary-key value of the current row, or null when there is no key column.
        /// </summary>
        public object PkValue
        {
            get
            {
                string pkName = this.PkField;
                object val = null;
                if (pkName != "")
                {
                    val = this.Columns[pkName].Value;
                }
                return val;
            }
        }

        /// <summary>
        /// Current primary-key value as an int. It returns 0 when there is no key, or when the
        /// value is DBNull or cannot be converted, so 0 cannot be told apart from those failures.
        /// </summary>
        public int PkValueInt32
        {
            get
            {
                string pkName = this.PkField;
                int val = 0;
                try
                {
                    val = Convert.ToInt32(this.Columns[pkName].Value);
                }
                catch
                {
                }
                return val;
            }
        }

        #endregion

        #region SetDataSource
        /// <summary>
        /// Verwendung, um anstelle des Binding des Grids an eine Datasource ad-hoc ein DataTable
        /// zuweisen zu können...setzt DataSource und macht ein Rebind.
        /// </summary>
        public void SetDataSource(DataTable dt)
        {
            // Assigns the table and rebinds. Passing null only clears DataSource, without a
            // rebind.
            this.DataSource = dt;
            if (dt != null)
            {
                this.Rebind(true);
            }
        }
        #endregion

        /// <summary>
        /// Gibt die aktuelle Datenzeile unter Punkt <p> im Grid zurück.
        /// Möglicherweise Null, falls an der Stelle keine Data-Zeile liegt.
        /// </summary>
        public DataRow DataRow(System.Drawing.Point p)
        {
            // Returns the source row under a point in grid coordinates, looked up by primary key.
            // It returns null when the source is not a DataTable, the point lies outside any cell,
            // or the key is empty.
            DataRow retRow = null;

            int rowIndex;
            int colIndex;
            if (DataSource is DataTable && CellContaining(p.X, p.Y, out rowIndex, out colIndex))
            {
                // Reads the key cell of the row under the point, whatever column the point is in.
                object keyValue = this[rowIndex, PkField];
                if (keyValue != null && keyValue.ToString() != "")
                {
                    DataTable dt = (DataTable)this.DataSource;
                    // Rows.Find needs a primary key defined on the table.
                    retRow = dt.Rows.Find(keyValue);
                }
            }

            return retRow;
        }

        /// <summary>
        /// The targetSourceMappings is a NameValueCollection, where
        /// key=targetFieldName and value=sourceFieldName
        /// whereas the gridSource is the source.
        /// </summary>
        protected void CopyFields(JcDbGrid gridSource, NameValueCollection targetSourceMappings)
        {
            // Copies each mapped value from the current row of the source grid into the current
            // row of this grid. A failed copy is reported and the loop goes on with the next
            // mapping.
            if (targetSourceMappings.Count > 0)
            {
                string sourceField = "";
                foreach (string targetField in targetSourceMappings.Keys)
                {
                    sourceField = targetSourceMappings[targetField];
                    try
                    {
                        Columns[targetField].Value = gridSource.Columns[sourceField].Value;
                    }
                    catch
                    {
                        JcContext.MessageBoxOkError("Kopieren des Wertes von " + sourceField + " auf " + targetField + " fehlgeschlagen");
                    }
                }
            }
            // Moves one column forward and back, so the current column ends where it started. This
            // also runs when there was nothing to copy.
            MoveFocus(1);
            MoveFocus(-1);
        }

        /// <summary>
        /// Gib die komma-separierten Namen der sichtbaren Spalten des angegebenen Splits zurück.
        /// </summary>
        public string VisibleColumns(int splitIndex)
        {
            // Comma-separated data fields of the visible columns of one split, in display order,
            // for example "Id,Name". A split with no visible columns gives "".
            Split split = Splits[splitIndex];
            string ret = "";
            if (split != null)
            {
                foreach (C1DisplayColumn disp in split.DisplayColumns)
                {
                    if (disp.Visible)
                    {
                        ret = ret + disp.DataColumn.DataField + ",";
                    }
                }
                // Only the trailing comma is removed.
                ret = ret.TrimEnd(',');
            }
            return ret;
        }

        /// <summary>
        /// Same as VisibleColumns but it includes hidden columns. The field and sort dialogs use it
        /// as the list of available fields.
        /// </summary>
        public string AvailableColumns(int splitIndex)
        {
            Split split = Splits[splitIndex];
            string ret = "";
            if (split != null)
            {
                foreach (C1DisplayColumn disp in split.DisplayColumns)
                {
                    ret = ret + disp.DataColumn.DataField + ",";
                }
                ret = ret.TrimEnd(',');
            }
            return ret;
        }

        #region OrderByColumns

        /// <summary>
        /// Sort order of the source DataTable's default view, as a comma list with " DESC" markers.
        /// The getter returns "" for a null source. Any other source than a DataTable makes the
        /// cast throw.
        /// </summary>
        public string OrderByColumns
        {
            get
            {
                string coll = "";
                DataTable dt = (DataTable)this.DataSource;
                if (dt != null)
                {
                    coll = dt.DefaultView.Sort;
                    // Normalises the Sort text. For example, "[Name], [Date] DESC" first becomes
                    // "[Name], [Date]_DESC", then the brackets are removed, then the spaces, and
                    // last "_DESC" is turned back into " DESC", giving "Name,Date DESC".
                    if (coll != "")
                    {
                        // Format orderByFields wie Old_OrderByFields
                        coll = Regex.Replace(coll, @"\s+DESC\b", "_DESC", RegexOptions.IgnoreCase);
                        // Catches a single-space " DESC" again after the regex, before all spaces
                        // are removed.
                        coll = coll.Replace(" DESC", "_DESC");
                        coll = coll.Replace("[", "");
                        coll = coll.Replace("]", "");
                        coll = coll.Replace(" ", "");
                        coll = coll.Replace("_DESC", " DESC");
                        coll = coll.Trim(',');
                    }
                }
                return coll;
            }
            set
            {
                // Writes the text straight into DefaultView.Sort, which must accept it, and
                // updates the column sort icons. A null source is ignored.
                DataTable dt = (DataTable)this.DataSource;
                if (dt != null)
                {
                    dt.DefaultView.Sort = value;
                    SetSortIcons();
                }
            }
        }

        /// <summary>
        /// Default sort order taken from the enclosing JcDbPanel, or "" when the grid is not inside
        /// one.
        /// </summary>
        public string DefaultOrderByColumns()
        {
            string coll = "";

            Control parentControl = JcLib.QualifiedParentControl(this);
            if (parentControl is JcDbPanel)
            {
                JcDbPanel dbp = (JcDbPanel)parentControl;
                coll = dbp.DefaultOrderByFields();
            }
            return coll;
        }

        #endregion
        #region GroupedColumns

        /// <summary>
        /// Comma-separated data fields of the grouped columns, in grouping order. With
        /// checkGroupMode it returns "" unless the grid is in group-by mode.
        /// </summary>
        public string GroupByColumns(bool checkGroupMode)
        {
            string coll = "";
            bool groupBy = DataView == DataViewEnum.GroupBy;
            // Passing false lists the grouped columns even when group-by mode is off.
            if (groupBy || !checkGroupMode)
            {
                foreach (C1DataColumn col in GroupedColumns)
                {
                    coll = coll + col.DataField + ",";
                }
                coll = coll.TrimEnd(',');
            }
            return coll;
        }

        public string GroupByColumns()
        {
            return GroupByColumns(true);
        }

        #endregion

        #region delete

        /// <summary>
        /// Multi-row delete is allowed by default. The single-row menu entry is off by default and
        /// must be enabled before InitializeGrid.
        /// </summary>
        private bool allowDeleteMultiple = true;
        private bool allowDeleteSingle = false;

        public bool AllowDeleteMultiple
        {
            get { return allowDeleteMultiple; }
            set { allowDeleteMultiple = value; }
        }
        public bool AllowDeleteSingle
        {
            get { return allowDeleteSingle; }
            set { allowDeleteSingle = value; }
        }

        /// <summary>
        /// Deletes the current row through the base grid only when AllowDelete is set, and then
        /// raises UpdateRequired.
        /// </summary>
        public override void Delete()
        {
            if (this.AllowDelete)
            {
                base.Delete();
                if (UpdateRequired != null)
                {
                    UpdateRequired(this, new EventArgs());
                }
            }
        }

        private void c1CommandDeleteSingleRow_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            Delete();
        }

        /// <summary>
        /// Deletes the selected rows from the source DataTable.
        /// </summary>
        protected void DeleteMultipleRows()
        {
            // Deletes the selected rows from the source DataTable by primary key, after a
            // confirmation. It needs AllowDelete, AllowDeleteMultiple, a non-empty primary-key
            // field, and a DataTable that supports Rows.Find.
            if (this.AllowDelete)
            {
                int selectedCount = SelectedRows.Count;

                if (selectedCount > 0)
                {
                    // When multi-delete is forbidden, a warning asks the user to delete rows one
                    // at a time.
                    if (!AllowDeleteMultiple)
                    {
                        JcContext.MessageBoxOkWarning("Mehrfachlöschung ist in diesem Grid verboten. Bitte einzeln löschen.");
                        return;
                    }
                    // SourceDataTable throws rather than returning null, so the null check below
                    // never stops the method.
                    string pkName = PkField;
                    DataTable dt = SourceDataTable();
                    if (dt != null)
                    {
                        string dataFieldName = PkField;
                        if (dataFieldName != "")
                        {
                            if (JcContext.MessageBoxOkCancelQuestion("Wollen Sie tatsächlich " + selectedCount.ToString() + " Datensätze löschen?") == DialogResult.OK)
                            {
                                // All key values are collected before any row is deleted. Deleting
                                // rows shifts the grid's row indices, so later selected indices
                                // would point at the wrong rows.
                                System.Collections.ArrayList keyValues = new System.Collections.ArrayList();

                                int i = -1;
                                foreach (int sr in SelectedRows)
                                {
                                    i++;
                                    keyValues.Add(this[sr, dataFieldName]);
                                }
                                if (i > -1)
                                {
                                    bool deleted = false;
                                    foreach (object key in keyValues)
                                    {
                                        // Rows with an empty key, or whose key is no longer found,
                                        // are skipped.
                                        DataRow row = (key != null && key.ToString() != "") ? dt.Rows.Find(key) : null;
                                        if (row != null)
                                        {
                                            row.Delete();
                                            deleted = true;
                                        }
                                    }
                                    // UpdateRequired is raised, and the selection cleared, only if
                                    // at least one row was actually deleted.
                                    if (deleted)
                                    {
                                        SelectedRows.Clear();
                                        if (UpdateRequired != null)
                                        {
                                            UpdateRequired(this, new EventArgs());
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }


        #endregion

        System.Collections.ArrayList dataColumnNames=null;

        /// <summary>
        /// List of all data field names, built on the first read and kept. Columns added or removed
        /// later are not reflected.
        /// </summary>
        public System.Collections.ArrayList DataColumnNames
        {
            get
            {
                if (dataColumnNames == null)
                {
                    dataColumnNames = new System.Collections.ArrayList();
                    foreach (C1DataColumn dc in Columns)
                    {
                        dataColumnNames.Add(dc.DataField);
                    }
                }
                return dataColumnNames;
            }
        }

        #region c1Commands

        /// <summary>
        /// Removes the user's stored layout and reloads, falling back to the server defaults.
        /// </summary>
        private void c1CommandResetColumnLayout_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            ResetColumnLayout();
        }

        /// <summary>
        /// Saves the current layout for the user.
        /// </summary>
        private void c1CommandSaveColumnLayout_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            SaveColumnLayout();
        }

        /// <summary>
        /// Saves the current layout as server defaults. The menu offers this only to system
        /// administrators.
        /// </summary>
        private void c1CommandSaveColumnLayoutDefaults_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            SaveColumnLayout("server");
        }

        /// <summary>
        /// Opens the column dialog for the split that has focus, listing all columns as available
        /// and the visible ones as selected.
        /// </summary>
        private void c1CommandSelectVisibleFields_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            String strVisibleCols = VisibleColumns(this.SplitIndex);
            String strAvailableCols = AvailableColumns(this.SplitIndex);

            JcFieldSelectionDialog fsd = new JcFieldSelectionDialog();
            fsd.Clear();
            fsd.AvailableFields = strAvailableCols;
            fsd.SelectedFields = strVisibleCols;
            if (fsd.ShowDialog() == DialogResult.OK)
            {
                // The key has the same QualifiedName_<split> prefix that LoadColumnLayout passes
                // to JcDisplayColumns for this split. The reload right after applies the new
                // selection.
                string qualifiedGridName = QualifiedName + "_" + SplitIndex.ToString() + "_VisibleColumns";
                JcContext.SaveUserConfig(qualifiedGridName, fsd.SelectedFields);
                LoadColumnLayout();
            }
            fsd.Dispose();
        }

        /// <summary>
        /// Lets the user edit the sort order. On OK the order is applied at once through
        /// OrderByColumns but is not saved.
        /// </summary>
        private void c1CommandSelectOrderByFields_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            String strOrderByCols = OrderByColumns;
            String strAvailableCols = AvailableColumns(this.SplitIndex);

            JcOrderBySelectionDialog fsd = new JcOrderBySelectionDialog();
            fsd.Clear();
            fsd.AvailableFields = strAvailableCols;
            fsd.SelectedFields = strOrderByCols;
            if (fsd.ShowDialog() == DialogResult.OK)
            {
                // Applies the sort to the DataTable view and updates the icons.
                OrderByColumns = fsd.SelectedFields;
            }
            fsd.Dispose();
        }

        private void c1CommandSaveOrderByFields_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            ExecuteOrderByCommand("save");
        }

        /// <summary>
        /// Runs the save, savedefaults and reset actions for the sort order. Inside a JcDbPanel the
        /// panel does the work. Any other action string does nothing.
        /// </summary>
        private void ExecuteOrderByCommand(string action)
        {
            Control parentControl = JcLib.QualifiedParentControl(this);
            // The panel is found through JcLib.QualifiedParentControl.
            if (parentControl is JcDbPanel)
            {
                JcDbPanel dbp = (JcDbPanel)parentControl;
                if (dbp != null)
                {
                    switch (action)
                    {
                        case "save":
                            dbp.SaveOrderByFields();
                            break;
                        // Saves for the user first and then as server default.
                        case "savedefaults":
                            dbp.SaveOrderByFields();
                            dbp.SaveOrderByFields("server");
                            break;
                        // After the panel resets the order, the icons are refreshed to match.
                        case "reset":
                            dbp.ResetOrderByFields();
                            SetSortIcons();
                            break;
                    }
                }
            }
            else
            {
                // Outside a panel, a German warning is shown first, and then the sort is handled
                // directly on the source table.
                JcContext.MessageBoxOkWarning("Nicht voll funktionierende Funktion");

                DataTable dt = this.SourceDataTable();
                if (dt != null)
                {
                    // The key is QualifiedName, the table key and "_OrderByFields" joined by
                    // underscores. Here "savedefaults" writes only the server value.
                    string qualifiedGridName = QualifiedName + "_" + JcLib.DataTableKey(dt) + "_OrderByFields";
                    string jcConfigSetting = dt.DefaultView.Sort;
                    if (action == "save")
                    {
                        JcContext.SaveUserConfig(qualifiedGridName, jcConfigSetting);
                    }
                    else if (action == "savedefaults")
                    {
                        JcContext.SaveServerConfig(qualifiedGridName, jcConfigSetting);

                    }
                    else if (action == "reset")
                    {
                        // Reset removes the user value and applies the server value, or no sort at
                        // all when there is none.
                        JcContext.ResetConfigValue(qualifiedGridName, "user");
                        dt.DefaultView.Sort = JcContext.UserOrServerConfig(qualifiedGridName, "");
                    }
                }
            }
        }

        private void c1CommandResetOrderByFields_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            ExecuteOrderByCommand("reset");
        }

        private void c1CommandSaveOrderByFieldDefaults_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            ExecuteOrderByCommand("savedefaults");
        }

        /// <summary>
        /// Only acts while the filter bar is active in the split that has focus.
        /// </summary>
        private void JcDbGrid_DoubleClick(object sender, EventArgs e)
        {
            // delete filter field at doubleclick
            Split split = Splits[SplitIndex];
            // Outside the filter bar a double-click does nothing here.
            if (split.FilterActive)
            {
                C1.Win.C1TrueDBGrid.C1DisplayColumnCollection dispColls = split.DisplayColumns;
                if (dispColls[Col] != null)
                {
                    DeleteFilterField(dispColls[Col]);
                }
            }

        }

        /// <summary>
        /// add selected rows to clipboard.
        /// </summary>
        protected void CopyToClipboard(bool visibleOnly)
        {
            // Builds tab-separated text from the selected rows: a header line of data field names,
            // then one line per selected row, each line ending in "\r\n". For example, Id and Name
            // with one row gives "Id\tName\r\n3\tA\r\n". With visibleOnly, hidden columns are left
            // out.
            if (SelectedRows.Count > 0)
            {
                string txtLine = "";

                // Uses the column order of the split that has focus, for the header and the values
                // alike.
                C1DisplayColumnCollection dispColls = Splits[SplitIndex].DisplayColumns;
                foreach (C1DisplayColumn dispCol in dispColls)
                {
                    if (dispCol.Visible || !visibleOnly)
                    {
                        txtLine += dispCol.DataColumn.DataField;
                        txtLine += "\t";
                    }
                }

                // Removes the tab after the last field of the line.
                txtLine = txtLine.Substring(0, txtLine.Length - 1);
                txtLine += "\r\n";

                // Rows follow the order of SelectedRows. Values come from the grid's cells as
                // text.
                foreach (int row in SelectedRows)
                {
                    foreach (C1DisplayColumn dispCol in dispColls)
                    {
                        if (dispCol.Visible || !visibleOnly)
                        {
                            txtLine += this[row, dispCol.DataColumn.DataField].ToString();
                            txtLine += "\t";
                        }
                    }

                    txtLine = txtLine.Substring(0, txtLine.Length - 1);
                    txtLine += "\r\n";
                }

                // put to clipboard
                Clipboard.SetDataObject(txtLine, true);
            }
        }

        private void c1CommandCopySelected_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            CopyToClipboard(false);
        }

        private void c1CommandCopyVisibleSelected_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            CopyToClipboard(true);
        }

        private void c1CommandPasteClipboard_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            // Pastes tab-separated clipboard text as new rows of the source DataTable. The first
            // line must name data fields that exist in the table. Each further line becomes one
            // new row.
            IDataObject data=Clipboard.GetDataObject();
            if (data.GetDataPresent(DataFormats.Text))
            {
                string txtLines = (string)data.GetData(DataFormats.Text);

                // Paste rows into table if pkField is part of structure

                string[] lines = txtLines.Split("\n".ToCharArray());
                // Pasting needs a primary-key field and a DataTable source. Otherwise nothing
                // happens.
                string pkName = PkField;
                if (pkName != "" && lines.Length > 0)
                {
                    String[] columnNames = lines[0].Split("\t".ToCharArray());
                    ArrayList columns=new ArrayList();
                    bool ok = true;
                    DataTable dt = null;
                    // A DataSet source is not accepted here, even though SourceDataTable would
                    // resolve one.
                    if (DataSource is DataTable)
                    {
                        dt=(DataTable)DataSource;
                    }
                    else
                    {
                        ok = false;
                    }
                    if (ok)
                    {
                        // Every non-empty header name must be a column of the table. The first
                        // unknown name is reported and the paste is aborted.
                        foreach (string s in columnNames)
                        {
                            // The trim removes the "\r" left over from "\r\n" line ends, and any
                            // spaces.
                            string name = s.Trim("\r ".ToCharArray());
                            if (name.Length > 0)
                            {
                                if (!dt.Columns.Contains(name))
                                {
                                    JcContext.MessageBoxOkError("Die Spalte "+ name +" ist nicht in der Datenquelle des Grids enthalten!");
                                    ok = false;
                                    break;
                                }
                                else
                                {
                                    columns.Add(name);
                                }
                            }
                        }

                        // Write data into DataTable starting with 1, because first line contains the
                        // column infos:

                        if (ok)
                        {
                            // Empty header names are dropped, so the value count of each line is
                            // compared with the non-empty names only.
                            long colCount = columns.Count;
                            if (colCount > 0)
                            {
                                for (int i = 1; i < lines.Length; i++)
                                {
                                    // Empty lines are skipped, including the one after the final
                                    // line break.
                                    if (lines[i].Length > 0)
                                    {
                                        // load all values and create newRow using defaults, then paste

                                        string[] values = lines[i].TrimEnd('\r').Split("\t".ToCharArray());
                                        
                                        // A line whose value count does not match the header is
                                        // reported and skipped, and the paste goes on with the
                                        // next line.
                                        if (values.Length != colCount)
                                        {
                                            JcContext.MessageBoxOkError("Anzahl der Datenspalten entspricht nicht der Anzahl der Header-Spalten bei Zeile " + i.ToString());
                                        }
                                        else
                                        {
                                            // The new row is first filled with the user name in us
                                            // or US, the current time in TS, and any non-empty
                                            // column default.
                                            DataRow newRow = dt.NewRow();
                                            string dataField = "";
                                            // Loops over the grid's columns, so a grid column
                                            // missing from the table would fail here, outside the
                                            // try below.
                                            foreach (C1DataColumn dataCol in Columns)
                                            {
                                                dataField = dataCol.DataField;
                                                switch (dataField)
                                                {
                                                    case "us":
                                                    case "US":
                                                        newRow[dataField] = JcContext.CurrentUser.Username;
                                                        break;
                                                    case "TS":
                                                        newRow[dataField] = DateTime.Now;
                                                        break;
                                                    default:
                                                        if (dataCol.DefaultValue != "")
                                                        {
                                                            newRow[dataField] = dataCol.DefaultValue;
                                                        }
                                                        break;
                                                }
                                            }

                                            // Pasted values then overwrite those defaults, the
                                            // auto columns included if they appear in the header.
                                            try
                                            {
                                                // Columns are matched by position against the header
                                                // names.
                                                for (int j = 0; j < values.Length; j++)
                                                {
                                                    dataField = (string)columns[j];
                                                    // The primary-key column is never taken from the
                                                    // clipboard, so it keeps its default or the table's
                                                    // own value.
                                                    if (dataField != pkName)
                                                    {
                                                        string v = values[j];
                                                        // The text is assigned as is and the DataTable
                                                        // converts it to the column type; a value that
                                                        // cannot be converted is handled like a failed add.
                                                        newRow[dataField] = v;
                                                    }
                                                }
                                                // Each row is added on its own, and UpdateRequired
                                                // is raised once per pasted row.
                                                dt.Rows.Add(newRow);
                                                if (UpdateRequired != null)
                                                {
                                                    UpdateRequired(this, new EventArgs());
                                                }
                                            }
                                            catch (Exception jex)
                                            {
                                                // On a failed row the user chooses whether to go on.
                                                // Cancel stops the remaining lines, and rows already
                                                // added stay.
                                                if (JcContext.MessageBoxOkCancelQuestion(jex.Message + "\nTrotzdem fortsetzen?") == DialogResult.Cancel)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Switches the grid between group-by and normal view to match the toggle that the click
        /// has just flipped.
        /// </summary>
        private void c1CommandEnableGrouping_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            try
            {
                // Checked has already flipped, so it gives the state the user asked for.
                if (c1CommandEnableGrouping.Checked)
                {
                    DataView = DataViewEnum.GroupBy;
                }
                else
                {
                    DataView = DataViewEnum.Normal;
                }
            }
            catch
            {
                // If the view cannot be switched, the toggle is reset to the view that is actually
                // in effect.
                c1CommandEnableGrouping.Checked = DataView == DataViewEnum.GroupBy;
            }
        }
        #region Gruppenzeilen

        /// <summary>
        /// Expands every group row in the first split. Nothing happens unless the grid is in
        /// group-by mode.
        /// </summary>
        private void c1CommandExpandGroups_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            JcDbGrid grid = this;
            try
            {
                if (grid.DataView == DataViewEnum.GroupBy)
                {
                    // Rows.Count is read again on every pass, so the rows revealed by an expansion
                    // are visited too, and nested groups open as well.
                    for (int i = 0; i < grid.Splits[0].Rows.Count; i++)
                    {
                        // Every row that is not a data row is treated as a group header.
                        if (grid.Splits[0].Rows[i].RowType != RowTypeEnum.DataRow)
                        {
                            grid.ExpandGroupRow(i);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                JcContext.MessageBoxOkWarning(ex.Message);
            }

        }

        /// <summary>
        /// Collapses every group row in the first split, in the same way.
        /// </summary>
        private void c1CommandCollapseGroups_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            JcDbGrid grid = this;
            try
            {
                if (grid.DataView == DataViewEnum.GroupBy)
                {
                    for (int i = 0; i < grid.Splits[0].Rows.Count; i++)
                    {
                        if (grid.Splits[0].Rows[i].RowType != RowTypeEnum.DataRow)
                        {
                            grid.CollapseGroupRow(i);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                JcContext.MessageBoxOkWarning(ex.Message);
            }
        }

        #endregion
        #region Event handler for sorting with grouping

        /// <summary>
        /// Set when grouping is restored or a column is moved in the group area, and used once by
        /// the next AfterSort.
        /// </summary>
        protected bool SortRequired
        {
            get { return sortRequired; }
            set { sortRequired = value; }
        }
        private bool sortRequired = false;

        /// <summary>
        /// Moving a grouped column changes the sort, so the next AfterSort has to add the default
        /// order.
        /// </summary>
        private void JcDbGrid_GroupColMove(object sender, C1.Win.C1TrueDBGrid.GroupColMoveEventArgs e)
        {
            SortRequired = true;
        }

        /// <summary>
        /// After a grouping change, the next sort condition gets the default sort order appended.
        /// The result becomes the DataTable sort.
        /// </summary>
        private void JcDbGrid_AfterSort(object sender, C1.Win.C1TrueDBGrid.FilterEventArgs e)
        {
            if (SortRequired)
            {
                SortRequired = false;
                // Falls in diesem Grid gruppiert wird, wird nach Abbruch mit 
                // Check Ok ggf. falsch sortiert.
                // Abhilfe: Im Falle von Grouping das OrderByFields-String-Feld
                // vor die eingegebene Condition stellen.

                string cond = e.Condition;
                // Default order from the enclosing JcDbPanel, "" outside one.
                string defaultOrderBy = DefaultOrderByColumns();
                string newOrderBy = cond;
                // For example, the condition "Region" and the default "Name" give "Region,Name".
                // An empty condition leaves just "Name".
                if (newOrderBy.Length > 0 && defaultOrderBy.Length > 0)
                {
                    newOrderBy = newOrderBy + ",";
                }
                newOrderBy = newOrderBy + defaultOrderBy;
                // Assigning the property also refreshes the sort icons.
                OrderByColumns =newOrderBy;
            }
        }

        #endregion
        #region Sort-Icons

        /// <summary>
        /// Sets each column's sort icon from OrderByColumns: descending for entries ending in "
        /// DESC", ascending for the other listed fields, and none for the rest. For example,
        /// "Name,Date DESC" marks Name ascending and Date descending.
        /// </summary>
        protected void SetSortIcons()
        {
            // Sortierung-Icons bei bearbeiteten Spalten-Headern detektieren und einblenden
            string orderByFields=OrderByColumns;
            // An empty order gives a single empty entry, which matches no field, so every icon is
            // cleared.
            string[] fieldDesc = orderByFields.Split(',');
            ArrayList fields = new ArrayList();
            ArrayList fieldsDesc = new ArrayList();
            foreach (string s1 in fieldDesc)
            {
                // prüfe auf DESCending.
                bool desc = false;
                // Entries of five characters or fewer cannot hold a field plus " DESC". The check
                // ignores case, but the matching of field names below is case-sensitive.
                if (s1.Length > 5)
                {
                    string s2 = s1.ToUpper();
                    if (s2.EndsWith(" DESC"))
                    {
                        desc = true;
                    }
                }
                if (desc)
                {
                    fieldsDesc.Add(s1.Substring(0, s1.Length - 5));
                }
                else
                {
                    fields.Add(s1);
                }
            }
            // Every column gets a direction, so icons from earlier sorts are always overwritten.
            foreach (C1.Win.C1TrueDBGrid.C1DataColumn dc in Columns)
            {
                // Prüfe, wo das Feld drauf ist
                string dataf = dc.DataField;
                if (fieldsDesc.IndexOf(dataf) > -1)
                {
                    dc.SortDirection = C1.Win.C1TrueDBGrid.SortDirEnum.Descending;
                }
                else if (fields.IndexOf(dataf) > -1)
                {
                    dc.SortDirection = C1.Win.C1TrueDBGrid.SortDirEnum.Ascending;
                }
                else
                {
                    dc.SortDirection = C1.Win.C1TrueDBGrid.SortDirEnum.None;
                }

            }
        }

        #endregion

        #endregion
        /// <summary>
        /// Clears the filters of all splits.
        /// </summary>
        private void c1CommandDeleteFilterbar_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            DeleteFilter();
        }

        /// <summary>
        /// A right click makes the row under the pointer current, so the context menu commands act
        /// on that row. Any error is shown as a warning.
        /// </summary>
        private void JcDbGrid_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    // Only the vertical position is used to find the row under the pointer.
                    int rowIdx = RowContaining(e.Y);
                    if (rowIdx != Row)
                    {
                        Row = rowIdx;
                    }
                }
            }
            catch (Exception ex)
            {
                JcContext.MessageBoxOkWarning(JcContext.ErrorMessage ( "",ex));
            }

        }
	}
}
