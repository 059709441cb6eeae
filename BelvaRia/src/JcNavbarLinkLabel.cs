/*
 * A left-aligned link label, underlined on hover, that can carry a tree node and a data object and
 * shows text for one of them. Assigning TreeNode or DataObject does not change the text; SetText
 * must be called afterwards to refresh it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcNavbarLinkLabel : System.Windows.Forms.LinkLabel
	{
		#region private variables
		private System.ComponentModel.Container components;
		#endregion

		private JcTreeNode treeNode;
		private JcDataClass dataObject;
		
		#region construktor /destructor
		/// <summary>
		/// Registers the label with the given container before designer setup, so the container
		/// disposes it along with its other components.
		/// </summary>
		public JcNavbarLinkLabel(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
		}
		public JcNavbarLinkLabel()
		{
			InitializeComponent();
		}

		#endregion
		#region component functions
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
		#endregion
		#region component designer generated code
		private void InitializeComponent()
		{
			this.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.LinkColor = System.Drawing.Color.Black;
			this.TextAlign = ContentAlignment.MiddleLeft;
		}
		#endregion

		#region properties
		public JcTreeNode TreeNode
		{
			get {return treeNode;}
			set {treeNode = value;}
		}
		public JcDataClass DataObject 
		{
			get {return dataObject;}
			set {dataObject = value;}

		}



		#endregion
		#region methods

		/// <summary>
		/// A non-null tree node wins even if a data object is also set. With neither set, a fixed
		/// placeholder text is shown.
		/// </summary>
		public void SetText()
		{
			if (treeNode != null) 
			{
				Text = treeNode.Text;
			} 
			else 
			{
				if (dataObject != null)
				{
					Text = dataObject.ToString(true);
				} 
				else 
				{
					Text = "nicht initialisiert";
				}
			}
		}

		#endregion
	}
}
