/*
 * A text box that serves as a filter input in JcFilterPanel. Its WhereCriterion supplies the
 * NodeKey, template and data type the panel uses to build criteria, and its Text becomes the
 * filter value.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcFilterTextBox : JcTextBox
	{
		private System.ComponentModel.Container components = null;

		private JcWhereCriterion whereCriterion = null;

		/// <summary>
		/// The body is empty, so components stays null on this path and Dispose skips it.
		/// </summary>
		public JcFilterTextBox(System.ComponentModel.IContainer container) : base(container)
		{
		}

		public JcFilterTextBox()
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
