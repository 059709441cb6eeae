/*
 * A list that holds only JcTreeNode items, built on CollectionBase. The typed members pass their
 * calls to the inner List. The overridden hooks throw JcException for any item that is not a
 * JcTreeNode, null included, which also covers calls made through the non-generic IList interface.
 */
using System;
using System.Xml.Serialization;
using System.Collections;

namespace BelvaRia
{

	public class JcTreeNodeCollection : CollectionBase
	{
		
		public JcTreeNode this[int index]
		{
			get { return (JcTreeNode) List[index]; }
			set { List[index] = value; }
		}
		
		public int Add(JcTreeNode value)
		{
			return List.Add(value);
		}

		public int IndexOf(JcTreeNode value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, JcTreeNode value)
		{
			List.Insert(index, value);
		}

		public void Remove(JcTreeNode value)
		{
			// CollectionBase throws ArgumentException when the node is not in the list.
			List.Remove(value);
		}

		public Boolean Contains(JcTreeNode value)
		{
			return (List.Contains(value));
		}

		protected override void OnInsert(int index, Object value)
		{
			if (!(value is JcTreeNode))
				throw new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ JcTreeNode.");
		}
		protected override void OnRemove(int index, Object value)
		{
			if (!(value is JcTreeNode))
				throw new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ JcTreeNode.");
		}
		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			if (!(newValue is JcTreeNode))
				throw new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ JcTreeNode.");
		}
		/// <summary>
		/// CollectionBase calls this before the matching OnInsert, OnSet or OnRemove hook, so a
		/// wrong item is rejected before the list changes.
		/// </summary>
		protected override void OnValidate(Object value)
		{
			if (!(value is JcTreeNode))
				throw new JcException(JcErrorLevel.Error, "Element ist nicht vom Typ JcTreeNode.");
		}
	}
}
