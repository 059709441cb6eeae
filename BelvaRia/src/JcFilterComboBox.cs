/*
 * A combo box that can sit in JcFilterPanel as a filter input. It holds a JcWhereCriterion and
 * sets a white default background. The panel's Clear resets its text. FilterValues, FilterNodes
 * and SetFilter skip combo boxes, so the criterion stored here is not read by the panel.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcFilterComboBox : JcComboBox
	{
		private System.ComponentModel.Container components = null;

		private JcWhereCriterion whereCriterion = null;

		public JcFilterComboBox(System.ComponentModel.IContainer container)
		{
			///
			/// Erforderlich für die Unterstützung des Windows.Forms-Klassenkompositions-Designers
			///
			container.Add(this);
			// The control is registered with the designer container before its own initialisation
			// runs.
			InitializeComponent();
			InitProperties();
		}

		public JcFilterComboBox()
		{
			///
			/// Erforderlich für die Unterstützung des Windows.Forms-Klassenkompositions-Designers
			///
			InitializeComponent();

			InitProperties();
		}

		public override void InitProperties()
		{
			this.BackColorDefault = Color.White;
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		public JcWhereCriterion WhereCriterion
		{
			get { return whereCriterion; }
			set { whereCriterion = value; }
		}


	}
}
