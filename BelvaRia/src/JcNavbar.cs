/*
 * Shows a breadcrumb row of link labels for a tree node: the node itself, each of its JcTreeNode
 * ancestors, and then the chain of parent data objects above the topmost tree node. SetNode first
 * disposes the previous labels and then creates one link per step. AddLinks lays them out left to
 * right from the outermost ancestor down to the current node, with a spacer label after each link.
 * Clicking a link raises LinkClicked for tree-node links or UplinkClicked for data-object links,
 * so the host can navigate.
 */
using System.Windows.Forms;
using System.Drawing;

namespace BelvaRia
{
    /// <summary>
    /// Summary description for Navbar.
    /// </summary>
    public class JcNavbar : JcControl
    {
        protected System.Windows.Forms.Panel panelMain;

        private System.ComponentModel.IContainer components;

        public JcNavbar()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelMain = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(304, 52);
            this.panelMain.TabIndex = 0;
            // 
            // JcNavbar
            // 
            this.Controls.Add(this.panelMain);
            this.Name = "JcNavbar";
            this.Size = new System.Drawing.Size(304, 52);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// This one Font instance is assigned to every spacer label that is created, and LinkFont
        /// below is shared the same way among all links.
        /// </summary>
        private Font spacerFont = new Font( "Verdana", 9.0f, FontStyle.Bold, GraphicsUnit.Point, 0);

        public Font SpacerFont
        {
            get
            {
                return this.spacerFont;
            }
            set
            {
                spacerFont = value;
            }
        }

        private Font linkFont = new Font("Verdana", 9.0f, FontStyle.Bold, GraphicsUnit.Point, 0);

        public Font LinkFont
        {
            get
            {
                return this.linkFont;
            }
            set
            {
                linkFont = value;
            }
        }

        /// <summary>
        /// Holds the links created since the last RemoveLinks, in creation order: the current node
        /// at index 0 and the outermost ancestor last.
        /// </summary>
        private JcControlCollection linkControls = new JcControlCollection();

        public JcControlCollection LinkControls
        {
            set
            {
                linkControls = value;
            }
            get
            {
                return this.linkControls;
            }
        }

        private int spacerWidth = 10;

        public int SpacerWidth
        {
            get { return spacerWidth; }
            set { spacerWidth = value; }
        }

        private string spacerText = ">";

        public string SpacerText
        {
            get { return spacerText; }
            set { spacerText = value; }
        }

        /// <summary>
        /// Runs the base initialisation only once, while Initialised is still false.
        /// </summary>
        public override void InitializeJcControl()
        {

            if (!this.Initialised)
            {
                base.InitializeJcControl();
            }
        }

        /// <summary>
        /// Layout is suspended while all labels are replaced. For example, node C under B under A
        /// gives LinkControls [C, B, A]. If A's data object has parent objects P1 and then P2,
        /// those follow as [C, B, A, P1, P2]. A null node just clears the bar.
        /// </summary>
        public void SetNode(JcTreeNode tn)
        {
            panelMain.SuspendLayout();
            this.RemoveLinks();
            
            if (tn != null)
            {
                CreateLink(tn, null);

                JcTreeNode tn1 = tn;
                // Ancestors that are plain TreeNodes are passed over but still climbed through.
                // tn1 ends up as the topmost JcTreeNode found.
                TreeNode tn2 = tn.Parent;
                while (tn2 != null)
                {
                    if (tn2 is JcTreeNode)
                    {
                        tn1 = (JcTreeNode)tn2;
                        CreateLink(tn1, null);
                    }
                    tn2 = tn2.Parent;
                }
                if (tn1 != null)
                {
                    // The data-object chain starts from the topmost tree node's object. Each
                    // parent gets a link that has no tree node.
                    JcDataClass dc1 = tn1.DataObject();
                    if (dc1 != null)
                    {
                        JcDataClass dc2 = dc1.ParentObject();
                        while (dc2 != null)
                        {
                            this.CreateLink(null, dc2);
                            dc1 = dc2;
                            dc2 = dc1.ParentObject();
                        }
                    } //if(parentNode != null)
                }
            }
            AddLinks();
            panelMain.ResumeLayout();
        }

        /// <summary>
        /// Callers pass exactly one of tn or dc. SetText and the click handler use whichever one is
        /// set.
        /// </summary>
        protected virtual void CreateLink(JcTreeNode tn, JcDataClass dc)
        {
            JcNavbarLinkLabel lbl = new JcNavbarLinkLabel();

            lbl.DataObject = dc;
			lbl.TreeNode = tn;
			lbl.Font= this.LinkFont;
			lbl.SetText();
			lbl.AutoSize= true;
			lbl.LinkClicked+= new LinkLabelLinkClickedEventHandler( lbl_LinkClicked);
            this.panelMain.Controls.Add(lbl);
			this.LinkControls.Add( lbl);
        }

        /// <summary>
        /// The spacer is added to the panel but not to LinkControls, so only RemoveLinks, which
        /// disposes every panel control, removes it.
        /// </summary>
        protected virtual Label CreateSpacer()
        {

            Label lbl = new Label();
            lbl.Text = this.SpacerText;
            lbl.Height = panelMain.Height;
            lbl.Width = this.SpacerWidth;
            lbl.Font = this.SpacerFont;
            panelMain.Controls.Add(lbl);
            return lbl;
        }

        private void RemoveLinks()
        {
            // The controls are copied out before Clear so that each one can be disposed after it
            // leaves the panel.
            Control[] oldControls = new Control[panelMain.Controls.Count];
            panelMain.Controls.CopyTo(oldControls, 0);
            panelMain.Controls.Clear();
            foreach (Control oldControl in oldControls)
            {
                oldControl.Dispose();
            }
            LinkControls.Clear();
        }

        /// <summary>
        /// Walks LinkControls backwards, so the outermost ancestor is placed at x = 0. Each link is
        /// followed by a spacer, and x grows by the widths of both. With [C, B, A] the row reads "A
        /// &gt; B &gt; C &gt;", and C, at index 0, is marked visited.
        /// </summary>
        private void AddLinks()
        {
            int x = 0;
            int y = 0;
            JcControlCollection ctls = LinkControls;
            int i = ctls.Count - 1;
            while (i > -1)
            {
                LinkLabel ctl = (LinkLabel)ctls[i];
                ctl.Location = new System.Drawing.Point(x, y);
                if (i == 0)
                {
                    ctl.LinkVisited = true;
                }
                x += ctl.Width;
                Label spc = CreateSpacer();
                spc.Location = new System.Drawing.Point(x, y);
                x += spc.Width;
                i--;
            }
        }

        public event JcDataClassEventHandler UplinkClicked;

        public event TreeViewEventHandler LinkClicked;

        /// <summary>
        /// Links that have a tree node raise LinkClicked with that node. Otherwise a link with a
        /// data object raises UplinkClicked. With no subscriber, nothing happens.
        /// </summary>
        private void lbl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            JcNavbarLinkLabel lbl = (JcNavbarLinkLabel)sender;
            if (lbl.TreeNode != null)
            {
                if (this.LinkClicked != null)
                {
                    this.LinkClicked(sender, new TreeViewEventArgs(lbl.TreeNode));
                }
            }
            else
            {
                if (lbl.DataObject != null)
                {
                    if (this.UplinkClicked != null)
                    {
                        this.UplinkClicked(sender, new JcDataClassEventArgs(lbl.DataObject));
                    }
                }
            }
        }

    }
}
