// Stand-in for ComponentOne C1Command: commands, links, menus and a toolbar shown through
// Windows Forms ToolStrip items. Only the members the program uses.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Command
{
	public delegate void ClickEventHandler(object sender, ClickEventArgs e);

	public class ClickEventArgs : EventArgs
	{
	}

	public enum LookAndFeelEnum { Classic, Normal, Office2003 }

	public enum ButtonLookFlags { Text = 1, TextAndImage = 3 }

	public class C1Command : Component
	{
		private string text;
		private Image image;
		private bool enabled = true;
		private bool visible = true;
		private bool isChecked;

		public event ClickEventHandler Click;
		internal event EventHandler Changed;

		public string Name { get; set; }
		public bool CheckAutoToggle { get; set; }

		public string Text
		{
			get { return text; }
			set { text = value; OnChanged(); }
		}

		public Image Image
		{
			get { return image; }
			set { image = value; OnChanged(); }
		}

		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; OnChanged(); }
		}

		public bool Visible
		{
			get { return visible; }
			set { visible = value; OnChanged(); }
		}

		public bool Checked
		{
			get { return isChecked; }
			set { isChecked = value; OnChanged(); }
		}

		public void PerformClick()
		{
			if (CheckAutoToggle)
			{
				Checked = !Checked;
			}
			if (Click != null)
			{
				Click(this, new ClickEventArgs());
			}
		}

		internal void OnChanged()
		{
			if (Changed != null)
			{
				Changed(this, EventArgs.Empty);
			}
		}
	}

	public class C1CommandMenu : C1Command
	{
		private C1CommandLinks commandLinks = new C1CommandLinks();

		public event EventHandler Popup;
		public event EventHandler Closed;

		public C1CommandLinks CommandLinks
		{
			get { return commandLinks; }
		}

		/// <summary>
		/// This stub stores the flag but never reads it. In ComponentOne, it hides links that are
		/// not marked recent until the menu is expanded.
		/// </summary>
		public bool HideNonRecentLinks { get; set; }

		internal void RaisePopup()
		{
			if (Popup != null)
			{
				Popup(this, EventArgs.Empty);
			}
		}

		internal void RaiseClosed()
		{
			if (Closed != null)
			{
				Closed(this, EventArgs.Empty);
			}
		}
	}

	public class C1ContextMenu : C1CommandMenu
	{
		/// <summary>
		/// These values are stored, but SetC1ContextMenu never applies them to the ContextMenuStrip
		/// it creates. ComponentOne draws the context menu with them.
		/// </summary>
		public Color BackColor { get; set; }
		public Font Font { get; set; }
	}

	public class C1CommandMdiList : C1Command
	{
	}

	public class C1CommandLink : Component
	{
		private string text;
		private string toolTipText;
		private C1Command command;
		private bool delimiter;
		private ButtonLookFlags buttonLook;

		internal event EventHandler Changed;

		public C1CommandLink()
		{
		}

		public C1CommandLink(C1Command command)
		{
			Command = command;
		}

		public string Text
		{
			get { return text; }
			set { text = value; OnChanged(this, EventArgs.Empty); }
		}

		public string ToolTipText
		{
			get { return toolTipText; }
			set { toolTipText = value; OnChanged(this, EventArgs.Empty); }
		}

		public bool Delimiter
		{
			get { return delimiter; }
			set { delimiter = value; OnChanged(this, EventArgs.Empty); }
		}

		public ButtonLookFlags ButtonLook
		{
			get { return buttonLook; }
			set { buttonLook = value; OnChanged(this, EventArgs.Empty); }
		}

		/// <summary>
		/// This stub ignores OwnerDraw, and items are always drawn by the ToolStrip. In
		/// ComponentOne, it lets the application draw the link itself.
		/// </summary>
		public bool OwnerDraw { get; set; }

		public C1Command Command
		{
			get { return command; }
			set
			{
				if (command != null)
				{
					command.Changed -= new EventHandler(OnChanged);
				}
				command = value;
				if (command != null)
				{
					command.Changed += new EventHandler(OnChanged);
				}
				OnChanged(this, EventArgs.Empty);
			}
		}

		private void OnChanged(object sender, EventArgs e)
		{
			if (Changed != null)
			{
				Changed(this, EventArgs.Empty);
			}
		}
	}

	public class C1CommandLinks
	{
		internal ArrayList List = new ArrayList();
		internal event EventHandler Changed;

		public int Count
		{
			get { return List.Count; }
		}

		public int Add(C1CommandLink link)
		{
			Insert(List.Count, link);
			return List.Count - 1;
		}

		public void AddRange(C1CommandLink[] links)
		{
			foreach (C1CommandLink link in links)
			{
				Add(link);
			}
		}

		public void Insert(int index, C1CommandLink link)
		{
			List.Insert(index, link);
			link.Changed += new EventHandler(OnChanged);
			OnChanged(this, EventArgs.Empty);
		}

		public void Clear()
		{
			foreach (C1CommandLink link in List)
			{
				link.Changed -= new EventHandler(OnChanged);
			}
			List.Clear();
			OnChanged(this, EventArgs.Empty);
		}

		private void OnChanged(object sender, EventArgs e)
		{
			if (Changed != null)
			{
				Changed(this, EventArgs.Empty);
			}
		}
	}

	public class C1Commands : ArrayList
	{
	}

	public class C1CommandHolder : Component, ISupportInitialize
	{
		private C1Commands commands = new C1Commands();

		public C1Commands Commands
		{
			get { return commands; }
		}

		public Control Owner { get; set; }
		/// <summary>
		/// Both values are stored and never read in this stub. In ComponentOne, LookAndFeel sets
		/// the visual style of the commands, and ImageTransparentColor is drawn as transparent in
		/// their images.
		/// </summary>
		public LookAndFeelEnum LookAndFeel { get; set; }
		public Color ImageTransparentColor { get; set; }

		public void SetC1ContextMenu(Control control, C1ContextMenu menu)
		{
			ContextMenuStrip strip = new ContextMenuStrip();
			strip.Tag = menu;
			strip.Opening += new CancelEventHandler(ContextMenuOpening);
			strip.Closed += new ToolStripDropDownClosedEventHandler(ContextMenuClosed);
			control.ContextMenuStrip = strip;
		}

		private void ContextMenuOpening(object sender, CancelEventArgs e)
		{
			ContextMenuStrip strip = (ContextMenuStrip)sender;
			C1ContextMenu menu = (C1ContextMenu)strip.Tag;
			LinkItems.Popup(menu);
			LinkItems.Fill(strip.Items, menu.CommandLinks, false, null);
			e.Cancel = strip.Items.Count == 0;
		}

		private void ContextMenuClosed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			LinkItems.Closed((C1CommandMenu)((ContextMenuStrip)sender).Tag);
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}

	public class C1ToolBar : ToolStrip
	{
		private C1CommandLinks commandLinks = new C1CommandLinks();

		public C1ToolBar()
		{
			// Mono reverts merged tool strips to an earlier item list; the bar is never merged.
			AllowMerge = false;
			commandLinks.Changed += new EventHandler(LinksChanged);
		}

		public C1CommandLinks CommandLinks
		{
			get { return commandLinks; }
		}

		public C1CommandHolder CommandHolder { get; set; }

		public bool Movable
		{
			get { return GripStyle == ToolStripGripStyle.Visible; }
			set { GripStyle = value ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden; }
		}

		private void LinksChanged(object sender, EventArgs e)
		{
			LinkItems.Rebuild(this, commandLinks, true);
		}
	}

	public class C1MainMenu : MenuStrip
	{
		private C1CommandLinks commandLinks = new C1CommandLinks();

		public C1MainMenu()
		{
			commandLinks.Changed += new EventHandler(LinksChanged);
		}

		public C1CommandLinks CommandLinks
		{
			get { return commandLinks; }
		}

		public C1CommandHolder CommandHolder { get; set; }

		private void LinksChanged(object sender, EventArgs e)
		{
			LinkItems.Rebuild(this, commandLinks, false);
		}
	}

	// Menu items that can always open: their items are built when they open, after Popup.
	internal class SubMenuItem : ToolStripMenuItem
	{
		public override bool HasDropDownItems
		{
			get { return true; }
		}
	}

	internal class SubMenuButton : ToolStripDropDownButton
	{
		public override bool HasDropDownItems
		{
			get { return true; }
		}
	}

	// Builds ToolStrip items from command links. While a menu opens or closes, toolbars and main
	// menus are not rebuilt, because Popup and Closed handlers change links and commands.
	internal static class LinkItems
	{
		private static bool busy;

		internal static void Rebuild(ToolStrip strip, C1CommandLinks links, bool toolBar)
		{
			if (!busy)
			{
				strip.SuspendLayout();
				Fill(strip.Items, links, toolBar, null);
				strip.ResumeLayout();
			}
		}

		internal static void Popup(C1CommandMenu menu)
		{
			busy = true;
			try
			{
				menu.RaisePopup();
			}
			finally
			{
				busy = false;
			}
		}

		internal static void Closed(C1CommandMenu menu)
		{
			busy = true;
			try
			{
				menu.RaiseClosed();
			}
			finally
			{
				busy = false;
			}
		}

		// Links to a C1CommandMdiList list the children of the given MDI form.
		internal static void Fill(ToolStripItemCollection items, C1CommandLinks links, bool toolBar, Form form)
		{
			items.Clear();
			foreach (C1CommandLink link in links.List)
			{
				if (link.Delimiter && items.Count > 0)
				{
					items.Add(new ToolStripSeparator());
				}
				if (link.Command is C1CommandMdiList)
				{
					AddMdiChildren(items, form);
					continue;
				}
				ToolStripItem item;
				C1CommandMenu menu = link.Command as C1CommandMenu;
				if (menu != null)
				{
					ToolStripDropDownItem dropDown;
					if (toolBar)
					{
						dropDown = new SubMenuButton();
					}
					else
					{
						dropDown = new SubMenuItem();
					}
					dropDown.DropDownOpening += new EventHandler(DropDownOpening);
					dropDown.DropDownClosed += new EventHandler(DropDownClosed);
					item = dropDown;
				}
				else if (toolBar)
				{
					item = new ToolStripButton();
				}
				else
				{
					item = new ToolStripMenuItem();
				}
				item.Tag = link;
				item.Click += new EventHandler(ItemClick);
				Show(item, link, toolBar);
				items.Add(item);
			}
		}

		private static void Show(ToolStripItem item, C1CommandLink link, bool toolBar)
		{
			C1Command cmd = link.Command;
			item.Text = link.Text;
			item.ToolTipText = link.ToolTipText;
			if (cmd != null)
			{
				if (string.IsNullOrEmpty(link.Text))
				{
					item.Text = cmd.Text;
				}
				item.Image = cmd.Image;
				item.Enabled = cmd.Enabled;
				item.Visible = cmd.Visible;
				if (item is ToolStripMenuItem)
				{
					((ToolStripMenuItem)item).Checked = cmd.Checked;
				}
				if (item is ToolStripButton)
				{
					((ToolStripButton)item).Checked = cmd.Checked;
				}
			}
			if (toolBar)
			{
				if (link.ButtonLook == ButtonLookFlags.Text || item.Image == null)
				{
					item.DisplayStyle = ToolStripItemDisplayStyle.Text;
				}
				else if (link.ButtonLook == ButtonLookFlags.TextAndImage)
				{
					item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
				}
				else
				{
					item.DisplayStyle = ToolStripItemDisplayStyle.Image;
				}
			}
		}

		private static void AddMdiChildren(ToolStripItemCollection items, Form form)
		{
			if (form != null && form.IsMdiContainer)
			{
				foreach (Form child in form.MdiChildren)
				{
					ToolStripMenuItem item = new ToolStripMenuItem(child.Text);
					item.Tag = child;
					item.Checked = child == form.ActiveMdiChild;
					item.Click += new EventHandler(ItemClick);
					items.Add(item);
				}
			}
		}

		private static void ItemClick(object sender, EventArgs e)
		{
			object tag = ((ToolStripItem)sender).Tag;
			if (tag is Form)
			{
				((Form)tag).Activate();
			}
			else if (((C1CommandLink)tag).Command != null)
			{
				((C1CommandLink)tag).Command.PerformClick();
			}
		}

		private static void DropDownOpening(object sender, EventArgs e)
		{
			ToolStripDropDownItem item = (ToolStripDropDownItem)sender;
			C1CommandMenu menu = (C1CommandMenu)((C1CommandLink)item.Tag).Command;
			Popup(menu);
			ToolStripItem top = item;
			while (top.OwnerItem != null)
			{
				top = top.OwnerItem;
			}
			Fill(item.DropDownItems, menu.CommandLinks, false, top.Owner == null ? null : top.Owner.FindForm());
		}

		private static void DropDownClosed(object sender, EventArgs e)
		{
			ToolStripDropDownItem item = (ToolStripDropDownItem)sender;
			Closed((C1CommandMenu)((C1CommandLink)item.Tag).Command);
		}
	}
}
