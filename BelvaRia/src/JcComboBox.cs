using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BelvaRia.Styles;

namespace BelvaRia
{
	/// <summary>
	/// Zusammenfassung für JcComboBox.
	/// </summary>
	public class JcComboBox : ComboBox
	{
		private System.ComponentModel.Container components = null;
		Form parentForm = null;
		/// <summary>
		/// Notiert die Feldeingabe.
		/// </summary>
		private bool entered = false;
		private Color backColorDefault = Color.FromArgb(255, 255, 160);
		private Color backColorActive = Color.White;
		private Color backColorDisabled = Color.FromKnownColor(KnownColor.Control);

		public Color BackColorDefault
		{
			get {return backColorDefault;}
			set {backColorDefault = value;}
		}
		/// <summary>
		/// Qualifized Dependency- und Eventknoten-Name
		/// </summary>
		string qualifiedName = "";

		#region Konstruktoren
		/// <summary>
		/// JcComboBox-Konstruktor
		/// </summary>
		/// <param name="container">Component- ComboBox kann in einen anderen Container aufgenommen werden</param>
		public JcComboBox(IContainer container)
		{
			container.Add(this);
			InitializeComponent();
			InitProperties();
		}

		public JcComboBox()
		{
			InitializeComponent();
			InitProperties();
		}

		#endregion

		#region Properties
		/// <summary>
		/// die übergeordnete Form
		/// </summary>
		public Form ParentForm
		{
			get
			{
				if(parentForm == null && !this.DesignMode)
				{
					parentForm = JcLib.ParentForm(this);
				}
				return parentForm;
			}
		}
		
		/// <summary>
		/// Qualifizierter Name des JcComboBox für Eventhandling
		/// </summary>
		public string QualifiedName
		{
			get
			{
				if(this.qualifiedName == "" && !this.DesignMode)
				{
					this.qualifiedName = JcLib.QualifiedParentName(this);
					this.qualifiedName = this.qualifiedName + "_" + this.Name;
				}
				return this.qualifiedName;
			}
			set
			{
				this.qualifiedName = value;
			}
		}
		#endregion

		/// <summary>
		/// Initialisiert benötigte Eigenschaften für das JcComboBox-Verhalten zur Laufzeit.
		/// </summary>     
		public virtual void InitProperties()
		{
			if(!this.DesignMode)
			{
				setAppStyle();
				// bei StyleChanges wird JcAppStyleHandler_StyleLoaded aufgerufen
				// Prevent EditMode (and NullPointer, if no AppStyle is loaded
				if(JcContext.EditStyles)
				{
					JcAppStyleHandler.StyleLoaded += new EventHandler(this.JcAppStyleHandler_StyleLoaded);
				}
			}
			else
			{
				base.BackColor = backColorDefault;
			}

			// Events beziehen
			this.Enter += new EventHandler(JcComboBox_Enter);
			this.Leave += new EventHandler(JcComboBox_Leave);
			this.EnabledChanged += new EventHandler(JcComboBox_EnabledChanged);
		}

		#region nicht aktive Eigenschaften der JcComboBox
		/// <summary>
		/// BackColor kann nur als Event gesteuert werden
		/// </summary>
		public new Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
			}
		}
		
		/// <summary>
		/// FlatStyle wird über Events gesteuert
		/// </summary>
		public new FlatStyle FlatStyle
		{	
			get
			{
				return base.FlatStyle;
			}
			set
			{
			}
		}
		#endregion

		/// <summary>
		/// übergibt die Werte der AppStyle gemäß dem Programmstatus an die JcComboBox
		/// </summary>
		private void setAppStyle()
		{
			try
			{
				backColorActive = JcAppStyleHandler.CurrentStyle.InputBackColorActive;
				backColorDefault = JcAppStyleHandler.CurrentStyle.InputBackColorDefault;
				// kein Style für disabled-Felder vorhanden, es werden die Stnadard-Farben der FormControl verwendet
				backColorDisabled = JcAppStyleHandler.CurrentStyle.FormBackColor;
				base.FlatStyle = JcAppStyleHandler.CurrentStyle.FlatStyle;
				if(!this.Enabled)
				{
					base.BackColor = backColorDisabled;
				}
				else
				{
					base.BackColor = entered ? backColorActive : backColorDefault;
				}
			}
			catch (Exception exc)
			{
				JcContext.MessageBoxOkError(JcContext.ErrorMessage("Problem mit JcTextBox.setAppStyle().", exc));
			}
		}

		#region leere Overrides
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// beim Event unbedingt EventHandler wieder abmelden...
			if(disposing)
			{
				if(!this.DesignMode && JcContext.EditStyles)
				{
					JcAppStyleHandler.StyleLoaded -= new EventHandler(this.JcAppStyleHandler_StyleLoaded);
				}
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion		

		#region Component Designer generated code
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		#region JcAppStyleHandler-Events
		/// <summary>
		/// Wenn der AppStyle geändert wird, soll auch die JcComboBox diese neuen Eigenschaften erben
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void JcAppStyleHandler_StyleLoaded(object sender, EventArgs e)
		{
			setAppStyle();
		}
		#endregion

		#region JcComboBox Eventhandling
		/// <summary>
		/// Handles the Enter-Event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void JcComboBox_Enter(object sender, EventArgs e)
		{
			entered = true;
			base.BackColor = backColorActive;
		}

		/// <summary>
		/// Handles the Leave-Event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void JcComboBox_Leave(object sender, EventArgs e)
		{
			entered = false;
			base.BackColor = backColorDefault;
		}

		/// <summary>
		/// Handles the EnabledChanged-Event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void JcComboBox_EnabledChanged(object sender, EventArgs e)
		{
			if(!this.Enabled)
			{
				base.BackColor = backColorDisabled;
			}
			else
			{
				base.BackColor = backColorDefault;
			}
		}
		#endregion
	}
} // namespace
