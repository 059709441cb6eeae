/*
 * Hosts filter text boxes and combo boxes and turns their contents into a JcWhereClause.
 * InitProperties registers the filter controls by name in FilterControls and marks the panel
 * initialised; most members call it lazily on first use. Only JcFilterTextBox controls contribute
 * criteria and values; combo boxes are only cleared. ControlChanged is raised by the two protected
 * handlers when they are attached to child controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcFilterPanel : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;

		private bool initialised = false;

		/// <summary>
		/// Created on first access through the property getter.
		/// </summary>
		private JcNameObjectCollection filterControls = null;

		private EventHandler controlChanged = null;


		//get all FilterNodes from controls
		private JcWhereNodeCollection filterNodes = new JcWhereNodeCollection();

		public JcFilterPanel()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			// JcFilterPanel
			// 
			this.Name = "JcFilterPanel";
			this.Size = new System.Drawing.Size(360, 144);

		}
		#endregion

		public bool Initialised
		{
			get
			{ return initialised; }

			set
			{ initialised = value; }
		}

		public JcNameObjectCollection FilterControls 
		{
			get
			{
				if (filterControls == null)
				{
					filterControls = new JcNameObjectCollection();
				}
				return filterControls;
			}

			set
			{ filterControls = value; }
		}

		public virtual void InitProperties()
		{
			// Only direct children are scanned, so filter controls placed inside a nested
			// container are not registered.
			foreach (Control control in this.Controls)
			{
				if (control is JcFilterTextBox || control is JcFilterComboBox)
				{
					FilterControls.Add(control.Name, control);
				}
			}
			Initialised = true;
		}

		/// <summary>
		/// get all FilterNodes from controls
		/// </summary>
		public JcWhereNodeCollection FilterNodes
		{
			get
			{
				// The cache is rebuilt only when it holds fewer nodes than there are registered
				// controls. Example: two text boxes and one combo give 2 < 3, so every access
				// rebuilds. With only text boxes the counts match and the cache is reused.
				if (this.filterNodes.Count < this.FilterControls.Count)
				{
					filterNodes.Clear();
					foreach (object control in this.FilterControls.AllValues)
					{
						if (control is JcFilterTextBox)
						{
							JcFilterTextBox filterControl = (JcFilterTextBox)control;
							filterNodes.Add(filterControl.WhereCriterion);
						}
						else
						{
							continue;
						}
					}
				}
				return filterNodes;
			}
		}
        
		public JcNameObjectCollection FilterValues
		{
			get
			{
				if (!Initialised)
					InitProperties();
				// Each text box contributes its NodeKey, and an empty text becomes null. Example:
				// a blank box adds its key with a null value.
				JcNameObjectCollection filterValues = new JcNameObjectCollection();
				if (Initialised)
				{
					foreach (object control in this.FilterControls.AllValues)
					{
						if (control is JcFilterTextBox)
						{
							JcFilterTextBox filterControl = (JcFilterTextBox)control;
							object value = filterControl.Text;
							if ((string)value == "")
								value = null;
							string key = filterControl.WhereCriterion.NodeKey;
						    filterValues.Add(key, value);
						}
						else
						{
							continue;
						}
					}
				}
				return filterValues;
			}
			set
			{
				if (!Initialised)
					InitProperties();
				if (Initialised)
				{
					foreach (object control in this.FilterControls.AllValues)
					{

						if (control is JcFilterTextBox)
						{
							JcFilterTextBox filterControl = (JcFilterTextBox)control;
							string NodeKey = filterControl.WhereCriterion.NodeKey;
							// Boxes whose key is missing or null in the collection keep their
							// current text.
							if (value[NodeKey] != null)
								filterControl.Text = (string)value[NodeKey];
						}
						else
						{
							continue;
						}
					}
				}
			}
		}

		public JcWhereClause WhereClause
		{
			get
			{
				if (!Initialised)
					InitProperties();
				JcWhereClause whereClause = new JcWhereClause();
				// Each call returns a new clause, but its Filter is the panel's cached node
				// collection, so RootNode on that shared collection now points at this newest
				// clause.
				whereClause.Filter = FilterNodes;
				whereClause.Filter.RootNode = whereClause;
				whereClause.Values = FilterValues; 
				return whereClause;
			}
		}

		public void Clear()
		{
			// Runs without InitProperties, so before initialisation FilterControls is empty and
			// nothing is cleared.
			foreach (object control in this.FilterControls.AllValues)
			{
				if (control is JcFilterTextBox)
				{
					JcFilterTextBox filterControl = (JcFilterTextBox)control;
					filterControl.Value = null;
				}
				else if (control is JcFilterComboBox)
				{
					JcFilterComboBox filterControl = (JcFilterComboBox)control;
					filterControl.Text = "";
				}
			}
		}

		public void SetFilter(JcWhereClause whereClause)
		{
			if (!Initialised)
				InitProperties();
			if (Initialised)
			{
				// The clause's Filter is emptied first, while its Values are only added to. Only
				// text boxes with non-empty text add anything, as a new criterion copied from the
				// box's key, template and data type.
				whereClause.Filter.Clear();
				foreach (object control in this.FilterControls.AllValues)
				{
					JcWhereCriterion whereCriterion = null;

					object val = null;
					if (control is JcFilterTextBox)
					{
						JcFilterTextBox filterControl = (JcFilterTextBox)control;
						val = filterControl.Text;
						whereCriterion = filterControl.WhereCriterion;
					}
					else
					{
						continue;
					}
					if (val != null && (string)val != "")
					{
						whereClause.Filter.Add(new JcWhereCriterion(whereCriterion.NodeKey, whereCriterion.Template, whereCriterion.DataType));
							whereClause.Values.Add(whereCriterion.NodeKey, val);
					}
				}
			}
		}

		public event EventHandler ControlChanged
		{
			add { controlChanged += value; }
			remove { controlChanged -= value; }
		}

		protected void JcDataPanel_ControlChanged(object sender, System.EventArgs e)
		{
			Control control = (Control)sender;
			if (controlChanged != null)
			{
				// The sender must be a JcTextBox, otherwise the cast throws InvalidCastException.
				// The event fires only when that box reports Modified.
				JcTextBox textbox = (JcTextBox)sender;
				if (textbox.Modified)
					controlChanged(sender, e);
			}
		}

		protected void ComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Any ComboBox sender raises the event, with no modification check.
			if (sender is ComboBox && controlChanged != null)
				controlChanged(sender, e);
		}

	}
}
