using System;
using System.ComponentModel;
using System.Windows.Forms;

using BelvaRia.Styles;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcUserControl.
	/// </summary>
	public class JcControl : UserControl
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Status für Initialisierung.
		/// </summary>
		private bool initialised = false;

		/// <summary>
		/// Name des Controls für die Pfadkonfiguration.
		/// </summary>
		private string controlName = "";

		/// <summary>
		/// BaseKey der Konfigurationseinträge. (repräsentiert QualifiedParent-Path)
		/// </summary>
		private string baseKey = "";

		public JcControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			if (!this.DesignMode && JcContext.EditStyles)
				JcAppStyleHandler.StyleLoaded += new EventHandler(JcAppStyleHandler_StyleLoaded);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (!this.DesignMode && JcContext.EditStyles)
					JcAppStyleHandler.StyleLoaded -= new EventHandler(JcAppStyleHandler_StyleLoaded);
				if( components != null )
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
		}
		#endregion


		private void JcAppStyleHandler_StyleLoaded(object sender, EventArgs e)
		{
			this.SetAppStyle();
		}


		/// <summary>
		/// Protected-Eigenschaft, überschreiben, falls Form-Layout anders aufgebaut werden soll.
		/// </summary>
		protected virtual void SetAppStyle()
		{
			try
			{
				this.BackColor = JcAppStyleHandler.CurrentStyle.FormBackColor;
			}
			catch (System.Exception ex)
			{
				JcContext.MessageBoxOkWarning( JcContext.ErrorMessage("Problem in JcControl.SetAppStyle().", ex) );
			}
		}


		/// <summary>
		/// Property: Name des Controls.
		/// </summary>			
		public string ControlName
		{
			get
			{
				if (this.controlName == "")
				{
					this.controlName = this.Name;
				}
				return this.controlName;
			}
			set
			{
				if (value == "")
				{
					this.controlName = this.Name;
					return;
				}
				this.controlName = value;
			}
		}


		/// <summary>
		/// Setzt den Controlnamen.
		/// </summary>			
		public void SetControlName( string ctlName ) 
		{
			if (ctlName != "")
				this.controlName = ctlName;
		}


		/// <summary>
		/// Property: BaseKey beim Laden und Speichern von Layout.
		/// </summary>			
		public virtual string BaseKey
		{
			get
			{
				if (this.baseKey == "")
				{
					try
					{
						this.baseKey = JcLib.QualifiedParentName ( this );
					}
					catch
					{
					}
				}
				return this.baseKey;
			}
			set
			{
				this.baseKey = value;
			}
		}


		/// <summary>
		/// Default-Pfad, in dem Layouteinstellungen etc. abgelegt werden können.
		/// </summary>
		public string QualifiedName
		{
			get 
			{
				string qualifiedParentName = this.BaseKey;
				if ( qualifiedParentName != "" )
					return qualifiedParentName + "_" + this.ControlName;
				else
					return this.ControlName;
			}
		}


		/// <summary>
		/// Schlüssel für Properties, die in TB2_CONFIG abgelegt werden können.
		/// </summary>
		/// <param name="controlKey">Key für Ittemtag</param>
		/// <param name="propertyKey">Key für Property</param>
		/// <param name="stateKey">Key für Zustand des Formulars (Maximiert, Normal)</param>
		/// <returns>Schlüssel für Properties, die in TB2_CONFIG abgelegt werden können.</returns>
		protected string QualifiedKey (string controlKey, string propertyKey, string stateKey)
		{
			if (controlKey != "") controlKey = "_" + controlKey;
			if (propertyKey != "") propertyKey = "_" + propertyKey;
			if (stateKey != "") stateKey = "_" + stateKey;

			string qualifiedKey = this.QualifiedName + controlKey + stateKey + propertyKey;

			return qualifiedKey;
		}
		
		
		/// <summary>
		/// Schlüssel für Properties, die in TB2_CONFIG abgelegt werden können.
		/// </summary>
		/// <param name="key">Schlüsselbezeichnung</param>
		/// <returns>Schlüssel für Properties, die in TB2_CONFIG abgelegt werden können.</returns>
		protected string QualifiedKey (string key)
		{
			return QualifiedKey(key, "", "");
		}


		/// <summary>
		/// Stauts der Initialisierung.
		/// Dieser sollte immer true sein, wenn die Initialisierung abgeschlossen ist.
		/// </summary>
		public virtual bool Initialised 
		{
			get{ return this.initialised; }
			set{ this.initialised = value;}
		}
			

		/// <summary>
		/// Schnittstelle für das AddIn-Framework.
		/// Diese Methode wird zum Initialisieren benötigt.
		/// </summary>
		public virtual void InitializeJcControl()
		{
			if ( !this.Initialised )
			{
				this.SetAppStyle();
				this.Initialised = true;
			}
		}


		public void InitializeJcControl(string baseKey )
		{
			if ( !this.Initialised )
			{
				this.BaseKey = baseKey ;
				this.InitializeJcControl();
			}
		}


		public void InitializeJcControl(string baseKey, string controlName )
		{
			if ( !this.Initialised )
			{
				this.SetControlName ( controlName );
				this.BaseKey = baseKey ;
				this.InitializeJcControl();
			}
		}


		/// <summary>
		/// Speichern des aktuellen Layouts in die Server- oder User-Domain.
		/// </summary>
		public void SaveLayout( bool saveDefault )
		{
			if (saveDefault )
			{
				this.SaveLayout( JcDomain.Server );
			}
			else
			{
				this.SaveLayout( JcDomain.User );
			}
		}
	

		/// <summary>
		/// Überladene Methode zum Speichern von Layout-Domain-Einstellungen.
		/// </summary>
		public void SaveLayout( string domain )
		{
			JcDomain myDomain = JcDomain.User;
			if (domain == "server") myDomain = JcDomain.Server;

			this.SaveLayout( myDomain );
		}


		/// <summary>
		/// Überladene Methode zum Speichern von Layout-Domain-Einstellungen.
		/// </summary>
		public virtual void SaveLayout( JcDomain domain )
		{
		}


		/// <summary>
		/// Layout laden; in abgeleiteten Klassen überschreiben.
		/// </summary>
		public virtual void LoadLayout()
		{
		}


		/// <summary>
		/// Methode gibt das lokal angebundene Datenobjekt zurück.
		/// </summary>
		public virtual JcDataClass DataObject()
		{
			return null;
		}
	}
}
