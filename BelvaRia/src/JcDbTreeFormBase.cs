/*
 * Extends the database form with a navigation tree. Selecting a node makes it CurrentNode and
 * reloads data for it; if the current panel has pending edits, they are saved first and the
 * selection is put back. InitTreeView wires a tree's selection, context-menu, subnode and
 * drag-and-drop events. LoadData fills the tree from RootNode through NodesFiller on first use and
 * then calls the overridable LoadData(JcTreeNode). Panel events feed back into the tree: the
 * current node's subnodes are refreshed after updates or fills and marked Unknown when filtering
 * or refreshing. A dragged node's data object travels in a JcDataObjectContainer and is handed to
 * the Paste of the target node's data object.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using C1.Win.C1Command;

namespace BelvaRia
{
	/// <summary>
	/// Summary description for JcDbTreeFormBase.
	/// </summary>
	public class JcDbTreeFormBase : JcDbForm
	{
		private System.ComponentModel.IContainer components;

		#region Untersuchungsobjekt laden

		private JcTreeNode rootNode;

		/// <summary>
		/// Holt/setzt das Wurzelobjekt, von dem aus alle Verweise zu erreichen sind
		/// </summary>
		public virtual JcTreeNode RootNode
		{
			get {return rootNode;}
			set {rootNode=value;}
		}

		private JcTreeNode currentNode;

		/// <summary>
		/// Holt/setzt den aktuellen Knoten (auf den zugegriffen wird)
		/// </summary>
		public JcTreeNode CurrentNode
		{
			get {return currentNode;}
			// Only one node is highlighted at a time: the setter restores the previous node's
			// colours before marking the new node white on light sky blue.
			set
			{
				// Format für vorhandenen CurrentNode wiederherstellen
				if (currentNode!=null)
				{
					// The old node gets its DefaultNodeColor foreground and a white background
					// back.
					currentNode.ForeColor=currentNode.DefaultNodeColor;
					// Wenn immer weiß, Minuszeichen im Baum ist weiß besser sichtbar
					currentNode.BackColor=Color.White;
				}
				currentNode=value;
				// Format für neuen CurrentNode setzen
				if (currentNode!=null)
				{
					currentNode.ForeColor=Color.White;
					currentNode.BackColor=Color.LightSkyBlue;
				}
			}
		}

		private JcTreeView currentTreeView;

		/// <summary>
		/// Holt/setzt den gegenwärtigen TreeView
		/// </summary>
		public JcTreeView CurrentTreeView
		{
			get {return currentTreeView;}
			set {currentTreeView=value;}
		}

		/// <summary>
		/// A default filler exists from the start, so FillNodes has one unless NodesFiller is set
		/// to null.
		/// </summary>
		private JcNodesFiller nodesFiller=new JcNodesFiller();

		/// <summary>
		/// Holt/setzt den Knotenfüller
		/// </summary>
		public virtual JcNodesFiller NodesFiller
		{
			get {return nodesFiller;}
			set {nodesFiller=value;}
		}
		#endregion

		#region Initialisierung

		/// <summary>
		/// Initialisiert die Klasse
		/// </summary>
		public JcDbTreeFormBase()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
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

		#region Vom Windows Form-Designer generierter Code
		/// <summary> 
		/// Required for Windows Form Designer support
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JcDbTreeFormBase));
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).BeginInit();
            // 
            // c1CommandLinkSaveSettings
            // 
            this.c1CommandLinkSaveSettings.ToolTipText = "";
            // 
            // c1CommandLinkResetForm
            // 
            this.c1CommandLinkResetForm.ToolTipText = "";
            // 
            // c1CommandLinkSaveDefaults
            // 
            this.c1CommandLinkSaveDefaults.ToolTipText = "";
            // 
            // c1CommandLinkClose
            // 
            this.c1CommandLinkClose.ToolTipText = "";
            // 
            // imageList1616
            // 
            this.imageList1616.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1616.ImageStream")));
            // 
            // imageList2424
            // 
            this.imageList2424.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2424.ImageStream")));
            // 
            // JcDbTreeFormBase
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.c1CommandHolder1.SetC1ContextMenu(this, this.c1ContextMenuForm);
            this.ClientSize = new System.Drawing.Size(687, 405);
            this.Name = "JcDbTreeFormBase";
            this.Text = "JcDbTreeFormBase";
            this.Load += new System.EventHandler(this.JcDbTreeFormBase_Load);
            ((System.ComponentModel.ISupportInitialize)(this.c1CommandHolder1)).EndInit();

        }
		#endregion

        #endregion

        #region Universal

        private void JcDbTreeFormBase_Load(object sender, EventArgs e)
        {
        }

		/// <summary>
		/// Stellt das Layout des Formulars und der Datenbankpanels auf Basis der
		/// Formulareübergreifenden und Formularspezifischen Einstellungen wieder her
		/// </summary>
		public override void LoadLayout()
		{
			base.LoadLayout ();
		}
		
		/// <summary>
		/// Initialisiert das Formular
		/// </summary>
		protected override void InitializeJcForm()
		{
			if (!Initialised)
			{
				base.InitializeJcForm ();
			}
		}

		/// <summary>
		/// Initialisiert den treeView
		/// </summary>
		public virtual void InitTreeView (JcTreeView treeView)
		{
			// Null trees are ignored. Every call attaches the handlers again, so call this only
			// once per tree, or each event runs more than once.
			if (treeView != null)
			{
				treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
				treeView.InsertingContextMenu += new JcTreeView.MenuEventHandler(treeView_InsertingContextMenu);

				treeView.SubnodesRequired+=new TreeViewCancelEventHandler(treeView_SubnodesRequired);
				// Evtl. beim Draggen/Dropping erforderlich
				if (AllowDragDrop)
				{
					// für Dropping erforderlich
					treeView.AllowDrop=true;
					// The drag handlers are attached only if AllowDragDrop is true at this moment;
					// changing it later has no effect on trees that are already initialised.
					treeView.MouseDown+=new MouseEventHandler(treeView_MouseDown);
					treeView.MouseMove+=new MouseEventHandler(treeView_MouseMove);
					treeView.MouseUp+=new MouseEventHandler(treeView_MouseUp);
					treeView.QueryContinueDrag+=new QueryContinueDragEventHandler(treeView_QueryContinueDrag);
					treeView.DragOver+=new DragEventHandler(treeView_DragOver);
					treeView.DragDrop+=new DragEventHandler(treeView_DragDrop);
				}

				// Runs after all handlers are attached, so any events it raises already reach this
				// form.
				treeView.InitializeTreeView ();
			}
		}

		private bool allowDragDrop=true;
		/// <summary>
		/// Holt/setzt Möglichkwit zum Drag & Drop
		/// </summary>
		public bool AllowDragDrop
		{
			get {return allowDragDrop;}
			set {allowDragDrop=value;}
		}

		/// <summary>
		/// Wird aufgerufen, wenn Unterknoten eines Knoten nötig sind;
		/// gibt den Knoten an die Basisklasse JcDataClass weiter
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeView_SubnodesRequired(object sender, TreeViewCancelEventArgs e)
		{
			// Only JcTreeNode senders are handled, and nothing happens while there is no
			// CurrentNode. A request for another node selects it, which goes through
			// treeView_AfterSelect; a request for the current node reloads its data directly.
			if (sender is JcTreeNode)
			{
				JcTreeNode evtNode=(JcTreeNode) sender;
				// Merkwürdig: in .NET2 (uns in anderen Sachen eher auch) ist der
				// Shift-Sprung gefährlich, hier ein einfaches CurrentTreeView.SelectedNode ist unproblematisch
				if (CurrentNode != null)
				{
					if (CurrentNode != evtNode)
					{
						// zum angeforderten Knoten springen
						CurrentTreeView.SelectedNode = evtNode;

					}
					else
					{
						LoadData();
					}
				}
			}
		}

		/// <summary>
		/// Anfügen der Unterknoten an den RootNode
		/// </summary>
		public virtual void FillNodes ()
		{
			// RootNode, CurrentTreeView and NodesFiller are all required; if one is missing, only
			// a warning is shown. Selecting the root after adding it raises AfterSelect, which
			// makes the root CurrentNode and loads its data.
			JcTreeNode rootNode=RootNode;
			JcTreeView currentTreeView=CurrentTreeView;

			if (rootNode!=null && currentTreeView!=null && NodesFiller!=null)
			{

				rootNode.Filler=NodesFiller;
				currentTreeView.Nodes.Add (rootNode);
				currentTreeView.SelectedNode=rootNode;
			}
			else
			{
				JcContext.MessageBoxOkWarning ("TreeView wird nicht gefüllt, da nicht alle Objekte initialisiert wurden!");
			}
		}

		#endregion

		#region Datenbankpanels

		/// <summary>
		/// Füllt die aktuelle Datenbankpanel-Instanz
		/// </summary>
		public override void LoadData()
		{
			// Hier wird evtl. der treeView gefüllt
			if (CurrentTreeView!=null)
			{
				// The tree is filled only while it is empty. On the first call, with no panel
				// edits pending, FillNodes selects the root, and its AfterSelect calls LoadData
				// again. That call finds one node, so LoadData(root) runs there and then once more
				// here.
				if (CurrentTreeView.Nodes.Count==0)
				{
					FillNodes ();
				}

				// Evtl. zu ergänzende Unterknoten des aktuellen Knotens eintragen
				if (CurrentNode!=null)
				{
					LoadData (CurrentNode);
				}
			}
		}
		
		/// <summary>
		/// Initialisiert den Datenbankpanel
		/// </summary>
		/// <param name="panel"></param>
		public override void InitDbPanel(JcDbPanel panel)
		{
			// The base wiring runs first and then the tree-specific events are attached. These are
			// not guarded by Initialised, so each call adds them again.
			if (panel!=null)
			{
				base.InitDbPanel (panel);
				panel.PanelUpdated+=new EventHandler(panel_PanelUpdated);
				panel.PanelFilled+=new EventHandler(panel_PanelFilled);
				panel.FilterToggled+=new EventHandler(panel_FilterToggled);
				panel.BeforeCommandRefreshClicked+=new EventHandler(panel_BeforeCommandRefreshClicked);
			}
		}

		#endregion

		#region Eventhandler

		#region PanelEvents

		/// <summary>
		/// Daten des momentanen Objektes laden
		/// </summary>
		/// <param name="tn"></param>
		protected virtual void LoadData (JcTreeNode tn)
		{}
		
		/// <summary>
		/// EventHandler, Bearbeitung von LinkedTreeControls wenn Knotenwechsel
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// If the panel is dirty, its changes are saved and the selection goes back to
			// CurrentNode, so the user has to select the target again. Otherwise layout is
			// suspended while CurrentNode moves to the new node and LoadData runs.
			if (e.Node is JcTreeNode)
			{
				JcDbPanel p=CurrentPanel;
				// (Datenbank-)Panel aktualisieren
				if (p!=null && p.Dirty)
				{
					CurrentPanel.UpdateData();
					// Knoten wieder auf alten Knoten stellen
					CurrentTreeView.SelectedNode=CurrentNode;
				}
				else
				{
					SuspendLayout();
					CurrentTreeView.SuspendLayout ();

					JcTreeNode cn=(JcTreeNode) e.Node;
					// Hier wird der CurrentNode geändert
					CurrentNode=cn;
					LoadData();

					CurrentTreeView.ResumeLayout();
					ResumeLayout();
				}
			}
		}
		#endregion

		#region treeViewEvents

		/// <summary>
		/// Wird aufgerufen, wenn das dem Formular zugehörige Kontextmenü aufgebaut wird;
		/// es wird um allgemeine Punkte erweitert, welche nicht vom TreeView kommen
		/// (nicht generisch wegen .NET1)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeView_InsertingContextMenu(object sender, MenuEventArgs e)
		{
			InsertContextMenu (e.Menu);
		}

		#region PanelEvents

		private void panel_PanelUpdated(object sender, EventArgs e)
		{
			// After a panel update, the subnodes are rebuilt whatever their status; after a fill,
			// only when their status is Unknown.
			if (CurrentTreeView!=null && CurrentNode!=null)
			{
				RefreshSubnodes (true);
			}
		}

		private void panel_PanelFilled(object sender, EventArgs e)
		{
			if (CurrentTreeView!=null && CurrentNode!=null)
			{
				RefreshSubnodes (false);
			}
		}

		/// <summary>
		/// Nodes marked NoNodes are never refreshed. Other nodes are refreshed when their status is
		/// Unknown or forceRefresh is set. For nodes with ExternalSubnodesSource, the current panel
		/// supplies the subnodes; other nodes are cleared and rebuilt by AddNodes. For example,
		/// status Unknown, forceRefresh false and an internal source lead to ClearSubnodes and then
		/// AddNodes.
		/// </summary>
		private void RefreshSubnodes (bool forceRefresh)
		{
			// Änderung wird evtl. nicht gleich gezeigt
			if (CurrentNode!=null)
			{
				JcTreeNode cnd=CurrentNode;
				if (cnd.SubnodesStatus!= JcSubnodesStatus.NoNodes)
				{
					if (cnd.SubnodesStatus== JcSubnodesStatus.Unknown || forceRefresh)
					{
						if (cnd.ExternalSubnodesSource)
						{
							// minuszeichen wird manchmal nicht gleich gezeigt;
							if (CurrentPanel!=null)
							{
								JcDbPanel nodePanel=CurrentPanel;
								nodePanel.AddSubnodes (cnd);
							}
						}
						else
						{
							cnd.ClearSubnodes();
							cnd.AddNodes ();
						}
					}
				}
			}
		}

		private void panel_FilterToggled(object sender, EventArgs e)
		{
			// Acts only when the panel is in filter mode and the node allows subnodes. The status
			// becomes Unknown so that the next PanelFilled rebuilds the subnodes, and the title
			// takes the panel caption.
			if (sender is JcDbPanel && CurrentNode!=null)
			{
				// Status der Kindknoten speichern
				JcTreeNode cn=(JcTreeNode) CurrentNode;
				if (cn.AllowNodes)
				{
					JcDbPanel panel=(JcDbPanel)sender;
					if (panel.FilterMode)
					{
						cn.SubnodesStatus=JcSubnodesStatus.Unknown;
						SetFormCaption (panel.PanelCaption);
					}
				}
			}
		}

		private void panel_BeforeCommandRefreshClicked(object sender, EventArgs e)
		{
			if (sender is JcDbPanel && CurrentNode!=null)
			{
				// Status der Kindknoten speichern
				JcTreeNode cn=(JcTreeNode) CurrentNode;
				if (cn.AllowNodes)
				{
					// The same reset happens before a refresh command, so a PanelFilled that
					// follows rebuilds the subnodes.
					cn.SubnodesStatus=JcSubnodesStatus.Unknown;
				}
			}
		}

		#endregion

		/// <summary>
		/// Point.Empty means no drag is pending, so a press exactly at (0,0) never starts a drag.
		/// </summary>
		private Point ddStartPoint=Point.Empty;
		/// <summary>
		/// Holt/setzt den DragDrop-Startpunkt (Mausposition)
		/// </summary>
		public Point DdStartPoint
		{
			get {return ddStartPoint;}
			set {ddStartPoint=value;}
		}

		/// <summary>
		/// EventHandler, wenn die Maustaste runtergedrückt wird; hier wird für den
		/// EventHandler "MouseMove" der linke Mausknopf registriert.Zwar könnte der
		/// EventHandler "MouseMove" auch beim Linksklick aufgerufen werden, jedoch gibt der
		/// GetNodeAt-Aufruf eine Inkonsistenz (eine Exception?) in der LineColor.cs.
		/// Deshalb gibt es diesen Umweg.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeView_MouseDown(object sender, MouseEventArgs e)
		{
			JcTreeView tv=(JcTreeView) sender;
			// Wenn Startpunkt noch nicht registriert wurde
			// Wenn linke Maustaste gedrückt ist
			if (ddStartPoint.IsEmpty && e.Button == MouseButtons.Left)
			{
				// Recorded only once per left-button press; a later MouseDown keeps the first
				// point until MouseUp clears it.
				ddStartPoint = new Point(e.X, e.Y);
			}
		}
		
		/// <summary>
		/// EventHandler, wenn Maustaste losgelassen wird
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeView_MouseUp(object sender, MouseEventArgs e)
		{
			// Löscht den Startpunkt, dann ist der Drag beendet
			ddStartPoint=Point.Empty;
		}
		
		/// <summary>
		/// EventHandler, nach <c>treeView_MouseDown</c>, wenn sich die Maus im Baum bewegt;
		/// hier wird der Drag gestartet. Das Datenobjekt des Knotens wird gekapselt
		/// in einem <c>JcDataObjectContainer</c> übergeben.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeView_MouseMove(object sender, MouseEventArgs e)
		{
			JcTreeView tv=(JcTreeView)sender;
			// Wenn der Maus-Start-Punkt für Drag vermerkt ist
			if (!ddStartPoint.IsEmpty && e.Button == MouseButtons.Left)
			{
				// Ermittle, ob außerhalb MinDragSize-Bereich (hier klein)
				Rectangle r = new Rectangle(ddStartPoint, Size.Empty );
				// A zero-size rectangle at the start point, inflated by JcLib.DragMinSize on each
				// side, is the dead zone. For example, if that size were 4x4, a start at (100,50)
				// covers x 96 to 103, so a move to (103,52) stays a click and a move to (106,50)
				// starts the drag.
				r.Inflate(JcLib.DragMinSize);
				if (!r.Contains(e.X, e.Y))
				{

					// Wird in LineColor.cs mit PtInRegion im GetNodeAt irgendwie
					// gebrochen
					TreeNode node = tv.GetNodeAt(e.X, e.Y);
					// A hit on empty space or on a node of another type leaves the start point
					// set, so later moves keep testing. Once a JcTreeNode is hit, the point is
					// cleared even if the node has no data object.
					if (node is JcTreeNode)
					{
						// Selecting the node goes through treeView_AfterSelect, so pending panel
						// edits are saved and the node's data loaded before the drag begins.
						tv.SelectedNode=node;

						JcTreeNode jnode=(JcTreeNode) node;

						// Wenn der tatsächliche Datenbankeintrag wird weitergereicht
						JcDataClass d=jnode.DataObject();
						// DateObject kann auch mal NULL sein
						if (d!=null)
						{
							// Hier wird noch ein gekapseltes Objekt mitgegeben
							JcDataObjectContainer p=new JcDataObjectContainer(d);
							p.SourceParent=jnode;
							// DoDragDrop blocks until the drag ends. All effects are offered here,
							// and DragOver narrows them to Copy or Move; SourceParent carries the
							// node the drag started from.
							tv.DoDragDrop(p, DragDropEffects.All);
						}

						// rücksetzen für nächsten Drag&Drop-Test
						ddStartPoint = Point.Empty;
					}
				}
			}
		}

		/// <summary>
		/// EventHandler, Test für Drag&Drop (notwendig?)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeView_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			// Escape cancels the drag; while bit 1 of KeyState stays set the drag continues, and
			// anything else drops.
			if (e.EscapePressed)
			{
				e.Action = DragAction.Cancel;
			}
			else if ((e.KeyState & 1)==1)
			{
				e.Action=DragAction.Continue;
			}
			else
			{
				e.Action = DragAction.Drop;
			}
		}

		/// <summary>
		/// EventHandler für Drag&Drop
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeView_DragOver(object sender, DragEventArgs e)
		{
			// wenn's passt
			if (e.Data.GetDataPresent(typeof(JcDataObjectContainer)))
			{
				// Wenn Shift gedrückt ist und kein Copy, so wird MOVE übergeordnet
				if ((e.KeyState & 8)==8)
				{
					// Bit 8 of KeyState gives Copy, otherwise Move; this effect is what Paste
					// receives on drop. Other data formats get None and cannot be dropped.
					e.Effect = DragDropEffects.Copy;
				}
				// In allen andere Fällen MOVE
				else
				{
					e.Effect = DragDropEffects.Move;
				}

				// get focus on the drop window
				Activate();
			}
			// wenn's nicht passt
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// EventHandler, Objekt fallenlassen
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeView_DragDrop(object sender, DragEventArgs e)
		{
				try
				{
					IDataObject data=e.Data;

					// Wenn Format passt
					if (data.GetDataPresent(typeof(JcDataObjectContainer)))
					{
						// Entnahme des Datenobjektes an dieser Stelle
						JcDataObjectContainer dataObject=
							(JcDataObjectContainer) data.GetData(typeof(JcDataObjectContainer));

						// Paste ist eine Instanzmethode des Objektes selbst
						if (dataObject!=null)
						{
							JcDataClass dObj=null;

							// Ermittle Node an diesem Punkt des treeViews
							JcTreeView tv=(JcTreeView)sender;
							// The event's screen coordinates are converted to client coordinates
							// before the hit test. A drop on empty space, or on a node without a
							// data object, does nothing.
							TreeNode node = tv.GetNodeAt(tv.PointToClient(new Point(e.X, e.Y) ));
							JcTreeNode targetNode=null;
							if ( node != null && node is JcTreeNode)
							{
								targetNode= (JcTreeNode) node;
								dObj=targetNode.DataObject();
								// The target's data object gets its node as SourceObject and then
								// receives the dragged container and the effect in Paste.
								if (dObj!=null) dObj.SourceObject=targetNode;
							}

							if (dObj!=null) dObj.Paste(dataObject, e.Effect);
						}
						// Statusbereinigung; weg damit
						data=null;
					}
				}
				catch (JcException exJc)
				{
					// A JcException shows its FullMessage and any other exception its Message;
					// neither reaches the drag source.
					JcContext.MessageBoxOkError (exJc.FullMessage);
				}
				catch (System.Exception ex)
				{
					JcContext.MessageBoxOkError (ex.Message);
				}
		}

		#endregion

		#endregion
	}
}
