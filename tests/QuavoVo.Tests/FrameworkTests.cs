/*
 * Checks library rules outside the program's jobs: rewriting an Oracle connection string, handing
 * a where clause to a form opened through the app window, what the tree view's non-public Copy
 * records as the source parent, a text filter surviving a save and a load, calendar week numbers
 * and HTML escaping. The form test starts the whole program once through TestApp.Window. The tree
 * test reads the shared JcContext.DataObjectContainer after each Copy call, and its second half
 * reuses the child node of the first half.
 */
using System;
using System.Collections.Specialized;
using System.Data.OracleClient;
using System.Reflection;
using System.Windows.Forms;
using BelvaRia;
using Xunit;

namespace QuavoVo.Tests
{
	/// <summary>
	/// Rules of the framework that the program's own jobs do not reach.
	/// </summary>
	public class FrameworkTests
	{
		[Fact]
		public void OracleCloneReplacesOnlyTheValuesOfItsKeys()
		{
			JcOracleConnection con = new JcOracleConnection(new OracleConnection("Data Source=a;User Id=a;Password=b"));
			// Only the values change: User Id a becomes c and Password b becomes d, while the key
			// names, their order and the data source stay as they were.
			Assert.Equal("Data Source=a;User Id=c;Password=d", con.CloneConnectionString("", "c", "d"));
		}

		[Fact]
		public void OpenFormHandsTheWhereClauseToTheForm()
		{
			JcWhereClause where = new JcWhereClause();
			// FormWithAdapter creates its SourceDataAdapter in its constructor, so the adapter
			// exists by the time OpenForm hands it the where clause.
			JcDataForm form = (JcDataForm)TestApp.Window.OpenForm(typeof(FormWithAdapter), true, where, new NameValueCollection());
			// The form is closed before the assert, so it does not stay open in the shared window
			// even when the assert fails.
			form.Close();
			Assert.Same(where, form.SourceDataAdapter.WhereClause);
		}

		[Fact]
		public void AlternativeCopyHandsOnTheParentNode()
		{
			JcTreeView tree = new JcTreeView();
			JcTreeNode parent = new JcTreeNode();
			NodeWithObject child = new NodeWithObject();
			parent.Nodes.Add(child);
			tree.Nodes.Add(parent);
			tree.SelectedNode = child;
			// Copy is not public, so reflection reaches it; both calls below pass true.
			MethodInfo copy = typeof(JcTreeView).GetMethod("Copy", BindingFlags.NonPublic | BindingFlags.Instance);
			copy.Invoke(tree, new object[] { true });
			// When the selected node's parent is a JcTreeNode, that parent is recorded as
			// SourceParent.
			Assert.Same(parent, JcContext.DataObjectContainer.SourceParent);

			// A plain TreeNode is not a JcTreeNode, and under such a parent the selected child
			// itself is recorded as SourceParent.
			TreeNode plain = new TreeNode();
			// The child must leave its first parent before it can be added to another node.
			child.Remove();
			plain.Nodes.Add(child);
			tree.Nodes.Add(plain);
			tree.SelectedNode = child;
			copy.Invoke(tree, new object[] { true });
			Assert.Same(child, JcContext.DataObjectContainer.SourceParent);
		}

		[Fact]
		public void SavedTextFilterKeepsItsCommas()
		{
			JcFilterControlText saved = new JcFilterControlText();
			saved.Name = "kommafilter";
			saved.WhereValue = "Müller, Hans";
			// SaveFilter and LoadFilter pair up by Name, so a second control with the same name
			// reads back what the first one stored, with the comma kept inside the one value.
			saved.SaveFilter();
			JcFilterControlText loaded = new JcFilterControlText();
			loaded.Name = "kommafilter";
			loaded.LoadFilter();
			Assert.Equal("Müller, Hans", loaded.WhereValue);
		}

		[Fact]
		public void CalendarWeekChangesOnMondayAndAtTheTurnOfTheYear()
		{
			Assert.Equal(1, JcLib.Kalenderwoche(new DateTime(2024, 1, 1)));
			Assert.Equal(1, JcLib.Kalenderwoche(new DateTime(2024, 1, 7)));
			Assert.Equal(2, JcLib.Kalenderwoche(new DateTime(2024, 1, 8)));
			Assert.Equal(52, JcLib.Kalenderwoche(new DateTime(2023, 1, 1)));
			Assert.Equal(1, JcLib.Kalenderwoche(new DateTime(2024, 12, 30)));
			Assert.Equal(53, JcLib.Kalenderwoche(new DateTime(2021, 1, 1)));
		}

		[Fact]
		public void HtmlEncodeEscapesMarkupAndUmlauts()
		{
			Assert.Equal("&lt;b&gt;&quot;Gr&ouml;&szlig;e&quot; &amp; M&Uuml;HE&lt;/b&gt;", JcLib.HtmlEncode("<b>\"Größe\" & MÜHE</b>"));
		}

		/// <summary>
		/// Gives OpenForm a JcDataForm whose adapter exists from construction on.
		/// </summary>
		private class FormWithAdapter : JcDataForm
		{
			public FormWithAdapter()
			{
				SourceDataAdapter = new JcDataAdapter();
			}
		}

		/// <summary>
		/// Returns a fixed data object, so Copy finds something to copy on the selected node.
		/// </summary>
		private class NodeWithObject : JcTreeNode
		{
			private JcDataClass dataObject = new ObjectWithCopy2();

			public override JcDataClass DataObject()
			{
				return dataObject;
			}
		}

		/// <summary>
		/// ObjectToCopy2 returns the object itself.
		/// </summary>
		private class ObjectWithCopy2 : JcDataClass
		{
			protected override JcDataClass ObjectToCopy2()
			{
				return this;
			}
		}
	}
}
