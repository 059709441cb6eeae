/*
 * A filter control that turns user input into a where criterion plus a named value, or, as an
 * array, groups child filter controls whose nodes are combined with LogicType. Setup goes through
 * SetWhereCriterion, which fixes the template and FilterDataType together. GetFilter collects
 * nodes and values, walking array children recursively. Filter values ("Name:value" pairs) and
 * inactive filter names (each followed by a comma) are serialized as strings, which
 * SaveFilter/LoadFilter and the filter definition methods store and restore per user.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvaRia
{
	public class JcFilterControl : BelvaRia.JcControl
	{
		#region private variables
		private System.ComponentModel.Container components;

		private bool active = true;
		private bool locked = false;
		private int maxLength;
		private System.Type filterDataType = typeof(string);
		private JcWhereCriterion whereCriterion;
		private JcFilterControlCollection filterControls = new JcFilterControlCollection();
		private string whereValue;
		private int requiredControlHeight = 20;
		private string fieldPrefix = "";
		private JcWhereNodeLogicType logicType = JcWhereNodeLogicType.AND;
		#endregion
		#region construktor /destructor
		public JcFilterControl()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null) 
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
			this.Name = "JcFilterControl";
			this.Load += new System.EventHandler(this.JcFilterControl_Load);

		}
		#endregion

		#region properties
		public virtual JcFilterControlType FilterControlType
		{
			get {return JcFilterControlType.Single;}
		}
		public virtual bool Active 
		{

			get {return active;}
			// Deactivating a filter also locks it, and activating it unlocks it. Locked can still
			// be set on its own afterwards.
			set {active = value; Locked = !value;}
		}
		public virtual bool Locked 
		{

			get {return locked;}
			set 
			{
				locked = value;
			}
		}
		public virtual int MaxLength 
		{
			get {return maxLength;}
			set {maxLength = value;}
		}

		public virtual System.Type FilterDataType 
		{
			get {return filterDataType;}
			set {filterDataType = value;}
		}
		/// <summary>
		/// Maps a where data type to the .NET type of the filter value; both date kinds map to
		/// DateTime. Any other value throws a JcException.
		/// </summary>
		public void SetFilterDataType(JcWhereCriterionDataType whereDataType) 
		{
			switch (whereDataType)
			{
				case JcWhereCriterionDataType.TypeInteger : 
					FilterDataType = typeof(int);
					break;
				case JcWhereCriterionDataType.TypeDate :
				case JcWhereCriterionDataType.TypeDateTime :
					FilterDataType = typeof(DateTime);
					break;
				case JcWhereCriterionDataType.TypeFloat :
					FilterDataType = typeof(double);
					break;
				case JcWhereCriterionDataType.TypeVarchar :
					FilterDataType = typeof(string);
					break;
				default : 
					throw new JcException(JcErrorLevel.Error,
						"Umsetzung des Where-Datentyps " + whereDataType.ToString() + " nicht nehandelt!");				
			}
		}


		public virtual JcFilterControlCollection FilterControls 
		{
			get {return filterControls;}
		}
        /// <summary>
        /// The count always comes from FilterControls; assigning it has no effect.
        /// </summary>
        public virtual int FilterControlCount {
		    get {return FilterControls.Count;}
		    set {}
		}

		protected virtual System.Windows.Forms.Control FilterContainer
		{ 
			get {return this;}

		}
		protected virtual void InitFilterControls() 
		{

		}

		public virtual int RequiredControlHeight
		{
			get {return requiredControlHeight;}
			set {requiredControlHeight = value;}
		}

		#region protected
		protected virtual JcWhereCriterion WhereCriterion 
		{
			get {return whereCriterion;}
			set {whereCriterion = value;}
		}
		public virtual string WhereTemplate 
		{
			get 
			{
				if (WhereCriterion != null) 
				{
					return WhereCriterion.Template;
				} 
				else 
				{
					return "";
				}
			}
			set 
			{
				if (WhereCriterion != null) 
				{
					WhereCriterion.Template = value;
				}
			}
		}
		public void SetWhereCriterion(string nodeTemplate) 
		{
			JcWhereCriterionDataType dataType = JcWhereCriterionDataType.TypeVarchar;
			SetWhereCriterion(nodeTemplate,dataType);
		}
		/// <summary>
		/// The criterion is always keyed by QualifiedName, which ties the node to the value that
		/// AddValue stores under the same name.
		/// </summary>
		public virtual void SetWhereCriterion(string nodeTemplate, JcWhereCriterionDataType dataType) 
		{
			string qualifiedName = QualifiedName;
			JcWhereCriterion wnode = new JcWhereCriterion(qualifiedName,nodeTemplate,dataType);
			WhereCriterion = wnode;
			SetFilterDataType(dataType);
		}

		/// <summary>
		/// For an array, the same field, operator and type go to every child. Otherwise a template
		/// is built; for example "Name", "=", TypeVarchar gives "Name = 'value'", while TypeInteger
		/// gives "Name = value" without quotes.
		/// </summary>
		public virtual void SetWhereCriterion(string whereFieldname, string whereOperator, JcWhereCriterionDataType dataType) 
		{
			if (FilterControlType == JcFilterControlType.Array) 
			{
				foreach(JcFilterControl filter in FilterControls) 
				{
					filter.SetWhereCriterion(whereFieldname, whereOperator, dataType);
				}
			}
			else
			{
				string template = whereFieldname + " " + whereOperator + " ";
				switch (dataType) 
				{

					case JcWhereCriterionDataType.TypeVarchar :
					case JcWhereCriterionDataType.TypeDate :
					case JcWhereCriterionDataType.TypeDateTime :
						template += "'value'";
						break;
					case JcWhereCriterionDataType.TypeInteger :
					case JcWhereCriterionDataType.TypeFloat :
					default :
						// für diese Datentypen kein Anführungszeichen
						template += "value";
						break;
				}
				SetWhereCriterion(template,dataType);
			}

		}

		public virtual string WhereValue
		{
			get {return whereValue;}
			set {whereValue = value;}
		}
		public virtual string FieldPrefix
		{
			get {return fieldPrefix;}
			set {fieldPrefix = value;}
		}
		#endregion
		#endregion

		#region methods
		/// <summary>
		/// An inactive control adds nothing. An array wraps its children's nodes in a new
		/// collection that shares the caller's RootNode and uses LogicType, then adds it as one
		/// entry; an array without children, or a single control without a criterion, throws.
		/// </summary>
		public virtual void AddNode(JcWhereNodeCollection nodeCollection)
		{
			if (Active) 
			{
				if (FilterControlType == JcFilterControlType.Array) 
				{
					if (FilterControls.Count > 0) 
					{
						JcWhereNodeCollection childNodeCollection = new JcWhereNodeCollection();
						childNodeCollection.CollectionType = LogicType;
						childNodeCollection.RootNode = nodeCollection.RootNode;
						foreach(JcFilterControl filter in FilterControls) 
						{
                            filter.AddNode(childNodeCollection);
						}
						nodeCollection.Add(childNodeCollection);
					} 
					else 
					{
						throw new JcException(JcErrorLevel.Error, "Keine Filter-Controls initialisiert (" + QualifiedName + ")");
					}
				} 
				else 
				{
					if (WhereCriterion != null) 
					{
						nodeCollection.Add(WhereCriterion);
					} 
					else 
					{
						throw new JcException(JcErrorLevel.Error, "Kein WhereCriterion initialisiert(" + QualifiedName + ")");
					}
				}
			}
		}
		/// <summary>
		/// A null WhereValue removes any earlier entry under QualifiedName, so an emptied filter
		/// leaves no stale value. An inactive control leaves the collection untouched.
		/// </summary>
		public virtual void AddValue(JcNameObjectCollection values)
		{
			if (Active) 
			{
				if (FilterControlType == JcFilterControlType.Array) 
				{
					foreach (JcFilterControl filter in FilterControls) 
					{
						filter.AddValue(values);
					}
				} 
				else 
				{
					if (WhereValue != null) 
					{
						values.Add(QualifiedName, WhereValue);
					} 
					else 
					{
						if (values[QualifiedName] != null) 
						{
							values.Remove(QualifiedName);
						}
					}

				}
			}
		}
		public JcWhereNodeLogicType LogicType
		{
			get {return logicType;}
			set { logicType = value;}
		}
		private void JcFilterControl_Load(object sender, System.EventArgs e)
		{
		
		}
		/// <summary>
		/// Nodes are added before values, with the same Active check for both.
		/// </summary>
		public virtual void GetFilter(JcWhereNodeCollection nodeCollection, JcNameObjectCollection values)
		{
			AddNode(nodeCollection);
			AddValue(values);
		}
		

		/// <summary>
		/// Arrays join their non-empty child results with commas and trim the trailing comma. For
		/// example, child A with value "1" and child B with a null value give "A:1".
		/// </summary>
		public virtual string GetFilterValues() 
		{
			string result = "";
			if (FilterControlType == JcFilterControlType.Array) 
			{
				foreach(JcFilterControl filter in FilterControls) 
				{
					string values = filter.GetFilterValues();
					if (values.Length > 0) 
					{
						result = result + filter.GetFilterValues() + ",";
					}
				}
				result = result.TrimEnd(new char[] {','});
			} 
			else 
			{
				if (WhereValue != null) 
				{
					// "\" and "," in the value are written as "\\" and "\,", so that
					// SetFilterValues finds the comma that ends the value.
					result = QualifiedName + ":" + WhereValue.Replace("\\", "\\\\").Replace(",", "\\,");
				}
			}
			return result;
		}

		/// <summary>
		/// An empty string changes nothing. A single control looks for its own "Name:" prefix and
		/// reads up to the next comma that is not written as "\,". For example, in "A:1,B:2",
		/// control B finds "B:" at index 4, starts at 6 and, with no later comma, gets "2". If the
		/// name is not found, WhereValue stays unchanged.
		/// </summary>
		public virtual void SetFilterValues(string valueString)
		{
			if (valueString.Length > 0) 
			{
				if (FilterControlType == JcFilterControlType.Array) 
				{
					foreach (JcFilterControl filter in FilterControls) 
					{
						filter.SetFilterValues(valueString);
					}
				} 
				else 
				{
					string searchValue = QualifiedName + ":";
					int index = valueString.IndexOf(searchValue);
					if (index > -1) 
					{
						int startIndex = index + searchValue.Length;
						string control = "";
						// The value ends at the first comma that is not written as "\,"; a
						// character after "\" is taken as it is.
						for (int i = startIndex; i < valueString.Length && valueString[i] != ','; i++) 
						{
							if (valueString[i] == '\\' && i + 1 < valueString.Length) 
							{
								i++;
							}
							control += valueString[i];
						}
						WhereValue = control;
					}
				}
			}
		}
		public void SaveFilter() 
		{
			string filter = GetFilterValues();
			string key = QualifiedKey("Filter", "", "");
			JcContext.SaveUserConfig(key, filter);
		}
		/// <summary>
		/// A missing setting yields an empty string, which SetFilterValues ignores, so current
		/// values stay.
		/// </summary>
		public void LoadFilter() 
		{
			string key = QualifiedKey("Filter", "", "");
			string filterValues = JcContext.UserConfig(key, "");
			SetFilterValues(filterValues);
		}



		/// <summary>
		/// An inactive control reports only its own name and a comma, and never its children. For
		/// an array, an inactive child contributes its name, and an active child contributes its
		/// own nested result.
		/// </summary>
		public virtual string GetInactiveFilters()
		{
			string result = "";
			if (!Active) 
			{
				result = QualifiedName + ",";
			} 
			else 
			{
				if (FilterControlType == JcFilterControlType.Array) 
				{
					foreach(JcFilterControl filter in FilterControls) 
					{
						string control = filter.GetInactiveFilters();
						if (!filter.Active) 
						{
							control = filter.QualifiedName;
						} 
						else 
						{
							control = filter.GetInactiveFilters();
						}
						if (control.Length > 0) 
						{
							result += control + ",";
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// A match needs the name followed by a comma, as GetInactiveFilters writes it. A matched
		/// control is deactivated, which also locks it, and its children are not visited. Names
		/// absent from the string are never reactivated.
		/// </summary>
		public virtual void SetInactiveFilters(string nameString)
		{
			if (nameString.Length > 0) 
			{
				if (nameString.IndexOf(QualifiedName + ",") > -1) 
				{
					Active = false;
					return;
				}
				if (FilterControlType == JcFilterControlType.Array) 
				{
					foreach (JcFilterControl filter in FilterControls) 
					{
						filter.SetInactiveFilters(nameString);
					}
				}
			}
		}


		public void SetFilterDef(string xmlDef) 
		{
			JcFilterDefinition def = new JcFilterDefinition(xmlDef);
			SetFilterDef(def);
		}
		/// <summary>
		/// Values are restored before the inactive flags.
		/// </summary>
		public void SetFilterDef(JcFilterDefinition def) 
		{
			SetFilterValues(def.FilterValueString);
			SetInactiveFilters(def.InactiveFilterString);
		}
		public JcFilterDefinition GetFilterDef() 
		{
			string values = GetFilterValues();
			string inactives = GetInactiveFilters();
			JcFilterDefinition defObject = new JcFilterDefinition(values, inactives);
			return defObject;
		}
		public virtual void SetToolTipText(string text) 
		{

		}

		public virtual void Clear() 
		{
		}
		#region static functions
		/// <summary>
		/// Builds the label as the field alias, followed by the operator alias in parentheses
		/// unless operatorKey is empty.
		/// </summary>
		public static string FilterLabelText(string fieldName, string operatorKey) 
		{
			string label = JcContext.FieldAlias(fieldName, fieldName);
			if (operatorKey != "") 
			{
				string opName = JcContext.FieldAlias(operatorKey, operatorKey);
				label += " (" + opName + ")";
			}
			return label;
		}
		#endregion
		#region override
		public virtual string SelectionText()
		{
			return "SelectionText() sollte überschrieben werden";
		}
		#endregion
		#endregion
	}
}
