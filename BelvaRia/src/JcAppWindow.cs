/*
 * Builds the main MDI window's menu bar and toolbar with ComponentOne command controls, and
 * rebuilds them from the current user's login state and privileges. RedrawMenu rebuilds the
 * toolbar first and then the menu bar; each InsertMenu method clears its menu before refilling it,
 * so a rebuild never duplicates entries. Every item is inserted at position 0, so menus added
 * later end up further left. Click handlers call virtual hooks (ConfigureDbs, ConfigureDataDb,
 * DumpSettings, ImportDbPatch, OpenBenutzerdaten and others) that a derived window can override.
 * Database reconfiguration edits a clone of JcContext.ConfigCheck and copies it back only when the
 * edit ends with status OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Data;
using C1.Win.C1Command;
using C1.Win.C1List;

namespace BelvaRia
{
    public class JcAppWindow : BelvaRia.JcAppWindowBase
    {
		protected C1.Win.C1Command.C1MainMenu c1MainMenu1;
		protected C1.Win.C1Command.C1CommandLink c1CommandLinkMenuDatei;
		public  C1.Win.C1Command.C1CommandMenu c1CommandMenuDatei;
		public C1.Win.C1Command.C1Command c1CommandLogin;
		public  C1.Win.C1Command.C1Command c1CommandBeenden;
		protected C1.Win.C1Command.C1CommandLink c1CommandLink1;
		protected C1.Win.C1Command.C1CommandLink c1CommandLink2;
		public  C1.Win.C1Command.C1CommandMenu c1CommandMenuFenster;
		public  C1.Win.C1Command.C1CommandMenu c1CommandMenuVerbindung;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkConnect;
        public C1.Win.C1Command.C1Command c1CommandConnect;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkDisconnect;
        public C1.Win.C1Command.C1Command c1CommandDisconnect;
		protected C1.Win.C1Command.C1CommandLink c1CommandLink4;
		public  C1.Win.C1Command.C1CommandMenu c1CommandMenuExtras;
		public  C1.Win.C1Command.C1Command c1CommandServerSettings;
		public  C1.Win.C1Command.C1Command c1CommandUserSettings;
		protected C1.Win.C1Command.C1CommandLink c1CommandLinkMenuExtras2;
		protected C1.Win.C1Command.C1CommandLink c1CommandMenuFenster2;
        public C1.Win.C1Command.C1ToolBar c1ToolBarMain;
        private C1.Win.C1Command.C1Command c1CommandFlushSettings;
        private C1.Win.C1Command.C1Command c1CommandFlushSqlTexts;
        public  C1.Win.C1Command.C1CommandMdiList c1CommandMdiList1;
        public  C1.Win.C1Command.C1CommandMenu c1CommandMenuHelp;
        public  C1.Win.C1Command.C1Command c1CommandAbout;
		protected C1.Win.C1Command.C1CommandLink c1CommandLinkHelp;
        private C1.Win.C1Command.C1CommandLink c1CommandLinkAbout;
        public C1.Win.C1Command.C1Command c1CommandLogout;
        public System.Windows.Forms.ImageList imageListIcons;
        private C1.Win.C1Command.C1Command c1CommandConfigureDb;
        private C1.Win.C1Command.C1CommandMenu c1CommandMenuBenutzer;
        private C1.Win.C1Command.C1CommandLink c1CommandLink5;
        private C1.Win.C1Command.C1Command c1CommandBenutzerdaten;
        private C1.Win.C1Command.C1Command c1CommandBenutzerVerwalten;
        private C1.Win.C1Command.C1Command c1CommandConfigureDataDb;
        private C1.Win.C1Command.C1Command c1CommandDumpSettings;
        private C1.Win.C1Command.C1Command c1CommandImportDbPatch;
        private C1.Win.C1Command.C1Command c1CommandEditStyle;
        /// <summary>
        /// Holds components created with this container, such as imageListIcons, so that Dispose
        /// can release them together.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Defaults to false, so the data database command stays out of the Konfiguration menu
        /// unless a derived window or caller sets AllowConfigureDataDb.
        /// </summary>
        private bool allowConfigureDataDb;

		public JcAppWindow() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base class
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A failure while styling the toolbar is shown in an error box and does not stop the base
        /// class from applying its own style.
        /// </summary>
        protected override void SetAppStyle()
        {
            try
            {
                Styles.JcAppStyleHandler.CurrentStyle.SetAppStyle(c1ToolBarMain);
            }
            catch(Exception exc)
            {
                JcContext.MessageBoxOkError(JcContext.ErrorMessage("Problem in JcAppWindow.SetAppStyle()", exc));
            }
            base.SetAppStyle();
        }

#region Designer generated code
        /// <summary>
        /// Creates the commands and mostly empty menus; the InsertMenu methods fill the menus at
        /// runtime. The database, data database, dump, patch import and style commands get their
        /// text or Click handlers later in InitializeJcForm.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JcAppWindow));
            this.c1MainMenu1 = new C1.Win.C1Command.C1MainMenu();
            this.c1CommandLinkMenuDatei = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandMenuDatei = new C1.Win.C1Command.C1CommandMenu();
            this.c1CommandLinkMenuExtras2 = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandMenuExtras = new C1.Win.C1Command.C1CommandMenu();
            this.c1CommandMenuFenster2 = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandMenuFenster = new C1.Win.C1Command.C1CommandMenu();
            this.c1CommandLinkHelp = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandMenuHelp = new C1.Win.C1Command.C1CommandMenu();
            this.c1CommandLinkAbout = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandAbout = new C1.Win.C1Command.C1Command();
            this.c1CommandLogin = new C1.Win.C1Command.C1Command();
            this.c1CommandMenuVerbindung = new C1.Win.C1Command.C1CommandMenu();
            this.c1CommandLinkConnect = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandConnect = new C1.Win.C1Command.C1Command();
            this.c1CommandLinkDisconnect = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandDisconnect = new C1.Win.C1Command.C1Command();
            this.c1CommandBeenden = new C1.Win.C1Command.C1Command();
            this.c1CommandServerSettings = new C1.Win.C1Command.C1Command();
            this.c1CommandUserSettings = new C1.Win.C1Command.C1Command();
            this.c1CommandMdiList1 = new C1.Win.C1Command.C1CommandMdiList();
            this.c1ToolBarMain = new C1.Win.C1Command.C1ToolBar();
            this.c1CommandFlushSettings = new C1.Win.C1Command.C1Command();
            this.c1CommandFlushSqlTexts = new C1.Win.C1Command.C1Command();
            this.c1CommandLogout = new C1.Win.C1Command.C1Command();
            this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
            this.c1CommandConfigureDb = new C1.Win.C1Command.C1Command();
            this.c1CommandMenuBenutzer = new C1.Win.C1Command.C1CommandMenu();
            this.c1CommandLink5 = new C1.Win.C1Command.C1CommandLink();
            this.c1CommandBenutzerdaten = new C1.Win.C1Command.C1Command();
            this.c1CommandBenutzerVerwalten = new C1.Win.C1Command.C1Command();
            this.c1CommandConfigureDataDb = new C1.Win.C1Command.C1Command();
            this.c1CommandDumpSettings = new C1.Win.C1Command.C1Command();
            this.c1CommandImportDbPatch = new C1.Win.C1Command.C1Command();
            this.c1CommandEditStyle = new C1.Win.C1Command.C1Command();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.SuspendLayout();
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 357);
            this.statusBar1.Size = new System.Drawing.Size(639, 24);
            // 
            // statusBarPanelStatus
            // 
            this.statusBarPanelStatus.Width = 204;
            // 
            // imageList1616
            // 
            this.imageList1616.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1616.ImageStream")));
            this.imageList1616.Images.SetKeyName(0, "");
            this.imageList1616.Images.SetKeyName(1, "");
            this.imageList1616.Images.SetKeyName(2, "");
            this.imageList1616.Images.SetKeyName(3, "");
            this.imageList1616.Images.SetKeyName(4, "");
            // 
            // imageList2424
            // 
            this.imageList2424.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2424.ImageStream")));
            this.imageList2424.Images.SetKeyName(0, "");
            this.imageList2424.Images.SetKeyName(1, "");
            this.imageList2424.Images.SetKeyName(2, "");
            // 
            // c1MainMenu1
            // 
            this.c1MainMenu1.CommandHolder = this.c1CommandHolder1;
            this.c1MainMenu1.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkMenuDatei,
            this.c1CommandLinkMenuExtras2,
            this.c1CommandMenuFenster2,
            this.c1CommandLinkHelp});
            this.c1MainMenu1.Dock = System.Windows.Forms.DockStyle.Top;
            this.c1MainMenu1.Location = new System.Drawing.Point(0, 0);
            this.c1MainMenu1.Name = "c1MainMenu1";
            this.c1MainMenu1.Size = new System.Drawing.Size(639, 21);
            // 
            // c1CommandLinkMenuDatei
            // 
            this.c1CommandLinkMenuDatei.Command = this.c1CommandMenuDatei;
            // 
            // c1CommandMenuDatei
            // 
            this.c1CommandMenuDatei.HideNonRecentLinks = false;
            this.c1CommandMenuDatei.Name = "c1CommandMenuDatei";
            this.c1CommandMenuDatei.Text = "Datei";
            // 
            // c1CommandLinkMenuExtras2
            // 
            this.c1CommandLinkMenuExtras2.Command = this.c1CommandMenuExtras;
            // 
            // c1CommandMenuExtras
            // 
            this.c1CommandMenuExtras.HideNonRecentLinks = false;
            this.c1CommandMenuExtras.Name = "c1CommandMenuExtras";
            this.c1CommandMenuExtras.Text = "Konfiguration";
            // 
            // c1CommandMenuFenster2
            // 
            this.c1CommandMenuFenster2.Command = this.c1CommandMenuFenster;
            this.c1CommandMenuFenster2.Text = "Fenster";
            // 
            // c1CommandMenuFenster
            // 
            this.c1CommandMenuFenster.HideNonRecentLinks = false;
            this.c1CommandMenuFenster.Name = "c1CommandMenuFenster";
            this.c1CommandMenuFenster.Text = "Fenster";
            // 
            // c1CommandLinkHelp
            // 
            this.c1CommandLinkHelp.Command = this.c1CommandMenuHelp;
            this.c1CommandLinkHelp.Text = "?";
            // 
            // c1CommandMenuHelp
            // 
            this.c1CommandMenuHelp.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkAbout});
            this.c1CommandMenuHelp.HideNonRecentLinks = false;
            this.c1CommandMenuHelp.Name = "c1CommandMenuHelp";
            this.c1CommandMenuHelp.Text = "?";
            // 
            // c1CommandLinkAbout
            // 
            this.c1CommandLinkAbout.Command = this.c1CommandAbout;
            // 
            // c1CommandAbout
            // 
            this.c1CommandAbout.Name = "c1CommandAbout";
            this.c1CommandAbout.Text = "Info";
            this.c1CommandAbout.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandAbout_Click);
            // 
            // c1CommandLogin
            // 
            this.c1CommandLogin.Name = "c1CommandLogin";
            this.c1CommandLogin.Text = "Anmelden";
            this.c1CommandLogin.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandLogin_Click);
            // 
            // c1CommandMenuVerbindung
            // 
            this.c1CommandMenuVerbindung.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkConnect,
            this.c1CommandLinkDisconnect});
            this.c1CommandMenuVerbindung.HideNonRecentLinks = false;
            this.c1CommandMenuVerbindung.Name = "c1CommandMenuVerbindung";
            this.c1CommandMenuVerbindung.Text = "Verbindung";
            // 
            // c1CommandLinkConnect
            // 
            this.c1CommandLinkConnect.Command = this.c1CommandConnect;
            // 
            // c1CommandConnect
            // 
            this.c1CommandConnect.Name = "c1CommandConnect";
            this.c1CommandConnect.Text = "Verbinden";
            this.c1CommandConnect.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandConnect_Click);
            // 
            // c1CommandLinkDisconnect
            // 
            this.c1CommandLinkDisconnect.Command = this.c1CommandDisconnect;
            // 
            // c1CommandDisconnect
            // 
            this.c1CommandDisconnect.Name = "c1CommandDisconnect";
            this.c1CommandDisconnect.Text = "Trennen";
            this.c1CommandDisconnect.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandDisconnect_Click);
            // 
            // c1CommandBeenden
            // 
            this.c1CommandBeenden.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandBeenden.Image")));
            this.c1CommandBeenden.Name = "c1CommandBeenden";
            this.c1CommandBeenden.Text = "Beenden";
            this.c1CommandBeenden.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandBeenden_Click);
            // 
            // c1CommandServerSettings
            // 
            this.c1CommandServerSettings.Name = "c1CommandServerSettings";
            this.c1CommandServerSettings.Text = "Server Einstellungen";
            this.c1CommandServerSettings.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandServerSettings_Click);
            // 
            // c1CommandUserSettings
            // 
            this.c1CommandUserSettings.Name = "c1CommandUserSettings";
            this.c1CommandUserSettings.Text = "Benutzereinstellungen";
            this.c1CommandUserSettings.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandUserSettings_Click);
            // 
            // c1CommandMdiList1
            // 
            this.c1CommandMdiList1.Name = "c1CommandMdiList1";
            // 
            // c1ToolBarMain
            // 
            this.c1ToolBarMain.CommandHolder = this.c1CommandHolder1;
            this.c1ToolBarMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.c1ToolBarMain.Location = new System.Drawing.Point(0, 21);
            this.c1ToolBarMain.Movable = false;
            this.c1ToolBarMain.Name = "c1ToolBarMain";
            this.c1ToolBarMain.Size = new System.Drawing.Size(639, 27);
            this.c1ToolBarMain.Text = "c1ToolBarMain";
            // 
            // c1CommandFlushSettings
            // 
            this.c1CommandFlushSettings.Name = "c1CommandFlushSettings";
            this.c1CommandFlushSettings.Text = "Einstellungen zurücksetzen";
            this.c1CommandFlushSettings.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandFlushSettings_Click);
            // 
            // c1CommandFlushSqlTexts
            // 
            this.c1CommandFlushSqlTexts.Name = "c1CommandFlushSqlTexts";
            this.c1CommandFlushSqlTexts.Text = "SQL Cache zurücksetzen";
            this.c1CommandFlushSqlTexts.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandFlushSqlTexts_Click);
            // 
            // c1CommandLogout
            // 
            this.c1CommandLogout.Name = "c1CommandLogout";
            this.c1CommandLogout.Text = "Abmelden";
            this.c1CommandLogout.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandLogout_Click);
            // 
            // imageListIcons
            // 
            this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
            this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListIcons.Images.SetKeyName(0, "");
            this.imageListIcons.Images.SetKeyName(1, "");
            this.imageListIcons.Images.SetKeyName(2, "");
            this.imageListIcons.Images.SetKeyName(3, "");
            // 
            // c1CommandConfigureDb
            // 
            this.c1CommandConfigureDb.Name = "c1CommandConfigureDb";
            // 
            // c1CommandMenuBenutzer
            // 
            this.c1CommandMenuBenutzer.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLink5});
            this.c1CommandMenuBenutzer.Name = "c1CommandMenuBenutzer";
            this.c1CommandMenuBenutzer.Text = "Benutzer";
            // 
            // c1CommandLink5
            // 
            this.c1CommandLink5.Text = "New Command";
            // 
            // c1CommandBenutzerdaten
            // 
            this.c1CommandBenutzerdaten.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandBenutzerdaten.Image")));
            this.c1CommandBenutzerdaten.Name = "c1CommandBenutzerdaten";
            this.c1CommandBenutzerdaten.Text = "Benutzerdaten bearbeiten";
            this.c1CommandBenutzerdaten.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandBenutzerdaten_Click);
            // 
            // c1CommandBenutzerVerwalten
            // 
            this.c1CommandBenutzerVerwalten.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandBenutzerVerwalten.Image")));
            this.c1CommandBenutzerVerwalten.Name = "c1CommandBenutzerVerwalten";
            this.c1CommandBenutzerVerwalten.Text = "Benutzer verwalten";
            this.c1CommandBenutzerVerwalten.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandBenutzerVerwalten_Click);
            // 
            // c1CommandConfigureDataDb
            // 
            this.c1CommandConfigureDataDb.Name = "c1CommandConfigureDataDb";
            // 
            // c1CommandDumpSettings
            // 
            this.c1CommandDumpSettings.Name = "c1CommandDumpSettings";
            this.c1CommandDumpSettings.Text = "Server Einstellungen exportieren";
            // 
            // c1CommandImportDbPatch
            // 
            this.c1CommandImportDbPatch.Name = "c1CommandImportDbPatch";
            this.c1CommandImportDbPatch.Text = "Datenbank Patch importieren";
            // 
            // c1CommandEditStyle
            // 
            this.c1CommandEditStyle.Name = "c1CommandEditStyle";
            // 
            // JcAppWindow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(639, 381);
            this.Controls.Add(this.c1ToolBarMain);
            this.Controls.Add(this.c1MainMenu1);
            this.IsMdiContainer = true;
            this.Name = "JcAppWindow";
            this.Text = "JcAppWindow";
            this.Load += new System.EventHandler(this.JcAppWindow_Load);
            this.Controls.SetChildIndex(this.c1MainMenu1, 0);
            this.Controls.SetChildIndex(this.c1ToolBarMain, 0);
            this.Controls.SetChildIndex(this.statusBar1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Gates the data database configuration command in InsertMenuExtras, which is offered only
        /// with a system database and an admin user.
        /// </summary>
        public bool AllowConfigureDataDb
        {
            get { return allowConfigureDataDb; }
            set { allowConfigureDataDb = value; }
        }

        protected void InsertMainMenuItem(C1.Win.C1Command.C1CommandMenu menu)
        {
            InsertMainMenuItem(menu, 0);
        }
        /// <summary>
        /// A position outside 0 to Count is replaced by 0, and position equal to Count appends. For
        /// example, with 3 links, position 5 inserts at 0 and position 3 appends.
        /// </summary>
        protected void InsertMainMenuItem(C1.Win.C1Command.C1CommandMenu menu, int position)
        {
            if(position < 0 || position > c1MainMenu1.CommandLinks.Count)
                position = 0;

            C1.Win.C1Command.C1CommandLink cl = new C1.Win.C1Command.C1CommandLink(menu);
            c1MainMenu1.CommandLinks.Insert(position, cl);
        }

        /// <summary>
        /// Rebuilds the bar back to front, since each menu is inserted at index 0. For a logged-in
        /// admin the final order is Datei, any application menus, Benutzer, Konfiguration, Fenster
        /// and ?.
        /// </summary>
        protected virtual void InsertMainMenu()
        {
            this.SuspendLayout();
            this.c1MainMenu1.SuspendLayout();
            // Clearing the links first lets the method run again after login or logout without
            // duplicating menus.
            this.c1MainMenu1.CommandLinks.Clear();

            // A UserId of 0 means no user is logged in. In that case only the ? and Datei menus
            // are shown.
            bool logged_in = JcContext.CurrentUser.UserId != 0;

            C1.Win.C1Command.C1CommandMenu menu = c1CommandMenuHelp;
            this.InsertMenuHelp(menu);
            InsertMainMenuItem(menu);

            if (logged_in)
            {

                menu = c1CommandMenuFenster;
                this.InsertMenuFenster(menu);
                InsertMainMenuItem(menu);

                // The Konfiguration menu appears for members of either privilege group. Which
                // commands it contains is decided separately in InsertMenuExtras.
                bool isAdm = JcContext.CurrentUser.HasPrivilege("admins");
                bool isSysAdm = JcContext.CurrentUser.HasPrivilege("sysadmins");
                if(isAdm || isSysAdm)
                {
                    menu = c1CommandMenuExtras;
                    this.InsertMenuExtras(menu);
                    InsertMainMenuItem(menu);
                }

                menu = c1CommandMenuBenutzer;
                this.InsertMenuBenutzer(menu);
                InsertMainMenuItem(menu);
            }

            // Runs after Benutzer and before Datei. Application menus added at position 0
            // therefore land between Datei and Benutzer.
            if (logged_in)
                InsertApplicationMenu();

            menu = c1CommandMenuDatei;
            this.InsertMenuDatei(menu);
            InsertMainMenuItem(menu);


            this.c1MainMenu1.ResumeLayout();
            this.ResumeLayout();
        }

        /// <summary>
        /// Hook for derived windows to add their own main menus. It is called only when a user is
        /// logged in.
        /// </summary>
        protected virtual void InsertApplicationMenu() { }

        protected virtual void InsertMenuDateiCommands(C1.Win.C1Command.C1CommandMenu menu)
        {
        }

        /// <summary>
        /// A logged-in user gets the derived window's commands and then Abmelden; anyone else gets
        /// Anmelden. Beenden is added in both cases.
        /// </summary>
        protected void InsertMenuDatei(C1.Win.C1Command.C1CommandMenu menu)
        {
            menu.CommandLinks.Clear();
            if (JcContext.CurrentUser.UserId != 0)
            {
                InsertMenuDateiCommands(menu);
                JcLib.InsertMenuCommand(c1CommandMenuDatei, this.c1CommandLogout, true);
            }
            else
                JcLib.InsertMenuCommand(c1CommandMenuDatei, this.c1CommandLogin, true);
            JcLib.InsertMenuCommand(menu, c1CommandBeenden, true);

        }

        /// <summary>
        /// Only admins get the user management entry. Everyone logged in can edit their own user
        /// data.
        /// </summary>
        protected virtual void InsertMenuBenutzer(C1.Win.C1Command.C1CommandMenu menu)
        {
            if (JcContext.CurrentUser.UserId != 0)
            {
                menu.CommandLinks.Clear();
                JcLib.InsertMenuCommand(menu, c1CommandBenutzerdaten, false);
                if(JcContext.CurrentUser.HasPrivilege("admins"))
                    JcLib.InsertMenuCommand(menu, c1CommandBenutzerVerwalten, false);
            }
        }

        /// <summary>
        /// Uses the user's Appadmin and Sysadmin flags. For example, a sysadmin whose SQL source is
        /// File gets user settings, server settings, reset settings and SQL cache reset. An
        /// Appadmin with a system database also gets database configuration, patch import and
        /// settings export.
        /// </summary>
        protected virtual void InsertMenuExtras(C1.Win.C1Command.C1CommandMenu menu)
        {
            if (JcContext.CurrentUser.UserId != 0)
            {
                menu.CommandLinks.Clear();

                bool isAdm = JcContext.CurrentUser.Appadmin;
                bool isSysAdm = JcContext.CurrentUser.Sysadmin;

                // The database configuration and patch commands apply only when a system database
                // is in use and the user is an Appadmin.
                if (JcContext.UseSystemDb)
                {
                    if (isAdm)
                    {
                        JcLib.InsertMenuCommand(menu, c1CommandConfigureDb, true);
                        if (this.AllowConfigureDataDb)
                            JcLib.InsertMenuCommand(menu, c1CommandConfigureDataDb, false);
                        JcLib.InsertMenuCommand(menu, c1CommandImportDbPatch, true);
                    }
                }

                if (JcContext.EditStyles)
                    JcLib.InsertMenuCommand(menu, c1CommandEditStyle, true);

                if (isSysAdm)
                {
                    JcLib.InsertMenuCommand(menu, c1CommandUserSettings, true);
                    JcLib.InsertMenuCommand(menu, c1CommandServerSettings, false);

                    JcLib.InsertMenuCommand(menu, c1CommandFlushSettings, true);

                    // Clearing the SQL cache is offered only for the File and IIS SQL sources.
                    if (JcContext.XmlSqlSource == JcXmlSqlSourceEnum.File || JcContext.XmlSqlSource == JcXmlSqlSourceEnum.IIS)
                        JcLib.InsertMenuCommand(menu, c1CommandFlushSqlTexts, true);
                }
                if(isAdm)
                {
                    JcLib.InsertMenuCommand(menu, c1CommandDumpSettings, true);
                }

            }
        }

        /// <summary>
        /// Fills the Fenster menu with the MDI child window list, but only for a logged-in user.
        /// </summary>
        protected void InsertMenuFenster(C1.Win.C1Command.C1CommandMenu menu)
        {
            if (JcContext.CurrentUser.UserId != 0)
            {
                menu.CommandLinks.Clear();
                JcLib.InsertMenuCommand(menu, c1CommandMdiList1, true);
            }
        }
        protected void InsertMenuHelp(C1.Win.C1Command.C1CommandMenu menu)
        {
            menu.CommandLinks.Clear();
            JcLib.InsertMenuCommand(menu, this.c1CommandAbout, true);
        }

        /// <summary>
        /// Hides the toolbar entirely when no user is logged in. Otherwise the derived window fills
        /// it through InsertApplicationButtons.
        /// </summary>
        protected void InsertMainToolBar()
        {
            this.SuspendLayout();

            try
            {
                c1ToolBarMain.CommandLinks.Clear();
                if (JcContext.CurrentUser.UserId != 0)
                {
                    InsertApplicationButtons(c1ToolBarMain);
                    c1ToolBarMain.Visible = true;
                }
                else
                    c1ToolBarMain.Visible = false;
            }
            catch
            {
                throw;
            }

            this.ResumeLayout();
        }

        /// <summary>
        /// Default overload inserts buttons at position 0; derived windows override the
        /// two-argument version to add their buttons.
        /// </summary>
        protected virtual void InsertApplicationButtons(C1ToolBar tb)
        {
            InsertApplicationButtons(tb, 0);
        }
        protected virtual void InsertApplicationButtons(C1ToolBar tb, int position)
        {
        }

        private void c1CommandLogin_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            this.Login();
        }

        /// <summary>
        /// The Initialised check keeps these handlers from being attached twice. A second
        /// subscription would run each command twice per click.
        /// </summary>
        protected override void InitializeJcForm()
        {
            if (!Initialised)
            {
                this.c1CommandConfigureDb.Text = "Datenbankverbindungen konfigurieren";
                this.c1CommandConfigureDb.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandConfigureDb_Click);

                this.c1CommandDumpSettings.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandDumpSettings_Click);

                this.c1CommandImportDbPatch.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandImportDbPatch_Click);

                // The data database command gets a caption and a handler only when a data database
                // is used and a configuration check exists. Its caption is built from the
                // configured DataDbText plus " konfigurieren".
                if (JcContext.UseDataDb && JcContext.ConfigCheck != null)
                {
                    this.c1CommandConfigureDataDb.Text = JcContext.ConfigCheck.DataDbText + " konfigurieren";
                    this.c1CommandConfigureDataDb.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandConfigureDataDb_Click);
                }

                this.c1CommandEditStyle.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandEditStyle_Click);
                this.c1CommandEditStyle.Text = "Layout ändern";

                // The base initialization runs last, after the commands it may place into menus
                // have their text and handlers.
                base.InitializeJcForm();
            }
        }

        private void c1CommandEditStyle_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            OpenForm(typeof(Styles.JcDialogFormStyleEditor), false);
        }

        /// <summary>
        /// Initialisieren des Formulares
        /// </summary>
        private void JcAppWindow_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Skipped in design mode so the designer does not touch the runtime context.
                // Exceptions during initialization are reported, and the window still loads.
                if(!this.DesignMode)
                    this.InitializeJcForm();
            }
            catch(Exception exc)
            {
                JcContext.MessageBoxOkError(JcContext.ErrorMessage("Problem in JcAppWindow.JcAppWindow_Load()", exc));
            }
        }
        /// <summary>
        /// Toolbar first, then menu bar; both read the current user, so this is the step that
        /// reflects a login or logout.
        /// </summary>
        protected override void RedrawMenu()
        {
            this.InsertMainToolBar();
            this.InsertMainMenu();
        }

        private void c1CommandBeenden_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            this.ExitApplication();
        }
        private void c1CommandConnect_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            JcContext.Connection.Open();
        }
        private void c1CommandDisconnect_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            JcContext.Connection.Close();
        }

        private void c1CommandServerSettings_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            OpenSettings("server");
        }

        private void c1CommandUserSettings_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            OpenSettings("user");
        }

        /// <summary>
        /// Resets both user and server configuration.
        /// </summary>
        private void c1CommandResetFormSettings_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            JcContext.ResetUserConfig();
            JcContext.ResetServerConfig();
        }
        /// <summary>
        /// The default implementation does nothing for either domain. Derived windows override it
        /// to open the matching settings UI.
        /// </summary>
        protected virtual void OpenSettings(string domain)
        {
            if (domain == "server")
            {
            }
        }

        protected virtual void ExitApplication()
        {
            Application.Exit();
        }

        protected virtual void OpenBenutzerdaten() { }
        protected virtual void OpenBenutzerverwaltung() { }

        /// <summary>
        /// Edits a clone of the configuration so that a cancelled or failed edit leaves
        /// JcContext.ConfigCheck unchanged. Only status OK copies the clone back and reinitializes
        /// the data connection.
        /// </summary>
        protected virtual void ConfigureDbs()
        {
            if(JcContext.ConfigCheck != null)
            {
                JcDbConnection oldtrcon = JcContext.Connection;
                JcConfigCheck ccx = JcContext.ConfigCheck.CloneConfigCheck();

                ccx.EditConfiguration();
                if(ccx.ConfigStatus == JcConfigStatus.OK)
                {
                    JcDbConnection newtrcon = ccx.SysConnection;
                    // If the system connection parameters changed, the user is warned and the
                    // application exit is requested. After ExitApplication returns, the remaining
                    // steps in this method still run.
                    if(newtrcon != null && !oldtrcon.ParametersEqual(newtrcon))
                    {
                        JcContext.MessageBoxOkWarning("Die Konfiguration wurde geändert.\nDas Programm muss jetzt geschlossen werden, damit die Änderungen wirksam werden.");
                        ExitApplication();
                    }
                    // Data connection changes are checked only when open forms exist. When the old
                    // connection is null or differs, all forms are closed because they are bound
                    // to the previous connection.
                    if (ccx.ConfigureDataDb && JcContext.Forms.Count > 0)
                    {
                        oldtrcon = JcContext.DataConnection;
                        newtrcon = ccx.DataConnection;
                        if(oldtrcon == null || !oldtrcon.ParametersEqual(newtrcon))
                        {
                            JcContext.MessageBoxOkWarning("Die " + ccx.DataDbText + " wurde geändert.\nGeöffnete Formulare müssen geschlossen werden.");
                            JcContext.CloseForms();
                        }
                    }
                    JcContext.ConfigCheck.CopyConfiguration(ccx);
                    InitDataConnection();
                }
            }
        }

        /// <summary>
        /// Unlike ConfigureDbs, this replaces JcContext.DataConnection directly instead of copying
        /// the cloned configuration back.
        /// </summary>
        protected virtual void ConfigureDataDb()
        {
            if(JcContext.UseDataDb && JcContext.ConfigCheck != null)
            {
                JcDbConnection oldtrcon = JcContext.DataConnection;
                JcConfigCheck ccx = JcContext.ConfigCheck.CloneConfigCheck(false, true);

                ccx.EditConfiguration();

                bool setCon = false;

                if(ccx.ConfigStatus == JcConfigStatus.OK)
                {
                    JcDbConnection newtrcon = ccx.DataConnection;

                    // The connection is switched only when the edit produced a connection that is
                    // new or has different parameters. An unchanged result leaves the current
                    // connection and its state alone.
                    if(newtrcon != null)
                    {
                        if(oldtrcon == null)
                        {
                            setCon = true;
                        }
                        else if(!oldtrcon.ParametersEqual(newtrcon))
                        {
                            setCon = true;
                        }
                    }

                    if(setCon)
                    {
                        JcContext.DataConnection = newtrcon;
                        InitDataConnection();
                    }
                }
            }
        }

        /// <summary>
        /// Resets both configurations and reports it in the status bar. No confirmation is asked.
        /// </summary>
        private void c1CommandFlushSettings_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            JcContext.ResetUserConfig();
            JcContext.ResetServerConfig();
            JcContext.SetStatus("Benutzer- und Servereinstellungen zurückgesetzt");
        }

        private void c1CommandFlushSqlTexts_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            // With the Resource source the SQL texts are not cleared; a warning names the current
            // source instead.
            if (JcContext.XmlSqlSource != JcXmlSqlSourceEnum.Resource)
                JcContext.SqlCollection.Clear();
            else
                JcContext.MessageBoxOkWarning("Funktion steht nicht zur Verfügung, XML-SQL Quelle ist auf " + JcContext.XmlSqlSource + " eingestellt.");
        }

        private void c1CommandAbout_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            OpenAboutForm();
        }

        protected override void OpenAboutForm()
        {
            OpenForm(typeof(JcAboutForm), false);
        }


        private void c1CommandLogout_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            Logout();
        }
        private void c1CommandConfigureDb_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            this.ConfigureDbs();
        }

        private void c1CommandConfigureDataDb_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            this.ConfigureDataDb();
        }

        private void c1CommandBenutzerdaten_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            this.OpenBenutzerdaten();
        }

        private void c1CommandBenutzerVerwalten_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            this.OpenBenutzerverwaltung();
        }

        /// <summary>
        /// Refreshes the data connection status display whenever the connection state changes.
        /// </summary>
        private void DataConnection_StateChange(object sender, System.Data.StateChangeEventArgs e)
        {
            SetDataConnectionStatus();
        }
        private void c1CommandDumpSettings_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            this.DumpSettings();
        }
        /// <summary>
        /// Default only warns; a derived window must override it to provide an export.
        /// </summary>
        protected virtual void DumpSettings()
        {
            JcContext.MessageBoxOkWarning("DumpSettings ist nicht implementiert.");
        }

        private void c1CommandImportDbPatch_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            this.ImportDbPatch();
        }
        protected virtual void ImportDbPatch()
        {
            // The dialog is shown modally, and the using block disposes it once it closes.
            using (JcDialogFormDbPatchImport form = new JcDialogFormDbPatchImport())
                form.ShowDialog();
        }



    }
}
