using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace QuavoVo.schema
{
    [Serializable]
    [ToolboxItem(true)]
    [DesignerCategory("code")]
    [XmlSchemaProvider("GetTypedDataSetSchema")]
    [System.ComponentModel.Design.HelpKeyword("vs.data.DataSet")]
    [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
    [XmlRoot("DataSettblAttribute")]
    public class DataSettblAttribute : DataSet
    {
        private tblAttributeDataTable tabletblAttribute;

        private SchemaSerializationMode _schemaSerializationMode = SchemaSerializationMode.IncludeSchema;

        [System.Diagnostics.DebuggerNonUserCode]
        public DataSettblAttribute()
        {
            this.BeginInit();
            this.InitClass();
            CollectionChangeEventHandler schemaChangedHandler = new CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            base.Relations.CollectionChanged += schemaChangedHandler;
            this.EndInit();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected DataSettblAttribute(SerializationInfo info, StreamingContext context) : base(info, context, false)
        {
            if (this.IsBinarySerialized(info, context))
            {
                this.InitVars(false);
                CollectionChangeEventHandler schemaChangedHandler1 = new CollectionChangeEventHandler(this.SchemaChanged);
                this.Tables.CollectionChanged += schemaChangedHandler1;
                this.Relations.CollectionChanged += schemaChangedHandler1;
                return;
            }
            string strSchema = (string)info.GetValue("XmlSchema", typeof(string));
            XmlTextReader schemaReader = new XmlTextReader(new StringReader(strSchema));
            schemaReader.DtdProcessing = DtdProcessing.Prohibit;
            schemaReader.XmlResolver = null;
            if (this.DetermineSchemaSerializationMode(info, context) == SchemaSerializationMode.IncludeSchema)
            {
                DataSet ds = new DataSet();
                ds.ReadXmlSchema(schemaReader);
                if (ds.Tables["tblAttribute"] != null)
                {
                    base.Tables.Add(new tblAttributeDataTable(ds.Tables["tblAttribute"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, MissingSchemaAction.Add);
                this.InitVars();
            }
            else
            {
                this.ReadXmlSchema(schemaReader);
            }
            this.GetSerializationData(info, context);
            CollectionChangeEventHandler schemaChangedHandler = new CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler;
            this.Relations.CollectionChanged += schemaChangedHandler;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public tblAttributeDataTable tblAttribute
        {
            get { return this.tabletblAttribute; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override SchemaSerializationMode SchemaSerializationMode
        {
            get { return this._schemaSerializationMode; }
            set { this._schemaSerializationMode = value; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DataTableCollection Tables
        {
            get { return base.Tables; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DataRelationCollection Relations
        {
            get { return base.Relations; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeDerivedDataSet()
        {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public override DataSet Clone()
        {
            DataSettblAttribute cln = (DataSettblAttribute)base.Clone();
            cln.InitVars();
            cln.SchemaSerializationMode = this.SchemaSerializationMode;
            return cln;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override bool ShouldSerializeTables()
        {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override bool ShouldSerializeRelations()
        {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void ReadXmlSerializable(XmlReader reader)
        {
            if (this.DetermineSchemaSerializationMode(reader) == SchemaSerializationMode.IncludeSchema)
            {
                this.Reset();
                DataSet ds = new DataSet();
                ds.ReadXml(reader);
                if (ds.Tables["tblAttribute"] != null)
                {
                    base.Tables.Add(new tblAttributeDataTable(ds.Tables["tblAttribute"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, MissingSchemaAction.Add);
                this.InitVars();
            }
            else
            {
                this.ReadXml(reader);
                this.InitVars();
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override XmlSchema GetSchemaSerializable()
        {
            MemoryStream stream = new MemoryStream();
            this.WriteXmlSchema(new XmlTextWriter(stream, null));
            stream.Position = 0;
            return XmlSchema.Read(new XmlTextReader(stream), null);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        internal void InitVars()
        {
            this.InitVars(true);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        internal void InitVars(bool initTable)
        {
            this.tabletblAttribute = (tblAttributeDataTable)base.Tables["tblAttribute"];
            if (initTable && this.tabletblAttribute != null)
            {
                this.tabletblAttribute.InitVars();
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        private void InitClass()
        {
            this.DataSetName = "DataSettblAttribute";
            this.Prefix = "";
            this.Namespace = "http://www.tempuri.org/DataSettblAttribute.xsd";
            this.Locale = new CultureInfo("de-DE");
            this.EnforceConstraints = true;
            this.SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;
            this.tabletblAttribute = new tblAttributeDataTable();
            base.Tables.Add(this.tabletblAttribute);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        private bool ShouldSerializetblAttribute()
        {
            return false;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        private void SchemaChanged(object sender, CollectionChangeEventArgs e)
        {
            if (e.Action == CollectionChangeAction.Remove)
            {
                this.InitVars();
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public static XmlSchemaComplexType GetTypedDataSetSchema(XmlSchemaSet xs)
        {
            DataSettblAttribute ds = new DataSettblAttribute();
            XmlSchemaComplexType type = new XmlSchemaComplexType();
            XmlSchemaSequence sequence = new XmlSchemaSequence();
            xs.Add(ds.GetSchemaSerializable());
            XmlSchemaAny any = new XmlSchemaAny();
            any.Namespace = ds.Namespace;
            sequence.Items.Add(any);
            type.Particle = sequence;
            return type;
        }

        public delegate void tblAttributeRowChangeEventHandler(object sender, tblAttributeRowChangeEvent e);

        [Serializable]
        [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        [XmlSchemaProvider("GetTypedTableSchema")]
        public class tblAttributeDataTable : DataTable, IEnumerable
        {
            private DataColumn columnattName;

            private DataColumn columnattPk;

            [System.Diagnostics.DebuggerNonUserCode]
            public tblAttributeDataTable()
            {
                this.TableName = "tblAttribute";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [System.Diagnostics.DebuggerNonUserCode]
            internal tblAttributeDataTable(DataTable table)
            {
                this.TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                {
                    this.Locale = table.Locale;
                }
                if (table.Namespace != table.DataSet.Namespace)
                {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected tblAttributeDataTable(SerializationInfo info, StreamingContext context) : base(info, context)
            {
                this.InitVars();
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn attNameColumn
            {
                get { return this.columnattName; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataColumn attPkColumn
            {
                get { return this.columnattPk; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [Browsable(false)]
            public int Count
            {
                get { return this.Rows.Count; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public tblAttributeRow this[int index]
            {
                get { return (tblAttributeRow)this.Rows[index]; }
            }

            public event tblAttributeRowChangeEventHandler tblAttributeRowChanging;

            public event tblAttributeRowChangeEventHandler tblAttributeRowChanged;

            public event tblAttributeRowChangeEventHandler tblAttributeRowDeleting;

            public event tblAttributeRowChangeEventHandler tblAttributeRowDeleted;

            [System.Diagnostics.DebuggerNonUserCode]
            public void AddtblAttributeRow(tblAttributeRow row)
            {
                this.Rows.Add(row);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public tblAttributeRow AddtblAttributeRow(string attName, int attPk)
            {
                tblAttributeRow newRow = (tblAttributeRow)this.NewRow();
                newRow.ItemArray = new object[] { attName, attPk };
                this.Rows.Add(newRow);
                return newRow;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public virtual IEnumerator GetEnumerator()
            {
                return this.Rows.GetEnumerator();
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public override DataTable Clone()
            {
                tblAttributeDataTable cln = (tblAttributeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override DataTable CreateInstance()
            {
                return new tblAttributeDataTable();
            }

            [System.Diagnostics.DebuggerNonUserCode]
            internal void InitVars()
            {
                this.columnattName = this.Columns["attName"];
                this.columnattPk = this.Columns["attPk"];
            }

            [System.Diagnostics.DebuggerNonUserCode]
            private void InitClass()
            {
                this.columnattName = new DataColumn("attName", typeof(string), null, MappingType.Element);
                this.Columns.Add(this.columnattName);
                this.columnattPk = new DataColumn("attPk", typeof(int), null, MappingType.Element);
                this.Columns.Add(this.columnattPk);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public tblAttributeRow NewtblAttributeRow()
            {
                return (tblAttributeRow)this.NewRow();
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new tblAttributeRow(builder);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override Type GetRowType()
            {
                return typeof(tblAttributeRow);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                if (this.tblAttributeRowChanged != null)
                {
                    this.tblAttributeRowChanged(this, new tblAttributeRowChangeEvent((tblAttributeRow)e.Row, e.Action));
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override void OnRowChanging(DataRowChangeEventArgs e)
            {
                base.OnRowChanging(e);
                if (this.tblAttributeRowChanging != null)
                {
                    this.tblAttributeRowChanging(this, new tblAttributeRowChangeEvent((tblAttributeRow)e.Row, e.Action));
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override void OnRowDeleted(DataRowChangeEventArgs e)
            {
                base.OnRowDeleted(e);
                if (this.tblAttributeRowDeleted != null)
                {
                    this.tblAttributeRowDeleted(this, new tblAttributeRowChangeEvent((tblAttributeRow)e.Row, e.Action));
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            protected override void OnRowDeleting(DataRowChangeEventArgs e)
            {
                base.OnRowDeleting(e);
                if (this.tblAttributeRowDeleting != null)
                {
                    this.tblAttributeRowDeleting(this, new tblAttributeRowChangeEvent((tblAttributeRow)e.Row, e.Action));
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void RemovetblAttributeRow(tblAttributeRow row)
            {
                this.Rows.Remove(row);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs)
            {
                XmlSchemaComplexType type = new XmlSchemaComplexType();
                XmlSchemaSequence sequence = new XmlSchemaSequence();
                DataSettblAttribute ds = new DataSettblAttribute();
                xs.Add(ds.GetSchemaSerializable());

                XmlSchemaAny any1 = new XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = 0;
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);

                XmlSchemaAny any2 = new XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = 1;
                any2.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);

                XmlSchemaAttribute attribute1 = new XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);

                XmlSchemaAttribute attribute2 = new XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "tblAttributeDataTable";
                type.Attributes.Add(attribute2);

                type.Particle = sequence;
                return type;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class tblAttributeRow : DataRow
        {
            private tblAttributeDataTable tabletblAttribute;

            [System.Diagnostics.DebuggerNonUserCode]
            internal tblAttributeRow(DataRowBuilder rb) : base(rb)
            {
                this.tabletblAttribute = (tblAttributeDataTable)this.Table;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public string attName
            {
                get
                {
                    try
                    {
                        return (string)this[this.tabletblAttribute.attNameColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Der Wert für Spalte attName in Tabelle tblAttribute ist DBNull.", e);
                    }
                }
                set { this[this.tabletblAttribute.attNameColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public int attPk
            {
                get
                {
                    try
                    {
                        return (int)this[this.tabletblAttribute.attPkColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("Der Wert für Spalte attPk in Tabelle tblAttribute ist DBNull.", e);
                    }
                }
                set { this[this.tabletblAttribute.attPkColumn] = value; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsattNameNull()
            {
                return this.IsNull(this.tabletblAttribute.attNameColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void SetattNameNull()
            {
                this[this.tabletblAttribute.attNameColumn] = Convert.DBNull;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsattPkNull()
            {
                return this.IsNull(this.tabletblAttribute.attPkColumn);
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public void SetattPkNull()
            {
                this[this.tabletblAttribute.attPkColumn] = Convert.DBNull;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class tblAttributeRowChangeEvent : EventArgs
        {
            private tblAttributeRow eventRow;

            private DataRowAction eventAction;

            [System.Diagnostics.DebuggerNonUserCode]
            public tblAttributeRowChangeEvent(tblAttributeRow row, DataRowAction action)
            {
                this.eventRow = row;
                this.eventAction = action;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public tblAttributeRow Row
            {
                get { return this.eventRow; }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            public DataRowAction Action
            {
                get { return this.eventAction; }
            }
        }
    }
}
