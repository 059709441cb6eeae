/*
 * Provides a WinForms tree node that loads its children on demand from SQL. Expanding a node is
 * expected to call AddNodes. When the status is Unknown, AddNodes rebuilds the static children,
 * reads SubNodesSql, and hands it to the Filler to add rows. SubNodesSql is built lazily by
 * BuildSql from a builder, which is looked up in JcContext.SqlCollection by SqlTextBuilderKey and
 * SqlDomain and given the Id variable. A gray placeholder child marks nodes whose children are not
 * loaded or empty. Because a WinForms node with children shows an expand marker, the placeholder
 * keeps such nodes expandable. JcTreeNodeNM adds a second id and caption and passes Id2 to the
 * same builder.
 */
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;



namespace BelvaRia {
  /// <summary>
  /// Summary description for JcTreeNode.
  /// </summary>
  public class JcTreeNode : System.Windows.Forms.TreeNode {
    private long id;
    /// <summary>
    /// ID eines vorhandenen Datensatzes
    /// </summary>
    public long Id {
      set {id = value;}
      get {return id;}
    }

    private bool  allowNodes = true;
    public bool AllowNodes {
     set {
       allowNodes = value;
       // bereits vorhandene Subnodes löschen und Status auf Not defined setzen
       if(value == false) {
         if(this.Nodes.Count >0) {
           this.Nodes.Clear();
           AddStaticNodes();
         }
         SubnodesStatus = JcSubnodesStatus.Unknown;
       }
     }
      get {return allowNodes;}
    }

    private  bool  readOnly;
    /// <summary>
    /// Read only flag. Wird von Subnodes geerbt, d.h bei Subnodes immer von 
    /// den Eltern-Nodes abfragen ob ReadOnly = true ist.
    /// </summary>
    public bool ReadOnly {
      get { return readOnly; }
      set {readOnly = value;}
    }

    private JcSubnodesStatus subnodesStatus = JcSubnodesStatus.Unknown;
    public virtual JcSubnodesStatus SubnodesStatus {
      set {subnodesStatus = value;}
      get {return subnodesStatus;}
    }
   
    private string defaultSubnodeText = "Keine Daten gefunden";
    public string DefaultSubnodeText {
      set {defaultSubnodeText = value;}
      get {return defaultSubnodeText;}
    }

    private JcNameObjectCollection properties;
    /// <summary>
    /// Diese Properties stehen in den abgeleiteten Klassen als NodeProperties zur Verfügung
    /// </summary>
    public JcNameObjectCollection Properties {
      set {properties = value;}
      get {
        // Created on first access, so derived InitProperties(DataRow) can add to it without a null
        // check.
        if(properties == null) properties = new JcNameObjectCollection(); 
        return properties;
      }
    }

    private bool externalSubnodesSource = false;
    public virtual bool ExternalSubnodesSource {
      get {  return externalSubnodesSource;}
      set {externalSubnodesSource = value; }
    }
    
    public virtual JcDataClass DataObject(){
      return null;
    }

    public JcTreeNode() {
      InitProperties();
    }
    public JcTreeNode(long id, string text) : base(text) {
      this.Id = id;
      InitProperties();
    }
    /// <summary>
    /// The base text is a placeholder that stays visible unless a derived InitProperties(DataRow)
    /// sets Text. The virtual call runs the derived override before the derived constructor body.
    /// Any failure there is wrapped, shown in a message box and not rethrown, so the node is still
    /// built, and the placeholder child is added afterwards.
    /// </summary>
    public JcTreeNode(long id, DataRow dataRow): base("InitProperties(DataRow dr) nicht abgeleitet oder fehlerhaft") {
      this.Id = id;
      try {
        try {
          InitProperties(dataRow);
        }
        catch(System.Exception e) {
          throw new JcException(JcErrorLevel.Error, "Problem beim Initialisieren eines TreeNodes mit dem Key "+ this.ObjectKey+"\n",e);
        }
      } catch (JcException ex) {
        JcContext.MessageBoxOkError(ex.FullMessage);
      }
      InitProperties();
    }
    protected Color defaultNodeColor = Color.Black;
    public Color DefaultNodeColor {
      // Also sets ForeColor at once, so the node is repainted in the new default color.
      set { defaultNodeColor = value;  ForeColor = defaultNodeColor;} 
      get { return defaultNodeColor; }
    }
    
    public virtual string ObjectKey {
      get { return "basis-node";}
    }

    protected virtual void InitProperties() {
      if(this.AllowNodes) {
        // Adds the placeholder child unless the status is already NoData.
        if(this.SubnodesStatus != JcSubnodesStatus.NoData) {
          AddNoDataNode();          
        }
      }
    }
    
    /// <summary>
    /// wird von abgeleiteten Klassen überschrieben
    /// </summary>
    /// <param name="dataRow"></param>
    protected virtual void InitProperties(DataRow dataRow) {
      if(dataRow != null) {
        string dataKey;
        // Copies every column of the row into Properties under its column name. DBNull values are
        // stored as they are, which is why Text2 checks for DBNull.
        foreach(DataColumn dc in dataRow.Table.Columns) {
          dataKey = dc.ColumnName;
          this.Properties.Add(dataKey, dataRow[dataKey]);
        }
      }
    }

    protected string pathText;
    public virtual string PathText {
      get {
        // Computed once and cached. Example: a parent with path "Kunden" and a child with text
        // "Meier" gives "Kunden > Meier". A root node or a non-JcTreeNode parent leaves pathText
        // null, and null plus Text is just Text.
        if(pathText == null) {
          object parentObject = this.Parent;
          if(parentObject is JcTreeNode ) {
            JcTreeNode parentNode = (JcTreeNode) parentObject;
            pathText = parentNode.PathText;
            if(pathText != "") {
              pathText += " > ";
            }
          }
          pathText += this.Text;
        }
        return pathText;
      }
      set {
        pathText = value;
      }
    }

    private string sqlTextBuilderKey = "";
    public string SqlTextBuilderKey {
      get {
        // Derived from ObjectKey when empty. With the base ObjectKey this gives
        // "node_basis-node_subnodes".
        if(sqlTextBuilderKey =="") {
          sqlTextBuilderKey = "node_"+this.ObjectKey+"_subnodes";
        }
        return sqlTextBuilderKey;
      }
      set {
        sqlTextBuilderKey = value;
      }
    }

    private string sqlDomain = "";
    public string SqlDomain {
      get {
        return sqlDomain;
      }
      set {
        this.sqlDomain = value;
      } 
    }

    private JcNodesFiller filler;
    public JcNodesFiller Filler {
      set {
        filler = value;
      }
      get {
        return filler;
      }
    }
    
    private string subNodesSql = "";
    /// <summary>
    /// Query für das Auffüllen des Tree nach das Expandieren eines Nodes 
    /// Kann bereits in der Intitalisierung angegeben werden. Wenn nicht angegeben 
    /// werden Subnodes von der Methode BuildSql() ermittelt
    /// </summary>
    public virtual string SubNodesSql {
      get {
        // Stays "" if BuildSql finds no builder, so every later read tries to build it again.
        if(subNodesSql == "") {
          BuildSql();
        }
        return subNodesSql;
      }
      set {
        subNodesSql = value; 
      }
    }

    protected virtual JcSqlTextBuilder SqlTextBuilder(){
      string sqlTextBuilderKey = this.SqlTextBuilderKey;
      string domain   = this.SqlDomain;
      JcSqlTextBuilder builder = null; 
      
      if(sqlTextBuilderKey != "") {
        // A key without a domain is treated as a setup error and throws, instead of returning a
        // null builder.
        if(domain == "") {
          throw new JcException(JcErrorLevel.Error, "TreeNode "+this.Text+": SqlDomain nicht initialisiert");
        }
        builder = JcContext.SqlCollection.Builder(sqlTextBuilderKey, domain);
      }
      
      return builder;
    }

    public virtual void BuildSql() {
      JcSqlTextBuilder builder =SqlTextBuilder();
      if(builder != null) {
        // Only Id is supplied here. Overrides of SqlTextBuilder, such as JcTreeNodeNM's, add
        // further variables before this line runs.
        builder.Variables.Add("Id", this.Id.ToString());
        this.SubNodesSql = builder.ToString();
      }
    }
        
    public virtual void ClearSubnodes() {
      if(this.AllowNodes) {
        try {
          // Errors while clearing are swallowed. Status and static nodes are reset either way, but
          // the placeholder is not added here.
          if(this.Nodes != null) {
            this.Nodes.Clear();
          }
        }
        catch{}
        this.SubnodesStatus = JcSubnodesStatus.Unknown;
        AddStaticNodes();
      }
    }

    public virtual void AddNodes() {
      bool keepNode = false;
      AddNodes(keepNode);
    }

    public virtual void AddNodes(bool keepNodes) {
      if(this.AllowNodes) {
        // Nodes in HasNodes or NoData status are not reloaded. Only ClearSubnodes or setting the
        // status back to Unknown allows a new load.
        if(this.SubnodesStatus == JcSubnodesStatus.Unknown) {
          string sqlNodes = this.SubNodesSql;
          int staticCount = 0;

          // Without keepNodes, staticCount records how many children exist before the fill. With
          // keepNodes it stays 0, so any existing child counts as loaded.
          if(!keepNodes) {
            this.Nodes.Clear();
            AddStaticNodes();
            staticCount = this.Nodes.Count;
          }

          if(sqlNodes != "") {
            // Filler must be assigned whenever the statement is not empty. Nothing here checks for
            // null.
            Filler.FillNodes(this.Nodes, sqlNodes);
          }

          // Example: 2 static nodes and 3 rows from the filler give 5 > 2, so the status becomes
          // HasNodes. With no rows, the status stays Unknown and the placeholder is appended, so
          // the next expand queries again.
          if(this.Nodes.Count > staticCount) {
            this.SubnodesStatus = JcSubnodesStatus.HasNodes;
          }
          else {
            this.SubnodesStatus =  JcSubnodesStatus.Unknown;
            AddNoDataNode();            
          }
        }
      }
    }

    public void AddNoDataNode() {         
      // A plain TreeNode, not a JcTreeNode, so it has no Id or Properties. Its text is
      // DefaultSubnodeText followed by the filter hint.
      System.Windows.Forms.TreeNode noDataNode = new System.Windows.Forms.TreeNode(this.DefaultSubnodeText + " oder Filter noch nicht angewendet");
      noDataNode.NodeFont = new System.Drawing.Font("Arial", 7.25F);
      noDataNode.ForeColor = System.Drawing.Color.Gray;
      Nodes.Add(noDataNode);

    }

    public virtual void AddStaticNodes() {
    }
    
    public virtual void AddNode(JcTreeNode tn) {
      this.Nodes.Add(tn);
      // The flag is copied only at the time of adding. Later changes to the parent's ReadOnly do
      // not reach existing children.
      tn.ReadOnly = this.ReadOnly;
    }


  }

  public class JcTreeNodeNM : JcTreeNode {
    
    private long id2;
    private string text2 ="";

    public JcTreeNodeNM(long id, long id2, string caption) : base(id, caption){
      this.Id2 = id2;
    }
      
    public JcTreeNodeNM(long id, System.Data.DataRow dataRow) : base(id, dataRow){
    }

    public virtual long Id2 {
      get {return id2;}
      set {id2 = value;}
    }

    public virtual string Text2 {
      get {
        // Cached once it is not empty. It uses the CAPTION2 column when present and not DBNull,
        // cast to string, and otherwise the node's Text.
        if(text2 =="") {
          if(this.Properties["CAPTION2"] != null && this.Properties["CAPTION2"] != System.DBNull.Value) {
            text2 = (string) this.Properties["CAPTION2"];
          }
          else {
            text2 = this.Text;
          }
        }
        return text2;
      }
      set {
        text2 = value;
      }
    }
    /// <summary>
    /// Extends the base builder with Id2, so BuildSql supplies both Id and Id2 to the statement.
    /// </summary>
    protected override JcSqlTextBuilder SqlTextBuilder(){
      JcSqlTextBuilder builder = base.SqlTextBuilder();
      if(builder !=null) {
        builder.Variables.Add("Id2", Id2.ToString());
      }
      
      return builder;
    }
  }

}
