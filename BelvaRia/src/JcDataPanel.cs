/*
 * Base panel that keeps two collections of controls, one for labels and one for data. Data
 * controls are bound to a DataTable column whose name is read from the control's own name after a
 * type prefix. Label text comes from field aliases. Edits in data controls are forwarded through a
 * single ControlChanged event. InitializeJcControl runs once, guarded by Initialised: it sets up
 * data controls, then label controls, then LoadLayout, then the base. Assigning a non-null
 * SourceDataTable rebinds every data control. The three-argument settings overloads throw here, so
 * subclasses must override them before the shorter overloads can be used.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace BelvaRia
{
	/// <summary>
	/// Panel für die Anzeige von Daten. Etwa in einem Filter-Panel.
	/// </summary>
	public class JcDataPanel : JcControl
	{
		private System.ComponentModel.Container components;

		/// <summary>
		/// Controls listed here are only processed when InitializeJcControl or BindControls runs,
		/// so fill the collections before those calls.
		/// </summary>
		private JcControlCollection labelControls = new JcControlCollection();
		private JcControlCollection dataControls = new JcControlCollection();
		private DataTable sourceDataTable;
		/// <summary>
		/// Starts true, so data controls stay editable until this is set to false.
		/// </summary>
		private bool allowUpdate = true;

		#region Konstruktoren

		public JcDataPanel()
		{
			// Dieser Aufruf ist für den Windows.Forms-Klassen-Designer erforderlich.
			InitializeComponent();
		}
		#endregion 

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
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// JcDataPanel
			// 
			this.Name = "JcDataPanel";
			this.Size = new System.Drawing.Size(360, 144);
		}
		#endregion

		#region LoadData/SaveData
		public void LoadDataFromSettings()
		{
			// The shorter overloads pass this.QualifiedName, and false where no flag is given, to
			// the virtual three-argument overload.
			LoadDataFromSettings(false, this.QualifiedName);
		}
		public void LoadDataFromSettings(bool loadDefaults)
		{
			LoadDataFromSettings(loadDefaults, this.QualifiedName);
		}
		public virtual void LoadDataFromSettings(bool loadDefaults, string qualifiedName)
		{
			// Throws by design, so a subclass that does not override this overload fails at the
			// first load.
			throw new JcException(JcErrorLevel.Error, "Basismethode LoadDataFromSettings kann nicht verwendet werden");
		}
		public void SaveDataToSettings()
		{
			SaveDataToSettings(false, this.QualifiedName);
		}
		public void SaveDataToSettings(bool saveDefaults)
		{
			SaveDataToSettings(saveDefaults, this.QualifiedName);
		}
		public virtual void SaveDataToSettings(bool saveDefaults, string qualifiedName)
		{
			throw new JcException(JcErrorLevel.Error, "Basismethode SaveDataToSettings kann nicht verwendet werden");
		}
		#endregion

		#region Bindung
		public virtual DataTable SourceDataTable
		{
			get {return sourceDataTable;}
			set 
			{
				sourceDataTable = value;
				// Assigning null only clears the field, and existing bindings on the controls stay
				// in place.
				if (sourceDataTable != null)
				{
					BindControls();
				}
			}
		}
		#endregion

		#region Control-Collections
		public JcControlCollection LabelControls
		{
			get{return labelControls;}
			set{labelControls = value;}
		}

		public JcControlCollection DataControls
		{
			get{return dataControls;}
			set{dataControls = value;}
		}
		#endregion

		#region Initialisierung der Controls
		public override void InitializeJcControl()
		{
			// The guard keeps the event handlers in InitializeDataControl from being attached
			// twice.
			if (!Initialised)
			{
				InitializeDataControls ();
				InitializeLabelControls ();
				LoadLayout();
				base.InitializeJcControl();
			}
		}

		/// <summary>
		/// TypeKey enthält einen String, der die Art des Controls näher bestimmt.
		/// Beispiel: jcComboBox...
		/// </summary>
		/// <param name="ctl"></param>
		/// <returns></returns>
		protected string TypeKey(Control ctl)
		{
			string typeKey = "";
			// The first matching check wins, so a control that matches several of these types gets
			// the earlier key. Any other control type yields "", and callers skip it.
			if (ctl is JcTextBox)
			{
				typeKey = "jcTextBox";
			}
			else if (ctl is JcDataLabel)
			{
				typeKey = "jcDataLabel";
			}
			else if (ctl is C1.Win.C1Input.C1Label)
			{
				typeKey = "c1Label";
			}
			else if (ctl is JcComboBox)
			{
				typeKey = "jcComboBox";
			}
			else if (ctl is System.Windows.Forms.ComboBox)
			{
				typeKey = "comboBox";
			}
			else if (ctl is System.Windows.Forms.CheckBox)
			{
				typeKey = "checkBox";
			}
			return typeKey;
		}

		/// <summary>
		/// FieldName extrahiert aus dem Namen des DataControls den zugehörigen 
		/// Feldnamen.
		/// Beispiel: jcDataLabelProduktNummer -> ProduktNummer
		/// </summary>
		/// <param name="ctl"></param>
		/// <param name="typeKey"></param>
		/// <returns></returns>
		protected string FieldName(Control ctl, string typeKey)
		{
			string ctlName = ctl.Name;
			string field = "";
			try
			{
				// The name is cut by the key's length alone, without checking that it begins with
				// the key. For example, "jcDataLabelProduktNummer" with the key "jcDataLabel" (11
				// characters) gives "ProduktNummer". A name shorter than the key makes Substring
				// throw, and that becomes a JcException.
				field = ctlName.Substring(typeKey.Length);
			}
			catch(Exception ex)
			{
				throw new JcException(JcErrorLevel.Error, "Problem beim Bestimmen des DB-Feldnamens zum Control " + ctlName, ex);
			}
			return field;
		}

		/// <summary>
		/// Alle Controls in DataControls an DataTable binden.
		/// Jedes Control muss dazu ein DataBindings.Add oder die
		/// entsprechende Eigenschaft haben
		/// </summary>
		protected virtual void BindControls()
		{
			DataTable dataTable = SourceDataTable;
			if (dataTable != null)
			{
				foreach(Control ctl in DataControls)
				{
					BindControl(ctl, dataTable);
				}
			}
		}

		/// <summary>
		/// Binds one control to the column named by its suffix. Only JcException is caught and
		/// shown in a message box; other exceptions reach the caller.
		/// </summary>
		protected virtual void BindControl(Control ctl, DataTable dataTable)
		{
			try
			{
				string typeKey = TypeKey(ctl);
				if (typeKey != "")
				{
					string field = FieldName(ctl, typeKey);
					switch(typeKey)
					{
						case "jcTextBox":
							JcTextBox jcTextBox = (JcTextBox)ctl;
							jcTextBox.DataSource = dataTable;
							jcTextBox.DataField = field;
							break;
						case "c1Label":
						case "jcDataLabel":
                            C1.Win.C1Input.C1Label c1Label = (C1.Win.C1Input.C1Label)ctl;
							// Any existing "Value" binding is removed first, because WinForms
							// rejects a second binding for the same property when a new table is
							// assigned.
							Binding oldLabelBinding = c1Label.DataBindings["Value"];
							if (oldLabelBinding != null)
							{
								c1Label.DataBindings.Remove(oldLabelBinding);
							}
							c1Label.DataBindings.Add(new System.Windows.Forms.Binding("Value", dataTable, field));
							break;
						case "checkBox":
							Binding oldCheckedBinding = ctl.DataBindings["Checked"];
							if (oldCheckedBinding != null)
							{
								ctl.DataBindings.Remove(oldCheckedBinding);
							}
							ctl.DataBindings.Add("Checked", dataTable, field);
							break;
						// Type keys with no case here, such as "jcComboBox" and "comboBox", raise
						// an error that the catch below reports.
						default:
							throw new JcException(JcErrorLevel.Error, "Datenbindung für TypeKey " + typeKey + " nicht definiert");
					}			
				}
			}
			catch (JcException ex)
			{
				JcContext.MessageBoxOkError(ex.FullMessage);
			}
		}

		public virtual bool AllowUpdate
		{
			get{return allowUpdate;}
			set
			{
				allowUpdate = value;
				// The loop runs only when the value is false, after initialization and outside the
				// designer. Setting true stores the flag but does not re-enable any control.
				if (Initialised && !this.DesignMode && !value)
				{
					foreach(Control ctl in DataControls)
					{
						try
						{
							if (ctl is TextBox)
							{
								((TextBox)ctl).ReadOnly = !allowUpdate;
							}
							else if (ctl is CheckBox)
							{
								((CheckBox)ctl).Enabled = allowUpdate;
							}
							else if (ctl is ComboBox)
							{
								((ComboBox)ctl).Enabled = allowUpdate;
							}
							else if (ctl is C1.Win.C1Input.C1DropDownControl)
							{
								((C1.Win.C1Input.C1DropDownControl)ctl).ReadOnly = !allowUpdate;
							}
						}
						catch (Exception ex)
						{
							// A failure on one control does not stop the loop. Only users with
							// Sysadmin see a warning; for everyone else the failure is silent.
							if (JcContext.CurrentUser.Sysadmin)
							{
								JcContext.MessageBoxOkWarning("Problem beim Ändern des Enabled Zustandes von " + ctl.Name + ".\n" + ex.Message);
							}
						}
					}
				}
			}
		}

		protected virtual void InitializeDataControls()
		{
			foreach(Control ctl in DataControls)
			{
				InitializeDataControl(ctl);
			}
		}

		/// <summary>
		/// Attaches the change handlers that feed ControlChanged. Label types need no handler, and
		/// a plain ComboBox key falls through to the error case.
		/// </summary>
		protected virtual void InitializeDataControl(Control ctl)
		{
			try
			{
				string typeKey = TypeKey(ctl);
				if (typeKey != "")
				{
					switch(typeKey)
					{
						case "jcDataLabel":
						case "c1Label":
							break;
						case "jcTextBox":
							JcTextBox jcTextBox = (JcTextBox)ctl;
							jcTextBox.ModifiedChanged += new System.EventHandler(JcDataPanel_ControlChanged);
							break;
						case "checkBox":
							CheckBox checkBox = (CheckBox)ctl;
							checkBox.Click  += new System.EventHandler(JcDataPanel_ControlChanged);
							break;
						case "jcComboBox":
							ComboBox comboBox = (ComboBox)ctl;
							// A committed selection goes to ComboBox_SelectedValueChanged, which
							// forwards only JcComboBox senders.
							comboBox.SelectionChangeCommitted += new System.EventHandler(ComboBox_SelectedValueChanged);
							break;
						default:
							throw new JcException(JcErrorLevel.Error, "InitializeDataControl für TypeKey " + typeKey + " nicht definiert");
					}			
				}
			} 
			catch (JcException ex)
			{
				JcContext.MessageBoxOkError(ex.FullMessage);
			}
		}

		protected virtual void InitializeLabelControls()
		{
			foreach(Control ctl in LabelControls)
			{
				InitializeLabelControl(ctl);
			}
		}

		/// <summary>
		/// Only c1Label keys get text here. The field name from the control's name is passed to
		/// JcContext.FieldAlias as both arguments.
		/// </summary>
		protected virtual void InitializeLabelControl(Control ctl)
		{
			try
			{
				string typeKey = TypeKey(ctl);
				if (typeKey != "")
				{
					string field = FieldName(ctl, typeKey);
					switch(typeKey)
					{
						case "c1Label":
							C1.Win.C1Input.C1Label c1Label = (C1.Win.C1Input.C1Label)ctl;
							c1Label.Value = JcContext.FieldAlias(field, field);
							break;
						default:
							throw new JcException(JcErrorLevel.Error, "InitializeLabelControl für TypeKey " + typeKey + " nicht definiert");
						}			
				}
			} 
			catch (JcException ex)
			{
				JcContext.MessageBoxOkError(ex.FullMessage);
			}
		}
		#endregion
		#region Event handling
		
		public event EventHandler ControlChanged;

		protected void JcDataPanel_ControlChanged(object sender, EventArgs e)
		{
			Control ctl = (Control)sender;
            if (ControlChanged != null)
            {
				if (sender is JcTextBox)
				{
					JcTextBox jcTextBox = (JcTextBox)sender;
					// Text boxes forward only while Modified is set, so an event that clears the
					// flag raises nothing.
					if (jcTextBox.Modified)
					{
						ControlChanged(sender, e);
					}
				}
				else
				{
					ControlChanged(sender, e);
				}
            }
		}

		protected void ComboBox_SelectedIndexChanged(object sender, EventArgs e) 
		{
            if (sender is System.Windows.Forms.ComboBox)
            {
                if (ControlChanged != null)
                {
                    ControlChanged(sender, e);
                }
            }
		}

		protected void ComboBox_SelectedValueChanged(object sender, EventArgs e) 
		{
			if (sender is JcComboBox)
			{
				if (ControlChanged != null)
				{
					ControlChanged(sender, e);
				}
			}
		}
		
		#endregion
	}
}
