/*
 * Provides a child form that owns a set of database panels, one of which is current, and passes
 * loading, filtering, layout and saving on to them. NewCurrentDbPanel finds panels by key and
 * creates them only when needed. It reuses a panel that is already listed; otherwise it asks the
 * overridable CreateDbPanel and then wires the new panel up in InitDbPanel. Setting CurrentPanel
 * also records the panel in DbPanels, so layout saving and loading later reach every panel that
 * was ever current. The title is built from a fixed base text and the current panel's caption, and
 * pending edits of the current panel are written back when the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvaRia
{
	/// <summary>
	/// Stellt ein Datenbankformular mit Datenbankpanel bereit.
	/// </summary>
	public class JcDbForm : JcChildForm
	{
		#region Initialisierung

		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Initialisiert die Klasse
		/// </summary>
		public JcDbForm()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			LoadFormText=false;
			// Closing is subscribed here so that a dirty current panel gets written back before
			// the form goes away.
			Closing+=new CancelEventHandler(JcDbForm_Closing);
			AutoSaveSettings=true;
			AllowContextmenu=true;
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

		#region Vom Windows Form-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JcDbForm));
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            this.SuspendLayout();
            // 
            // c1CommandHolder1
            // 
            this.c1CommandHolder1.Commands.Add(this.c1CommandClose);
            this.c1CommandHolder1.Commands.Add(this.c1CommandResetForm);
            this.c1CommandHolder1.Commands.Add(this.c1CommandSaveSettings);
            this.c1CommandHolder1.Commands.Add(this.c1CommandSaveDefaults);
            this.c1CommandHolder1.Commands.Add(this.c1ContextMenuForm);
            this.c1CommandHolder1.ImageTransparentColor = System.Drawing.Color.White;
            // 
            // c1ContextMenuForm
            // 
            this.c1ContextMenuForm.CommandLinks.AddRange(new C1.Win.C1Command.C1CommandLink[] {
            this.c1CommandLinkSaveSettings,
            this.c1CommandLinkResetForm,
            this.c1CommandLinkSaveDefaults,
            this.c1CommandLinkClose});
            // 
            // c1CommandLinkSaveSettings
            // 
            this.c1CommandLinkSaveSettings.Text = "Formulareinstellungen speichern";
            // 
            // c1CommandLinkResetForm
            // 
            this.c1CommandLinkResetForm.Text = "Formulareinstellungen zurücksetzen";
            // 
            // c1CommandLinkSaveDefaults
            // 
            this.c1CommandLinkSaveDefaults.Text = "Einstellungen als Standard speichern";
            // 
            // c1CommandLinkClose
            // 
            this.c1CommandLinkClose.Text = "Schliessen";
            // 
            // c1CommandClose
            // 
            this.c1CommandClose.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandClose.Image")));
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
            // JcDbForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuForm);
            this.ClientSize = new System.Drawing.Size(689, 410);
            this.Name = "JcDbForm";
            this.Text = "JcDbForm";
            this.Load += new System.EventHandler(this.JcDbForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		#endregion

		#region Datenbankpanels

		/// <summary>
		/// Holds every panel that has been current at least once; AddToDbPanels keeps repeated
		/// entries out of it.
		/// </summary>
		private JcDbPanelCollection dbPanels = new JcDbPanelCollection ();

		/// <summary>
		/// Aktuelles Datenbankpanel
		/// </summary>
		protected JcDbPanel currentPanel;
		
		/// <summary>
		/// Holt/setzt das gegenwärtig bearbeitete Datenbankpanel
		/// </summary>
		public JcDbPanel CurrentPanel
		{
			get {return currentPanel;}
			set {
				// The field is assigned before the list check, so null clears the current panel
				// without touching DbPanels, and panels that were current before stay listed.
				currentPanel=value;
				// Aktuelles Panel in Liste aufnehmen
				if (currentPanel != null) AddToDbPanels (currentPanel);
			}
		}

		/// <summary>
		/// Holt/setzt die Liste der vorhandenen Datenbankpanels
		/// </summary>
		public JcDbPanelCollection DbPanels
		{
			get {return dbPanels;}
			set {dbPanels=value;}
		}

		/// <summary>
		/// Gegebenes Panel zur Datenbankpanels-Liste hinzufügen
		/// </summary>
		/// <param name="panel">Hinzuzufügendes Panel</param>
		public void AddToDbPanels (JcDbPanel panel)
		{
			// The Contains check makes adding the same panel a second time a no-op.
			if (!DbPanels.Contains (panel)) DbPanels.Add (panel);
		}

		#endregion

		#region Formular-Titel

		/// <summary>
		/// Holt/setzt Text in Titel, ist für JcDbForm abgeschaltet
		/// Kann jedoch von abgeleiteten Klasse genutzt werden
		/// </summary>
		public override string FormText
		{
			// Always returns an empty string and ignores any value set, so the visible title comes
			// only from SetFormCaption.
			get {return "";}
			set {}
		}

		// Allgemeiner Teil des Formular-Titels
		private string formBaseText="";

		/// <summary>
		/// Holt/setzt allgemeinen Titel nur aus Text
		/// </summary>
		/// <remarks>Allgemeiner und besonderer Titel werden durch Doppelpunkte
		/// zusammengehängt.
		/// </remarks>
		public virtual string FormBaseText
		{
			get {return formBaseText;}
			set {formBaseText=value;}
		}

		/// <summary>
		/// Setzt Formular-Titel
		/// </summary>
		/// <param name="text"></param>
		/// <remarks>Allgemeiner und besonderer Titel werden durch Doppelpunkte
		/// zusammengehängt.
		/// </remarks>
		protected virtual void SetFormCaption(string text)
		{
			// For example, base "Orders" and text "42" give "Orders::42", an empty base gives "42"
			// and an empty text gives "Orders". Text must not be null while a base text is set,
			// because its Length is then read.
			string titletext="";
			if (FormBaseText.Length>0 && text.Length>0)
				titletext=FormBaseText+"::"+text;
			else if (FormBaseText.Length>0)
				titletext=FormBaseText;
			else
				titletext=text;

			this.Text=titletext;
		}
		
		#endregion

		#region Lebens- und Sterbensgeschichte

		#region Laden

		private void JcDbForm_Load(object sender, EventArgs e)
		{
			// Resets the status line when the form loads; a failure is shown in an error box
			// instead of leaving the Load event.
			try
			{
				JcContext.SetStatus(" ");
			}
			catch(Exception ex)
			{
				JcContext.MessageBoxOkError (ex.Message);
			}
		}
		
		/// <summary>
		/// Holt die gespeicherten Einstellungen des Formulars (Panels aktualisieren)
		/// </summary>
		public override void LoadLayout()
		{
			base.LoadLayout ();
		   
			// Until the form reports Initialised, InitializeJcForm is called instead. After that,
			// every panel in DbPanels reloads its own layout after the form's layout has been
			// restored.
			if (Initialised)
			{
				foreach (JcDbPanel panel in DbPanels)
				{
					panel.LoadLayout ();
				}
			}
			else
			{
				InitializeJcForm ();
			}
		}

		#endregion

		#region Speichern

		/// <summary>
		/// Speichern der Einstellungen des Formulars
		/// </summary>
		/// <param name="saveDefault">Einstellungen als Vorgaben speichern?</param>
		public override void SaveLayout(bool saveDefault)
		{
			base.SaveLayout (saveDefault);
			// Saves every panel that was ever made current, not only the current one, with the
			// same default flag.
			foreach (JcDbPanel panel in DbPanels)
			{
				panel.SaveLayout (saveDefault);
			}
		}

		#endregion

		#region Daten laden

		/// <summary>
		/// Gegenwärtig gefülltes (aktuelles) Datenbankpanel laden
		/// </summary>
		public virtual void LoadData ()
		{
			// LoadData, LoadFilter and LoadDefaultView all do nothing while no panel is current.
			if (CurrentPanel!=null) 
				CurrentPanel.LoadData ();
		}

		/// <summary>
		/// Filtereinstellungen für das aktuelle Datenbankpanel laden 
		/// </summary>
		public virtual void LoadFilter ()
		{
			if (CurrentPanel!=null) CurrentPanel.LoadFilter ();
		}

		/// <summary>
		/// Standard-Datenanzeige laden
		/// </summary>
		public virtual void LoadDefaultView ()
		{
			if (CurrentPanel!=null) CurrentPanel.LoadDefaultView ();
		}

		#endregion

		#endregion

		#region Neues, nicht initialisiertes Datenbankpanel zuordnen (zu CurrentPanel machen)
		/// <summary>
		/// Gegebenes Datenbankpanel als aktuelles Datenbankpanel einstellen
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		/// <remarks>In abgeleiteten Klassen um die Panels erweitern!</remarks>
		protected virtual JcDbPanel NewCurrentDbPanel (string key)
		{
			// Looks in this order: the current panel if its ControlName equals key, then the first
			// listed panel with that name, then a new panel from CreateDbPanel. For example, key
			// "B" while "A" is current and "B" is listed hides A and makes B current. If
			// CreateDbPanel returns null, the result is null and the current panel stays
			// unchanged.
			JcDbPanel result=null;

			string currentName="";
			if (CurrentPanel!=null) currentName=CurrentPanel.ControlName;
			// CurrentPanel ist dabei
			if (key==currentName)
				result=CurrentPanel;
			else
			{
				foreach (JcDbPanel panel in DbPanels)
				{
					if (panel.ControlName==key)
					{
						result=panel;
						break;
					}
				}
	 
				if (result==null)
				{
					// NewDbPanel muss hier noch dupliziert werden, weil die konkrete
					// Klasse der Panels bekannt sein muss (ist in abgeleiteten
					// Klassen natürlich auch nötig)
					result=CreateDbPanel (key);
					if (result!=null)
					{
						// ControlName is set to key so that later lookups with the same key find
						// this instance instead of creating another one.
						result.ControlName=key;
						// Datenbankpanel initialisieren!
						InitDbPanel (result);
					}
				}

				// Panel vorhanden
				if (result!=null)
				{
					// The old panel is hidden before the switch; the new panel is not shown here.
					if (CurrentPanel!=null) CurrentPanel.Hide ();
					CurrentPanel=result;
				}
			}
			return result;
		}

		/// <summary>
		/// Erstellt ein Datenbankpanel mit gegebenem Namen
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		/// <remarks>Noch in abgeleiteten Klassen überschreiben!</remarks>
		protected virtual JcDbPanel CreateDbPanel (string key)
		{
			// Ignores key and returns a plain JcDbPanel.
			JcDbPanel panel=new JcDbPanel();
			return panel;
		}
		#endregion

		#region Datenbankpanels initialisieren

		/// <summary>
		/// Initialisiert das aktuelle Datenbankpanel
		/// </summary>
		public void InitDbPanel ()
		{
			JcDbPanel p=CurrentPanel;
			if (p!=null)
			{
				InitDbPanel (p);
			}
			else
			{
				// Precondition: CurrentPanel must be set, otherwise a JcException is thrown.
				throw new JcException (JcErrorLevel.Error, "InitDbPanel() darf nur aufgerufen werden, wenn CurrentPanel gesetzt wurde!");
			}
		}

		/// <summary>
		/// Datenbankpanel für Datenbankformular initialisieren
		/// </summary>
		public virtual void InitDbPanel (JcDbPanel panel)
		{
			if (panel!=null)
			{
				// Only panels that are not yet Initialised get the caption and context-menu
				// handlers and the toolbar buttons.
				if (!panel.Initialised)
				{
					// Eventuell Abteilungspanels auf Formularbasis-Schlüssel stellen
					string prefix=panel.BaseKey.Substring (0, 4);
					// BaseKey must have at least four characters, or the Substring call throws.
					// Keys that start with JcDb or JmDb are replaced by the form's QualifiedName.
					if (prefix=="JcDb" || prefix=="JmDb") panel.BaseKey=QualifiedName;
					// A change in the panel's caption retitles the form through SetFormCaption.
					panel.PanelCaptionChanged+=new EventHandler(panel_PanelCaptionChanged);
					// Datenbankpanel aktuell
					panel.InitializeJcControl ();
					// Kontrollmenü des Datenbankpanels übernehmen
					panel.InsertingContextMenu+=new MenuEventHandler(panel_InsertingContextMenu);
					panel.InsertToolBarButtons ();
				}
			}
		}

		/// <summary>
		/// Kontextmenü des Datenbankpanels einfügen
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void panel_InsertingContextMenu(object sender, MenuEventArgs e)
		{
			// Lets the form add its own entries to the menu the panel is building.
			InsertContextMenu(e.Menu);
		}
		
		private void panel_PanelCaptionChanged(object sender, EventArgs e)
		{
			// Only JcDbPanel senders change the title.
			if (sender is JcDbPanel)
			{
				JcDbPanel panel=(JcDbPanel) sender;
				SetFormCaption (panel.PanelCaption);
			}
		}

		private void JcDbForm_Closing(object sender, CancelEventArgs e)
		{
			JcDbPanel p=CurrentPanel;
			// The close is never cancelled here; a dirty current panel is written back through
			// UpdateData and the form then closes.
			if (p!=null && p.Dirty)
			{
				CurrentPanel.UpdateData ();
			}
		}

		#endregion
	}
}
