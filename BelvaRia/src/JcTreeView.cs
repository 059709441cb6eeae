/*
 * A TreeView that loads children on demand. BeforeExpand sends each JcTreeNode whose
 * SubnodesStatus is Unknown to RefreshSubnodes, which raises SubnodesRequired and then lets the
 * node add its own nodes, or adds a no-data placeholder for an external source. A right click
 * selects the node under the pointer. The context menu is rebuilt on every Popup from the refresh
 * command plus edit and view commands, which are inserted through the selected node's data object,
 * or from null-object commands when the node has none. Command click handlers are wired only by
 * InitializeTreeView, so it must be called once before the menu commands do anything.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace BelvaRia {
	/// <summary>
	/// Summary description for JcTreeView.
	/// </summary>
	public class JcTreeView : System.Windows.Forms.TreeView
	{
		public delegate void MenuEventHandler(object sender, MenuEventArgs e);

		/// <summary>
		/// Empty means unset; the ControlName getter then takes the value from Name.
		/// </summary>
		private string controlName = ""; // muss vor dem ersten Zugriff gesetzt werden
		/// <summary>
		/// Empty means not yet computed; the BaseKey getter fills it from JcLib.QualifiedParentName
		/// on first read.
		/// </summary>
		private string	baseKey = "";
		protected C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
		private C1.Win.C1Command.C1Command c1CommandRefreshNode;
		private C1.Win.C1Command.C1Command c1CommandDeleteNode;
		public C1.Win.C1Command.C1ContextMenu c1ContextMenuTree;
		/// <summary>
		/// These four flags are read only in Copy and Paste, where a false flag turns the click
		/// into a no-op.
		/// </summary>
		private bool allowCopy = true;
		private bool allowPaste = true;
		private bool allowCopy2 = true;
		private bool allowPaste2 = true;
		/// <summary>
		/// InitializeTreeView fills the edit collection; the view and null-object collections stay
		/// empty until a caller fills them.
		/// </summary>
		private JcC1CommandCollection contextEditMenuCommands = new JcC1CommandCollection();
		private JcC1CommandCollection contextViewMenuCommands = new JcC1CommandCollection();
		private JcC1CommandCollection nullObjectMenuCommands = new JcC1CommandCollection();
		private C1.Win.C1Command.C1Command c1CommandCopy;
		private C1.Win.C1Command.C1Command c1CommandPaste;
		private C1.Win.C1Command.C1Command c1CommandCopy2;
		private C1.Win.C1Command.C1Command c1CommandPaste2;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Guards InitializeTreeView so handlers are not subscribed twice.
		/// </summary>
		private bool initialised = false;
		
		public JcTreeView()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

			// Wired here rather than in InitializeTreeView, so on-demand loading works even if
			// that method is never called.
			this.BeforeExpand += new TreeViewCancelEventHandler(this.JcTreeView1_BeforeExpand);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.JcTreeView_MouseDown);
			// The menu is rebuilt on each Popup, so it always reflects the current selection.
			c1ContextMenuTree.Popup += new System.EventHandler(this.c1ContextMenuTree_Popup);
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcTreeView));
			this.c1ContextMenuTree = new C1.Win.C1Command.C1ContextMenu();
			this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
			this.c1CommandRefreshNode = new C1.Win.C1Command.C1Command();
			this.c1CommandDeleteNode = new C1.Win.C1Command.C1Command();
			this.c1CommandCopy = new C1.Win.C1Command.C1Command();
			this.c1CommandPaste = new C1.Win.C1Command.C1Command();
			this.c1CommandCopy2 = new C1.Win.C1Command.C1Command();
			this.c1CommandPaste2 = new C1.Win.C1Command.C1Command();
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
			// 
			// c1ContextMenuTree
			// 
			this.c1ContextMenuTree.Name = "c1ContextMenuTree";
			((System.Collections.ArrayList)(this.c1CommandHolder1.Commands)).Add(this.c1ContextMenuTree);
			((System.Collections.ArrayList)(this.c1CommandHolder1.Commands)).Add(this.c1CommandRefreshNode);
			((System.Collections.ArrayList)(this.c1CommandHolder1.Commands)).Add(this.c1CommandDeleteNode);
			((System.Collections.ArrayList)(this.c1CommandHolder1.Commands)).Add(this.c1CommandCopy);
			((System.Collections.ArrayList)(this.c1CommandHolder1.Commands)).Add(this.c1CommandPaste);
			((System.Collections.ArrayList)(this.c1CommandHolder1.Commands)).Add(this.c1CommandCopy2);
			((System.Collections.ArrayList)(this.c1CommandHolder1.Commands)).Add(this.c1CommandPaste2);
			this.c1CommandHolder1.Owner = this;
			// 
			// c1CommandRefreshNode
			// 
			this.c1CommandRefreshNode.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandRefreshNode.Image")));
			this.c1CommandRefreshNode.Name = "c1CommandRefreshNode";
			this.c1CommandRefreshNode.Text = "Element aktualisieren";
			// 
			// c1CommandDeleteNode
			// 
			this.c1CommandDeleteNode.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandDeleteNode.Image")));
			this.c1CommandDeleteNode.Name = "c1CommandDeleteNode";
			// 
			// c1CommandCopy
			// 
			this.c1CommandCopy.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandCopy.Image")));
			this.c1CommandCopy.Name = "c1CommandCopy";
			// 
			// c1CommandPaste
			// 
			this.c1CommandPaste.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandPaste.Image")));
			this.c1CommandPaste.Name = "c1CommandPaste";
			// 
			// c1CommandCopy2
			// 
			this.c1CommandCopy2.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandCopy2.Image")));
			this.c1CommandCopy2.Name = "c1CommandCopy2";
			// 
			// c1CommandPaste2
			// 
			this.c1CommandPaste2.Image = ((System.Drawing.Image)(resources.GetObject("c1CommandPaste2.Image")));
			this.c1CommandPaste2.Name = "c1CommandPaste2";
			// 
			// c1CommandHolder1
			// 
			this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuTree);
			((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();

		}
		#endregion

		/// <summary>
		/// Liefert den Steuerelementnamen.
		/// Existiert der Steuerelementname noch nicht, so wird er mit der Standardeigenschaft Name des Steuerelementes initialisiert.
		/// </summary>
		public string ControlName {
			get {
				// A Name that is still empty is not cached, so the lookup is retried on the next
				// read; once cached, later Name changes are not followed.
				if (controlName=="") {
					controlName = this.Name;
				}
				return controlName;
			}
			set {
				// Assigning an empty string copies the current Name instead of clearing the value.
				if (value=="") {
					controlName=this.Name;
				}
				else {
					controlName = value;
				}
			}
		}

		/// <summary>
		/// Der primäre Identifikationsschlüssel des Objektes, das Zugriff auf dieses Steuerelement hat
		/// (Fassungsobjekt, z.B. Panel, GroupBox, german. oder Bedienfensterobjekt)
		/// </summary>
		public virtual string BaseKey {
			get {
				if (baseKey=="") {
					// Any exception is swallowed and baseKey stays empty, so the lookup is tried
					// again on the next read and QualifiedName falls back to ControlName alone.
					try {baseKey = JcLib.QualifiedParentName(this);} catch{}
				}
				return baseKey;
			}
			set {baseKey = value;}
		}

		/// <summary>
		/// Der vollständige Identifikationsschlüssel des Textfeldes.
		/// (Fassungsobjektname + Steuerelementname, z.B. groupBox1_textbox1)
		/// </summary>
		public string QualifiedName {
			get {
				string baseKey = this.BaseKey;
				// For example, BaseKey "groupBox1" and ControlName "treeView1" give
				// "groupBox1_treeView1".
				if (baseKey != "") {
					return baseKey + "_" + this.ControlName;
				}
				else {
					return this.ControlName;
				}
			}
		}

		/// <summary>
		/// Verarbeitet einen Standard-Schlüssel und gibt ihn als String zurück
		/// z.B. key = "Button1" result = "_button1"
		/// oder key = "State.Enabled" result = ".state.enabled"
		/// </summary>
		/// <param name="key">der zu formatierende Schlüssel</param>
		/// <returns>der formatierte Schlüsselgibt den Standard-Schlüsselheader für jeden Forms-Schlüssel zurück</returns>
		protected string QualifiedKey(string controlKey, string propertyKey, string stateKey) {
			if (controlKey != "") {
				controlKey = "_" + controlKey;
			}
			if (propertyKey != "") {
				propertyKey = "_" + propertyKey;
			}
			if (stateKey != "") {
				stateKey = "_" + stateKey;
			}
			// The state part comes before the property part, and no case is changed: with
			// QualifiedName "g_t", QualifiedKey("a", "p", "s") gives "g_t_a_s_p".
			string result = this.QualifiedName + controlKey + stateKey + propertyKey ;
			return result;
		}

		/// <summary>
		/// Verarbeitet einen einfachen Schlüssel und gibt den vollständigen Schlüssel als String zurück
		/// z.B. key = "Button1" result = "_button1"
		/// </summary>
		/// <param name="key">der zu formatierende Schlüssel</param>
		/// <returns>der formatierte Schlüsselgibt den Standard-Schlüsselheader für jeden Forms-Schlüssel zurück</returns>
		protected string QualifiedKey(string key) {
			return this.QualifiedKey(key,"","");
		}

		/// <summary>
		/// Abfrage bzw. Einstellung des Status der Initialisierung
		/// </summary>
		public virtual bool Initialised
		{
			get {return initialised;}
			set
			{
				initialised = value;
			}
		}
		
		/// <summary>
		/// Treeview initialisieren
		/// </summary>
		public virtual void InitializeTreeView() {
			// Without this check a second call would double every click handler and every entry in
			// ContextEditMenuCommands.
			if (! Initialised) {
				this.c1CommandRefreshNode.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandRefreshNode_Click);
				this.c1CommandDeleteNode.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandDeleteNode_Click);
				this.c1CommandCopy.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandCopy_Click);
				this.c1CommandPaste.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandPaste_Click);
				this.c1CommandCopy2.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandCopy2_Click);
				this.c1CommandPaste2.Click += new C1.Win.C1Command.ClickEventHandler(this.c1CommandPaste2_Click);

				// The order of these adds is the order the collection is handed to
				// InsertMenuCommands.
				ContextEditMenuCommands.Add(c1CommandDeleteNode);
				ContextEditMenuCommands.Add(c1CommandCopy);
				ContextEditMenuCommands.Add(c1CommandCopy2);
				ContextEditMenuCommands.Add(c1CommandPaste);
				ContextEditMenuCommands.Add(c1CommandPaste2);
				ContextEditMenuCommands.Add(c1CommandRefreshNode);
				Initialised = true;
			}
		}

		/// <summary>
		/// Das SubnodesRequired-Event wird im JcTreeView-Steuerelement ausgelöst, wenn der SubnodesStatus-Wert eines JcTreeNode-Steuerelements beim Expandieren eines Knotens unbekannt ist.
		/// Anwendungsprogramme können event handlers für dieses Event registrieren oder deregistrieren.
		/// </summary>
		public event System.Windows.Forms.TreeViewCancelEventHandler SubnodesRequired;

		/// <summary>
		/// JcTreeView1_BeforeExpand
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void JcTreeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e) {
			// Every node that can be expanded must be a JcTreeNode, because this direct cast
			// throws for a plain TreeNode.
			JcTreeNode tnSelected = (JcTreeNode)e.Node;
			// Only Unknown triggers loading; nodes with any other status expand with the children
			// they already have.
			if (tnSelected.SubnodesStatus == JcSubnodesStatus.Unknown) {
				RefreshSubnodes(tnSelected);
			}
		}

		/// <summary>
		/// Rückgabe des Datenobjekts des ausgewählten Knotens
		/// </summary>
		/// <returns></returns>
		public virtual JcDataClass DataObject() {
			TreeNode treeNode = this.SelectedNode;
			JcDataClass result = null;
			// The type test also covers a missing selection, so the result is null when nothing or
			// a plain TreeNode is selected.
			if (treeNode != null && treeNode is JcTreeNode) {
				JcTreeNode node = (JcTreeNode) treeNode;
				result = node.DataObject();
			}
			return result;
		}

		public virtual bool AllowCopy {
			get {return allowCopy;}
			set {allowCopy = value;}
		}

		public virtual bool AllowPaste {
			get {return allowPaste;}
			set {allowPaste = value;}
		}

		public virtual bool AllowCopy2 {
			get {return allowCopy2;}
			set {allowCopy2 = value;}
		}

		public virtual bool AllowPaste2 {
			get {return allowPaste2;}
			set {allowPaste2 = value;}
		}

		private void c1ContextMenuTree_Popup(object sender, System.EventArgs e)
		{
			C1.Win.C1Command.C1CommandMenu menu = this.c1ContextMenuTree;
			// Links from the previous popup are removed first; otherwise they would pile up each
			// time the menu opens.
			menu.CommandLinks.Clear();
			InsertContextMenu(menu);
		}

		public event MenuEventHandler InsertingContextMenu;

		public JcC1CommandCollection ContextEditMenuCommands {
			get {return contextEditMenuCommands;}
			set {contextEditMenuCommands = value;}
		}

		public JcC1CommandCollection ContextViewMenuCommands {
			get {return contextViewMenuCommands;}
			set {contextViewMenuCommands = value;}
		}

		public JcC1CommandCollection NullObjectMenuCommands {
			get {return nullObjectMenuCommands;}
			set {nullObjectMenuCommands = value;}
		}

		/// <summary>
		/// Bestücken des Kontext-Menüs
		/// </summary>
		protected virtual void InsertContextMenu (C1.Win.C1Command.C1CommandMenu mnu) {
			if (this.SelectedNode != null) {
				TreeNode treeNode = this.SelectedNode;
				if (treeNode != null && treeNode is JcTreeNode) {
					JcLib.InsertMenuCommand(mnu, c1CommandRefreshNode, true);
					// Null-object commands appear only when the node has no data object and at
					// least one edit or view command exists; with both collections empty, only
					// refresh is shown.
					if (this.ContextViewMenuCommands.Count >0 || this.ContextEditMenuCommands.Count >0) {
						JcDataClass dataObject = ((JcTreeNode) treeNode).DataObject();
						if (dataObject != null) {

							if (this.ContextEditMenuCommands.Count >0) 
								dataObject.InsertMenuCommands(mnu, this.ContextEditMenuCommands);
							if (this.ContextViewMenuCommands.Count >0) 
								dataObject.InsertMenuCommands(mnu, this.ContextViewMenuCommands);
						}
						else {
							InsertNullObjectMenuCommands(mnu);
						}
					}
				}
			}
			// Raised even when nothing is selected, so subscribers can append their own commands
			// after the built-in ones.
			MenuEventArgs e = new MenuEventArgs(mnu);
			if (InsertingContextMenu != null) 
				InsertingContextMenu(this, e) ;
		}

		protected virtual void InsertNullObjectMenuCommands (C1.Win.C1Command.C1CommandMenu mnu) {
			foreach(C1.Win.C1Command.C1Command cmd in this.NullObjectMenuCommands)
			{
				JcLib.InsertMenuCommand(mnu, cmd, false);
			}
		}


		private void c1CommandRefreshNode_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			// With no selection the node is null and RefreshNode does nothing.
			JcTreeNode treeNode = (JcTreeNode) this.SelectedNode;
			RefreshNode(treeNode);
		}

		/// <summary>
		/// RefresNode für den Parent einer Node
		/// </summary>
		/// <param name="tn"></param>
		public virtual void RefreshParentNode(TreeNode tn) {
			// A root node refreshes itself; a node whose parent is not a JcTreeNode causes no
			// refresh at all.
			if (tn != null) {
				if (tn.Parent != null) {
					TreeNode treenode = tn.Parent;
					if (treenode is JcTreeNode) {
						JcTreeNode node = (JcTreeNode) treenode;
						RefreshNode(node);
					}
				}
				else if (tn is JcTreeNode) 
					RefreshNode((JcTreeNode) tn);
			}
		}

		/// <summary>
		/// Setzen der Nodes des angegebenen Knotens
		/// </summary>
		/// <param name=tn>der aktualisierte Knoten</param>
		public void RefreshNode(JcTreeNode tn) {
			if (tn != null) {
				// Resetting the status to Unknown makes RefreshSubnodes load again, even for a
				// node that was Complete.
				tn.ClearSubnodes();
				tn.SubnodesStatus = JcSubnodesStatus.Unknown;
				RefreshSubnodes(tn);
			}
		}

		/// <summary>
		/// Hinzufügen von Knoten zum angegebenen Knoten
		/// </summary>
		/// <param name="tn">der Knoten, für den Subnodes benötigt werden</param>
		public void RefreshSubnodes(JcTreeNode tn) {
			if (tn != null) {

				// Complete nodes are skipped. Otherwise the event receives the node as sender, and
				// its Cancel flag is never read back.
				if (tn.SubnodesStatus != JcSubnodesStatus.Complete) {
					if (this.SubnodesRequired != null)
						this.SubnodesRequired(tn, new TreeViewCancelEventArgs(tn, false, TreeViewAction.Unknown));

					// With an external source the node does not load itself; a placeholder is
					// added only when the event left it empty and AllowNodes is set.
					if (tn.ExternalSubnodesSource) {
						if (tn.Nodes.Count ==0 && tn.AllowNodes) 
							tn.AddNoDataNode();
					}
					else 
						tn.AddNodes();
				}
			}
		}

		/// <summary>
		/// Löschen eines Subnodes (mit Aktualisierung des Parents)
		/// </summary>
		private void c1CommandDeleteNode_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			JcTreeNode treeNode = (JcTreeNode) this.SelectedNode;
			this.DeleteNode(treeNode);
		}

		/// <summary>
		/// Löschen eines Subnodes (mit Aktualisierung des Parents)
		/// </summary>
		public virtual void DeleteNode(JcTreeNode tn ) {
			if (tn != null) {
				// The record deleted is the selected node's, read through DataObject(), while tn
				// only decides which parent is refreshed afterwards.
				JcDataClass dataObject = this.DataObject();
				if (dataObject != null) {
					JcTreeNode parentJCNode = null;
					if (tn.Parent is JcTreeNode) {
						parentJCNode = (JcTreeNode) tn.Parent;
					}
					// A result above -1 counts as success; only then is the parent reloaded, and a
					// root node triggers no reload.
					if (dataObject.Delete()> -1) {
						if (tn.Parent != null && parentJCNode != null)  {
							RefreshNode(parentJCNode);
						}
					}
				}
			}
		}

		protected virtual void Copy(bool alternative) {
			JcDataClass dataObject = this.DataObject();
			if (dataObject != null) {
				// The alternative path calls Copy2 and is gated by AllowCopy2 instead of
				// AllowCopy.
				if (! alternative) {
					if (this.AllowCopy) {
						dataObject.Copy(this.SelectedNode);
					}
				}
				else {
					if (this.AllowCopy2) {
						// The parent is passed when it is a JcTreeNode; otherwise, for a root
						// node or a plain parent, the selected node itself is passed.
						if (this.SelectedNode.Parent is JcTreeNode) {
							dataObject.Copy2((JcTreeNode) this.SelectedNode.Parent);
						}
						else {
							dataObject.Copy2(this.SelectedNode);
						}
					}
				}
			}
		}

		protected virtual void Paste(bool alternative) {
			// Nothing happens while JcContext holds no container.
			JcDataObjectContainer doc = JcContext.DataObjectContainer;
			if(doc != null) {
				JcDataClass dataObject = this.DataObject();
				if (dataObject != null) {
					// SourceObject is set before the flag check, so it changes even when the paste
					// is then blocked.
					dataObject.SourceObject = this.SelectedNode;
					bool ok = false;
					if (! alternative) {
						if (this.AllowPaste) {
							ok = dataObject.Paste(doc);
						}
					}
					else {
						if (this.AllowPaste2) {
							ok = dataObject.Paste2(doc);
						}
					}
					if (ok) {
						// Only a successful paste empties the shared container; a failed or
						// blocked paste leaves it for another try.
						JcContext.DataObjectContainer = null;
					}
				}
			}
		}

		private void c1CommandCopy_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			this.Copy(false);
		}

		private void c1CommandPaste_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			this.Paste(false);
		}

		private void c1CommandCopy2_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			this.Copy(true);
		}

		private void c1CommandPaste2_Click(object sender, C1.Win.C1Command.ClickEventArgs e)
		{
			this.Paste(true);
		}

		/// <summary>
		/// Behandeln des rechten Mausklicks
		/// </summary>
		private void JcTreeView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A right click on empty space keeps the previous selection, so the menu then acts on
			// that node.
			if (e.Button == MouseButtons.Right) {
				TreeNode node = this.GetNodeAt(e.X,e.Y);
				if (node != null) {
					this.SelectedNode = node;
				}
			} 
		}


	}
}
