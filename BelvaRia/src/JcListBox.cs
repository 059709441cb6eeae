/*
 * A C1List list that adds a context menu for sorting and column settings, applies the application
 * colour style, and stores column layout and item height per user or as server defaults.
 * InitializeList runs once, lazily, from LoadColumnLayout: it hooks the menu's Popup, subscribes
 * to JcAppStyleHandler.StyleLoaded when JcContext.EditStyles is set, and applies the style.
 * Dispose unsubscribes under the same condition. Every settings key starts with QualifiedName, and
 * each split's columns are stored as QualifiedName_0, QualifiedName_1 and so on. On each popup the
 * menu is rebuilt from the Allow flags and the sysadmins privilege, after which
 * InsertingContextMenu is raised.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices;
using C1.Win.C1List;
using C1.Win.C1Command;
using BelvaRia.Styles;

namespace BelvaRia
{
	[ComVisible(false)]
	public class JcListBox : C1.Win.C1List.C1List
	{
		private System.ComponentModel.Container components;
		/// <summary>
		/// Set only by InitializeList; it keeps the Popup and StyleLoaded handlers from being
		/// attached twice.
		/// </summary>
		private bool initialised;
		private bool allowOrderBySelection;
		private bool allowVisibleFieldSelection;
		private C1CommandHolder c1CommandHolder1;
		public C1.Win.C1Command.C1Command c1CommandSelectOrderByFields;
		public C1.Win.C1Command.C1Command c1CommandSaveOrderByFields;
		public C1.Win.C1Command.C1Command c1CommandResetOrderByFields;
		public C1.Win.C1Command.C1Command c1CommandSaveOrderByFieldDefaults;
		private C1.Win.C1Command.C1Command c1CommandSelectVisibleFields;
		private C1.Win.C1Command.C1Command c1CommandSaveColumnLayout;
		private C1.Win.C1Command.C1Command c1CommandResetColumnLayout;
		public C1.Win.C1Command.C1Command c1CommandCopySelected;
		private C1.Win.C1Command.C1Command c1CommandPasteClipboard;
		public C1.Win.C1Command.C1Command c1CommandCopyVisibleSelected;
		public C1.Win.C1Command.C1Command c1CommandSaveColumnLayoutDefaults;
		private C1.Win.C1Command.C1ContextMenu c1ContextMenuList;
		private System.Windows.Forms.Form parentForm;


		public JcListBox(System.ComponentModel.IContainer container)
		{
			///
			/// Erforderlich für die Unterstützung des Windows.Forms-Komponenten-Designers
			///
			container.Add(this);
			InitializeComponent();
		}

		public JcListBox()
		{
			///
			/// Erforderlich für die Unterstützung des Windows.Forms-Komponenten-Designers
			///
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Bereinigen der verwendeten Ressourcen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				// Same condition as the subscription in InitializeList; the static event would
				// otherwise keep a reference to this disposed control.
				if (!base.DesignMode && JcContext.EditStyles) 
				{
					BelvaRia.Styles.JcAppStyleHandler.StyleLoaded -= new EventHandler(JcAppStyleHandler_StyleLoaded);
				}
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geöffnet
		/// oder verändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcListBox));
			this.c1ContextMenuList = new C1.Win.C1Command.C1ContextMenu();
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
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.c1ContextMenuList.BackColor = System.Drawing.SystemColors.Control;
			this.c1ContextMenuList.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.c1ContextMenuList.Name = "c1ContextMenuList";
			this.c1CommandHolder1.Commands.Add(this.c1ContextMenuList);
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
			this.c1CommandHolder1.Owner = this;
			this.c1CommandSelectOrderByFields.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandSelectOrderByFields.Image")));
			this.c1CommandSelectOrderByFields.Name = "c1CommandSelectOrderByFields";
			this.c1CommandSelectOrderByFields.Text = "Sortierung ...";
			this.c1CommandSelectOrderByFields.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandSelectOrderByFields_Click);
			this.c1CommandSaveOrderByFields.Name = "c1CommandSaveOrderByFields";
			this.c1CommandSaveOrderByFields.Text = "Sortierung speichern";
			this.c1CommandSaveOrderByFields.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandSaveOrderByFields_Click);
			this.c1CommandResetOrderByFields.Name = "c1CommandResetOrderByFields";
			this.c1CommandResetOrderByFields.Text = "Sortierung zurücksetzen";
			this.c1CommandResetOrderByFields.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandResetOrderByFields_Click);
			this.c1CommandSaveOrderByFieldDefaults.Name = "c1CommandSaveOrderByFieldDefaults";
			this.c1CommandSaveOrderByFieldDefaults.Text = "Sortierung als Standard speichern";
			this.c1CommandSaveOrderByFieldDefaults.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandSaveOrderByFieldDefaults_Click);
			this.c1CommandSelectVisibleFields.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandSelectVisibleFields.Image")));
			this.c1CommandSelectVisibleFields.Name = "c1CommandSelectVisibleFields";
			this.c1CommandSelectVisibleFields.Text = "Spalten ein/ausblenden ...";
			this.c1CommandSelectVisibleFields.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandSelectVisibleFields_Click);
			this.c1CommandSaveColumnLayout.Name = "c1CommandSaveColumnLayout";
			this.c1CommandSaveColumnLayout.Text = "Spalteneinstellungen speichern";
			this.c1CommandSaveColumnLayout.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandSaveColumnLayout_Click);
			this.c1CommandResetColumnLayout.Name = "c1CommandResetColumnLayout";
			this.c1CommandResetColumnLayout.Text = "Spalteneinstellungen rücksetzen";
			this.c1CommandResetColumnLayout.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandResetColumnLayout_Click);
			this.c1CommandCopySelected.Name = "c1CommandCopySelected";
			this.c1CommandCopySelected.Text = "Auswahl kopieren (alle Spalten)";
			this.c1CommandCopySelected.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandCopySelected_Click);
			this.c1CommandPasteClipboard.Name = "c1CommandPasteClipboard";
			this.c1CommandPasteClipboard.Text = "Aus Zwischenablage einfügen";
			this.c1CommandCopyVisibleSelected.Name = "c1CommandCopyVisibleSelected";
			this.c1CommandCopyVisibleSelected.Text = "Auswahl kopieren (nur sichtbare Spalten)";
			this.c1CommandSaveColumnLayoutDefaults.Name = "c1CommandSaveColumnLayoutDefaults";
			this.c1CommandSaveColumnLayoutDefaults.Text = "Spalteneinstellungen als Standard speichern";
			this.c1CommandSaveColumnLayoutDefaults.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandSaveColumnLayoutDefaults_Click);
			this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuList);
			this.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.RowDivider.Color = System.Drawing.Color.DarkGray;
			this.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}
		#endregion
		/// <summary>
		/// True once InitializeList has run outside design mode.
		/// </summary>
		public bool Initialised
		{
			get { return initialised; }
		}
		/// <summary>
		/// Does nothing in design mode or once it has already run.
		/// </summary>
		private void InitializeList()
		{
			if (!DesignMode && !initialised) 
			{
				c1ContextMenuList.Popup += new EventHandler(c1ContextMenuList_Popup);
				
				if (JcContext.EditStyles) 
				{
					BelvaRia.Styles.JcAppStyleHandler.StyleLoaded += new EventHandler(JcAppStyleHandler_StyleLoaded);
				}

				SetAppStyle();
				initialised = true;
			}
		}

		private void JcAppStyleHandler_StyleLoaded(object sender, System.EventArgs e)
		{
			SetAppStyle();
		}

		public bool AllowOrderBySelection
		{
			set { this.allowOrderBySelection = value;}
			get { return this.allowOrderBySelection;}
		}

		public bool AllowVisibleFieldSelection
		{
			set { this.allowVisibleFieldSelection = value;}
			get { return this.allowVisibleFieldSelection;}
		}

		/// <summary>
		/// Found once through JcLib and then cached; in design mode it stays null.
		/// </summary>
		public System.Windows.Forms.Form ParentForm
		{
			get
			{
				if (parentForm == null && !DesignMode) 
				{
					this.parentForm = JcLib.ParentForm(this);
				}
				return this.parentForm;
			}
		}

		/// <summary>
		/// The empty string means "not computed yet" for the getter below.
		/// </summary>
		private string qualifiedName = "";

		public string QualifiedName
		{
			get 
			{
					// Computed once outside design mode as the parent's qualified name plus "_" +
					// Name, then cached. Setting a non-empty value overrides it, and setting ""
					// makes the getter compute it again.
					if (qualifiedName == "" && !DesignMode)
					{
						qualifiedName = JcLib.QualifiedParentName(this);
						qualifiedName += "_" + Name;
					}
				return qualifiedName; 
			}
			set { qualifiedName = value; }
		}

		/// <summary>
		/// Any exception, for example while loading the current style, is shown as a warning.
		/// Assignments made before the failing one stay applied. The method is virtual, so
		/// subclasses can change the styling.
		/// </summary>
		protected virtual void SetAppStyle()
		{
			try
			{
				FlatStyle = C1.Win.C1List.FlatModeEnum.System;
				this.CellTips = CellTipEnum.Anchored;
				this.OddRowStyle.BackColor = BelvaRia.Styles.JcAppStyleHandler.CurrentStyle.OddRowBackColor;
				this.EvenRowStyle.BackColor = BelvaRia.Styles.JcAppStyleHandler.CurrentStyle.EvenRowBackColor;
				this.OddRowStyle.ForeColor = BelvaRia.Styles.JcAppStyleHandler.CurrentStyle.OddRowForeColor;
				this.EvenRowStyle.ForeColor = BelvaRia.Styles.JcAppStyleHandler.CurrentStyle.EvenRowForeColor;
				this.HighLightRowStyle.BackColor = BelvaRia.Styles.JcAppStyleHandler.CurrentStyle.HighlightRowBackColor;
				this.HighLightRowStyle.ForeColor = BelvaRia.Styles.JcAppStyleHandler.CurrentStyle.HighlightRowForeColor;
				this.AlternatingRows = true;
			}
			catch (Exception x)
			{
				JcContext.MessageBoxOkWarning(JcContext.ErrorMessage("Problem beim Initialisieren in JcListBox.SetAppStyle().", x));
			}
		}

		public void LoadItemHeight()
		{
			// A missing user value or 0 falls back to the server key JcListBox_ItemHeight, whose
			// default is 15. A result of 0 or less leaves ItemHeight as it is, and Convert.ToInt32
			// throws on text that is not a number.
			int ih = Convert.ToInt32(JcContext.UserConfig(QualifiedName + "_ItemHeight", "0"));
			if (ih == 0)
			{
				ih = Convert.ToInt32(JcContext.ServerConfig("JcListBox_ItemHeight", "15"));
			}
			if (ih > 0)
			{
				ItemHeight = ih;
			}
		}

		public void SaveItemHeight()
		{
			int ih = ItemHeight;
			
			// Stored per list under QualifiedName_ItemHeight, the key LoadItemHeight reads back.
			JcContext.SaveUserConfig(QualifiedName + "_ItemHeight", ih.ToString());
		}

		public void LoadColumnLayout()
		{
			// Ensures the menu hook and the style are in place before the first layout is loaded.
			if (!this.initialised)
				InitializeList();
			this.SuspendLayout();

			LoadItemHeight();
			// Splits are numbered from 0, the same way as in SaveColumnLayout, so saved columns
			// only come back to the right split if the split order is the same.
			int i = -1;
			foreach (Split split in this.Splits) 
			{
				i++;
				string spName = QualifiedName + "_" + i.ToString();
				JcListDisplayColumns jcdc = new JcListDisplayColumns(spName, split.DisplayColumns);
				jcdc.LoadColumnLayout();
			}
			this.ResumeLayout();
		}

		public void ResetColumnLayout()
		{
			// Removes this list's user-domain settings and resets the user config before
			// reloading, so LoadColumnLayout no longer finds the removed user values.
			JcContext.DeleteSettings("user", QualifiedName, false);
			JcContext.ResetUserConfig();
			LoadColumnLayout();
		}

		public void SaveColumnLayout()
		{
			// The user domain; the sysadmin-only command saves with "server" instead.
			SaveColumnLayout("user");
		}

		public void SaveColumnLayout(string domain)
		{
			int i = -1;
			foreach (Split split in this.Splits) 
			{
				i++;
				string spName = QualifiedName + "_" + i.ToString();
				JcListDisplayColumns jcdc = new JcListDisplayColumns(spName, split.DisplayColumns);
				jcdc.SaveColumnLayout(domain);
			}
			// Item height always goes to user config, even when the columns are saved to the
			// "server" domain.
			SaveItemHeight();
		}

		private void c1ContextMenuList_Popup(object sender, System.EventArgs e)
		{
			C1CommandMenu cm = this.c1ContextMenuList;
			// Links are cleared and rebuilt on every popup, so changed Allow flags or privileges
			// take effect the next time the menu opens.
			cm.CommandLinks.Clear();
			InsertContextMenu(cm);
		}

		protected virtual void InsertContextMenu(C1CommandMenu mnu)
		{
			C1CommandLink aLink;
			// Sysadmins see both groups whatever the Allow flags say, plus the extra entries that
			// save defaults. Delimiter starts each group with a separator.
			bool isSysAdmin = JcContext.CurrentUser.HasPrivilege("sysadmins");
			if (AllowOrderBySelection || isSysAdmin)
			{
				aLink = new C1CommandLink(c1CommandSelectOrderByFields);
				aLink.Delimiter = true;
				c1ContextMenuList.CommandLinks.Add(aLink);
				aLink = new C1CommandLink(c1CommandSaveOrderByFields);
				c1ContextMenuList.CommandLinks.Add(aLink);
				aLink = new C1CommandLink(c1CommandResetOrderByFields);
				c1ContextMenuList.CommandLinks.Add(aLink);
				if (isSysAdmin)
				{
					aLink = new C1CommandLink(c1CommandSaveOrderByFieldDefaults);
					c1ContextMenuList.CommandLinks.Add(aLink);
				}
			}
			if (AllowVisibleFieldSelection || isSysAdmin)
			{
				aLink = new C1CommandLink(c1CommandSelectVisibleFields);
				aLink.Delimiter = true;
				c1ContextMenuList.CommandLinks.Add(aLink);
				aLink = new C1CommandLink(c1CommandSaveColumnLayout);
				c1ContextMenuList.CommandLinks.Add(aLink);
				aLink = new C1CommandLink(c1CommandResetColumnLayout);
				c1ContextMenuList.CommandLinks.Add(aLink);
				if (isSysAdmin)
				{
					aLink = new C1CommandLink(c1CommandSaveColumnLayoutDefaults);
					c1ContextMenuList.CommandLinks.Add(aLink);
				}
			}
			// Raised after the built-in links are added, so subscribers can add their own entries
			// to mnu.
			MenuEventArgs mea = new MenuEventArgs(mnu);
			if (InsertingContextMenu != null)
			{
				InsertingContextMenu(this, mea);
			}
		}

		private void c1CommandSaveColumnLayout_Click(object sender, ClickEventArgs e)
		{
			SaveColumnLayout();
		}

		private void c1CommandResetColumnLayout_Click(object sender, ClickEventArgs e)
		{
			ResetColumnLayout();
		}

		private void c1CommandSaveColumnLayoutDefaults_Click(object sender, ClickEventArgs e)
		{
			// Saves the column layout in the "server" domain, used as the default layout.
			SaveColumnLayout("server");
		}

		private void c1CommandSelectOrderByFields_Click(object sender, ClickEventArgs e)
		{
		}

		private void c1CommandSaveOrderByFields_Click(object sender, ClickEventArgs e)
		{
		}

		private void c1CommandResetOrderByFields_Click(object sender, ClickEventArgs e)
		{
		}

		private void c1CommandSaveOrderByFieldDefaults_Click(object sender, ClickEventArgs e)
		{
		}

		private void c1CommandSelectVisibleFields_Click(object sender, ClickEventArgs e)
		{
		}

		private void c1CommandCopySelected_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
		}

		// Event-Handler
		public event MenuEventHandler InsertingContextMenu;

		private void JcListBox_SelChange(object sender, System.ComponentModel.CancelEventArgs e)
		{

		}
	}
}
