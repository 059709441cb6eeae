/*
 * Holds one complete set of visual settings for the application's controls: toolbar look and
 * height, TrueDBGrid and dropdown row colours, base styles for input and list controls, and form,
 * panel and header appearance. initStyle fills the fields from one of three built-in presets,
 * either at construction or later through ChangeStyle. The parameterless constructor, which
 * XmlSerializer needs, leaves the field initializers in place, and the serializer then fills the
 * object. Each Color and C1 enum setting has a hidden string twin that the serializer reads and
 * writes, converted with ColorSerialized/ColorDeserialized or Enum.Parse. DefinitionCode turns the
 * current values back into C# source for a further preset case, and SetAppStyle pushes the toolbar
 * height onto a C1ToolBar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms; // für BorderStyle von .NET-Forms - dies für Panel
using System.Xml.Serialization;
using C1.Win.C1Command;
using C1.Win.C1Input;
using C1.Win.C1List;
using C1.Win.C1TrueDBGrid;

namespace BelvaRia.Styles {
  /// <summary>
  /// Instances are mutable and every setter writes straight into the fields that initStyle also
  /// assigns, so a later ChangeStyle call discards any edits made through the properties.
  /// </summary>
  public class JcAppStyle {
    /// <summary>
    /// Has no initializer, so after the parameterless constructor it holds the zero value of the
    /// C1Input VisualStyle enum until initStyle or the InputStyleString setter assigns it.
    /// </summary>
    private C1.Win.C1Input.VisualStyle inputStyle;
    /// <summary>
    /// Also starts at the zero enum value, and unlike inputStyle it is not set by the default
    /// branch of initStyle, only by the three presets and the ListStyleString setter.
    /// </summary>
    private C1.Win.C1List.VisualStyle listStyle;
    /// <summary>
    /// Reported by AppStyle and written as the case label by DefinitionCode; changing it through
    /// SetAppStyleKey does not reload any other field.
    /// </summary>
    private JcAppStyleEnum appStyle = JcAppStyleEnum.Stil1;

    //Toolbars
    private LookAndFeelEnum commandLookAndFeel = LookAndFeelEnum.Classic;

    /// <summary>
    /// The ToolBarHeight setter accepts only values from 11 to 99, and all three presets use 24.
    /// </summary>
    private int toolBarHeight = 24;

    //TrueDBGrid
    private C1.Win.C1TrueDBGrid.VisualStyle truDbGridStyle = C1.Win.C1TrueDBGrid.VisualStyle.System;
    /// <summary>
    /// The field initializers are the fallback palette: they hold after the parameterless
    /// constructor and for every field the default case of initStyle leaves alone. They match none
    /// of the presets exactly; Stil1, for example, sets this colour to 255, 255, 202 instead of
    /// 255, 255, 160.
    /// </summary>
    private Color oddRowBackColor = Color.FromArgb(255, 255, 160);
    private Color evenRowBackColor = Color.FromArgb(255, 255, 234);

    private Color oddRowForeColor = Color.FromArgb(32, 16, 0);
    private Color evenRowForeColor = Color.FromArgb(32, 16, 0);
    private Color highlightRowBackColor = Color.FromArgb(220, 240, 255);
    private Color highlightRowForeColor = Color.FromArgb(0, 0, 96);
    private Color selectedCellsBackColor = Color.FromArgb(51, 153, 255);
    private Color editorBackColor = Color.FromArgb(255, 255, 255);
    private MarqueeEnum marqueeStyle = MarqueeEnum.HighlightRowRaiseCell;
    private Color ddOddRowBackColor = Color.FromArgb(232, 232, 232);
    private Color ddEvenRowBackColor = Color.FromArgb(255, 255, 255);
    private Color ddOddRowForeColor = Color.FromArgb(0, 0, 0);
    private Color ddEvenRowForeColor = Color.FromArgb(0, 0, 32);

    //sonstige Controls
    private Color formBackColor = Color.FromKnownColor(KnownColor.Control);
    /// <summary>
    /// Serialized as a plain enum element through PanelBorderStyle, with no string twin, as is
    /// flatStyle.
    /// </summary>
    private BorderStyle panelBorderStyle = BorderStyle.Fixed3D;
    private FlatStyle flatStyle = FlatStyle.Standard;
    private Color headerBackColor = Color.FromKnownColor(KnownColor.White);
    private Color headerForeColor = Color.FromKnownColor(KnownColor.Black);
    private Color inputBackColorActive = Color.FromKnownColor(KnownColor.White);
    private Color inputBackColorDefault = Color.FromArgb(255, 255, 160);

    // ------------------------ Konstruktoren/Initialisierung --------------
    public JcAppStyle(JcAppStyleEnum appStyle) {
      initStyle(appStyle);
    }

    /// <summary>
    /// Leaves appStyle at Stil1 but commandLookAndFeel at Classic rather than the Stil1 preset's
    /// Normal, and inputStyle and listStyle at their zero enum values; the serialized properties
    /// then overwrite whatever the XML contains.
    /// </summary>
    public JcAppStyle() {
    }

    /// <summary>
    /// Reloads all preset values and overwrites any colour or style changed through the properties
    /// since. An enum value outside the three presets takes the default branch and keeps most
    /// previous values.
    /// </summary>
    public void ChangeStyle(JcAppStyleEnum appStyle) {
      initStyle(appStyle);
    }

    /// <summary>
    /// Each of the three preset cases assigns every field, so afterwards the object depends only on
    /// the chosen preset and not on its earlier state.
    /// </summary>
    private void initStyle(JcAppStyleEnum appStyle) {
      // Assigned before the switch, so AppStyle reports the requested key even when the switch
      // falls into the default branch.
      this.appStyle = appStyle;
      switch (appStyle) {
        // Stil1 and Stil3 share the Normal menu look and differ in grid colours, panel border and
        // header colours. Stil2 uses Office2003 menus and ivory tints for even rows and idle
        // inputs.
        case JcAppStyleEnum.Stil1:
          //Toolbars
          this.commandLookAndFeel = LookAndFeelEnum.Normal;
          this.toolBarHeight = 24;
          //TrueC1Grid
          this.truDbGridStyle = C1.Win.C1TrueDBGrid.VisualStyle.System;
          this.oddRowBackColor = Color.FromArgb(255, 255, 202);
          this.evenRowBackColor = Color.FromKnownColor(KnownColor.White);
          this.oddRowForeColor = Color.FromArgb(0, 0, 64);
          this.evenRowForeColor = Color.FromArgb(0, 0, 96);
          this.highlightRowBackColor = Color.FromArgb(174, 215, 255);
          this.highlightRowForeColor = Color.FromKnownColor(KnownColor.Black);
          this.editorBackColor = Color.FromKnownColor(KnownColor.White);
          this.selectedCellsBackColor = Color.FromArgb(51, 153, 255);
          this.marqueeStyle = MarqueeEnum.HighlightRowRaiseCell;
          this.ddOddRowBackColor = Color.FromArgb(232, 232, 232);
          this.ddEvenRowBackColor = Color.FromArgb(255, 255, 255);
          this.ddOddRowForeColor = Color.FromArgb(0, 0, 0);
          this.ddEvenRowForeColor = Color.FromArgb(0, 0, 32);
          //sonstige Controls
          this.inputStyle = C1.Win.C1Input.VisualStyle.System;
          this.listStyle = C1.Win.C1List.VisualStyle.Custom;
          this.formBackColor = Color.FromKnownColor(KnownColor.Control);
          this.panelBorderStyle = BorderStyle.Fixed3D;
          this.flatStyle = FlatStyle.Standard;
          this.headerBackColor = Color.FromKnownColor(KnownColor.White);
          this.headerForeColor = Color.FromKnownColor(KnownColor.Black);
          this.inputBackColorActive = Color.FromKnownColor(KnownColor.White);
          this.inputBackColorDefault = Color.FromArgb(255, 255, 202);
          break;
        case JcAppStyleEnum.Stil2:
          this.commandLookAndFeel = LookAndFeelEnum.Office2003;
          this.toolBarHeight = 24;
          //TrueC1Grid
          this.truDbGridStyle = C1.Win.C1TrueDBGrid.VisualStyle.System;
          this.oddRowBackColor = Color.FromArgb(255, 255, 192);
          this.evenRowBackColor = Color.FromKnownColor(KnownColor.Ivory);
          this.oddRowForeColor = Color.FromArgb(32, 16, 0);
          this.evenRowForeColor = Color.FromArgb(32, 16, 0);
          this.highlightRowBackColor = Color.FromArgb(220, 240, 255);
          this.highlightRowForeColor = Color.FromArgb(0, 0, 96);
          this.editorBackColor = Color.FromArgb(255, 255, 255);
          this.selectedCellsBackColor = Color.FromArgb(51, 153, 255);
          this.marqueeStyle = MarqueeEnum.HighlightRowRaiseCell;
          this.ddOddRowBackColor = Color.FromArgb(232, 232, 232);
          this.ddEvenRowBackColor = Color.FromArgb(255, 255, 255);
          this.ddOddRowForeColor = Color.FromArgb(0, 0, 0);
          this.ddEvenRowForeColor = Color.FromArgb(0, 0, 32);
          //sonstige Controls
          this.inputStyle = C1.Win.C1Input.VisualStyle.System;
          this.listStyle = C1.Win.C1List.VisualStyle.Custom;
          this.formBackColor = Color.FromKnownColor(KnownColor.Control);
          this.panelBorderStyle = BorderStyle.Fixed3D;
          this.flatStyle = FlatStyle.Standard;
          this.headerBackColor = Color.FromKnownColor(KnownColor.White);
          this.headerForeColor = Color.FromKnownColor(KnownColor.Black);
          this.inputBackColorActive = Color.FromKnownColor(KnownColor.White);
          this.inputBackColorDefault = Color.FromKnownColor(KnownColor.Ivory);
          break;
        // The only preset with a single-line panel border and a grey header with white text. It
        // swaps the roles of the yellow tone: active inputs and edited cells get 255, 255, 192,
        // while idle inputs are near-white at 250, 250, 250.
        case JcAppStyleEnum.Stil3:
          this.commandLookAndFeel = LookAndFeelEnum.Normal;
          this.toolBarHeight = 24;
          //TrueC1Grid
          this.truDbGridStyle = C1.Win.C1TrueDBGrid.VisualStyle.System;
          this.oddRowBackColor = Color.FromKnownColor(KnownColor.White);
          this.evenRowBackColor = Color.FromKnownColor(KnownColor.WhiteSmoke);
          this.oddRowForeColor = Color.FromKnownColor(KnownColor.Black);
          this.evenRowForeColor = Color.FromKnownColor(KnownColor.Black);
          this.highlightRowBackColor = Color.FromArgb(220, 240, 255);
          this.highlightRowForeColor = Color.FromKnownColor(KnownColor.Black);
          this.editorBackColor = Color.FromArgb(255, 255, 192);
          this.selectedCellsBackColor = Color.FromArgb(51, 153, 255);
          this.marqueeStyle = MarqueeEnum.HighlightRowRaiseCell;
          this.ddOddRowBackColor = Color.FromArgb(232, 232, 232);
          this.ddEvenRowBackColor = Color.FromArgb(255, 255, 255);
          this.ddOddRowForeColor = Color.FromArgb(0, 0, 0);
          this.ddEvenRowForeColor = Color.FromArgb(0, 0, 32);
          //sonstige Controls
          this.inputStyle = C1.Win.C1Input.VisualStyle.System;
          this.listStyle = C1.Win.C1List.VisualStyle.Custom;
          this.formBackColor = Color.FromKnownColor(KnownColor.Control);
          this.panelBorderStyle = BorderStyle.FixedSingle;
          this.flatStyle = FlatStyle.Standard;
          this.headerBackColor = Color.FromKnownColor(KnownColor.Gray);
          this.headerForeColor = Color.FromKnownColor(KnownColor.White);
          this.inputBackColorActive = Color.FromArgb(255, 255, 192);
          this.inputBackColorDefault = Color.FromArgb(250, 250, 250);
          break;
        // Sets only three fields. Toolbar, grid colours, listStyle and the rest keep what they
        // held before: the field initializers after construction, or the previous preset's values
        // after ChangeStyle.
        default:
          this.formBackColor = Color.FromKnownColor(KnownColor.Control);
          this.truDbGridStyle = C1.Win.C1TrueDBGrid.VisualStyle.System;
          this.inputStyle = C1.Win.C1Input.VisualStyle.System;
          break;
      }
    }

    /// <summary>
    /// Builds the source line by line with \r\n endings. Enums are written with their fully
    /// qualified type name and ToString value, and colours go through colorDefinitionCode. For new
    /// JcAppStyle(JcAppStyleEnum.Stil2) the text starts with "case JcAppStyleEnum.Stil2:" followed
    /// by "this.commandLookAndFeel = C1.Win.C1Command.LookAndFeelEnum.Office2003;".
    /// </summary>
    public string DefinitionCode() {
      string definition = "";

      //Spiegelung der Änderungen im lebenden Style-Objekt in Form von C#-Code, der geeignet ist, in initStyle hineinkopiert zu werden
      definition += "case JcAppStyleEnum." + AppStyle.ToString() + ":\r\n";

      //Toolbars
      definition += "this.commandLookAndFeel = C1.Win.C1Command.LookAndFeelEnum." + this.commandLookAndFeel.ToString() + ";\r\n";
      // The integer is written as a bare literal, for example "this.toolBarHeight = 24;".
      definition += "this.toolBarHeight = " + toolBarHeight.ToString() + ";\r\n";
      //TrueC1Grid
      definition += "this.truDbGridStyle = C1.Win.C1TrueDBGrid.VisualStyle." + this.truDbGridStyle.ToString() + ";\r\n";
      definition += "this.oddRowBackColor = " + colorDefinitionCode(this.oddRowBackColor) + ";\r\n";
      definition += "this.evenRowBackColor = " + colorDefinitionCode(this.evenRowBackColor) + ";\r\n";
      definition += "this.oddRowForeColor = " + colorDefinitionCode(this.oddRowForeColor) + ";\r\n";
      definition += "this.evenRowForeColor = " + colorDefinitionCode(this.evenRowForeColor) + ";\r\n";
      definition += "this.highlightRowBackColor = " + colorDefinitionCode(this.highlightRowBackColor) + ";\r\n";
      definition += "this.highlightRowForeColor = " + colorDefinitionCode(this.highlightRowForeColor) + ";\r\n";
      definition += "this.editorBackColor = " + colorDefinitionCode(this.editorBackColor) + ";\r\n";
      definition += "this.selectedCellsBackColor = " + colorDefinitionCode(this.selectedCellsBackColor) + ";\r\n";
      definition += "this.marqueeStyle = C1.Win.C1TrueDBGrid.MarqueeEnum." + this.marqueeStyle.ToString() + ";\r\n";
      definition += "this.ddOddRowBackColor = " + colorDefinitionCode(this.ddOddRowBackColor) + ";\r\n";
      definition += "this.ddEvenRowBackColor = " + colorDefinitionCode(this.ddEvenRowBackColor) + ";\r\n";
      definition += "this.ddOddRowForeColor = " + colorDefinitionCode(this.ddOddRowForeColor) + ";\r\n";
      definition += "this.ddEvenRowForeColor = " + colorDefinitionCode(this.ddEvenRowForeColor) + ";\r\n";
      //sonstige Controls
      definition += "this.inputStyle = C1.Win.C1Input.VisualStyle." + this.inputStyle.ToString() + ";\r\n";
      definition += "this.listStyle = C1.Win.C1List.VisualStyle." + this.listStyle.ToString() + ";\r\n";
      definition += "this.formBackColor = " + colorDefinitionCode(this.formBackColor) + ";\r\n";
      definition += "this.panelBorderStyle = System.Windows.Forms.BorderStyle." + this.panelBorderStyle.ToString() + ";\r\n";
      definition += "this.flatStyle = System.Windows.Forms.FlatStyle." + this.flatStyle.ToString() + ";\r\n";
      definition += "this.headerBackColor = " + colorDefinitionCode(this.headerBackColor) + ";\r\n";
      definition += "this.headerForeColor = " + colorDefinitionCode(this.headerForeColor) + ";\r\n";
      definition += "this.inputBackColorActive = " + colorDefinitionCode(this.inputBackColorActive) + ";\r\n";
      definition += "this.inputBackColorDefault = " + colorDefinitionCode(this.inputBackColorDefault) + ";\r\n";
      // Closes the case block so the whole text can be inserted between existing cases of the
      // switch.
      definition += "break;\r\n";

      return definition;
    }

    /// <summary>
    /// Known colours become a FromKnownColor call by name, and all others a three-argument FromArgb
    /// with only R, G and B, so alpha is not carried into the generated code. A colour built with
    /// FromArgb is never a known colour even when its channels equal a named one, so FromArgb(255,
    /// 255, 255) stays "System.Drawing.Color.FromArgb(255, 255, 255)", while
    /// Color.FromKnownColor(KnownColor.Ivory) becomes
    /// "System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Ivory)".
    /// </summary>
    private string colorDefinitionCode(Color color) {
      string definition = "";
      if (color.IsKnownColor) {
        definition += "System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor." + color.Name + ")";
      } else {
        definition += "System.Drawing.Color.FromArgb(" + color.R.ToString() + ", " + color.G.ToString() + ", " + color.B.ToString() + ")";
      }
      return definition;
    }

    // ------------------------ Setter- und Getter-Methoden ----------------
    [XmlIgnore]
    [Category("Allgemein")]
    public JcAppStyleEnum AppStyle {
      // Read-only and marked XmlIgnore, so the preset key is not written to XML. A deserialized
      // object reports Stil1 from the field initializer unless SetAppStyleKey is called
      // afterwards.
      get { return this.appStyle; }
    }
    /// <summary>
    /// Changes only the key. ChangeStyle also reloads all values, whereas here DefinitionCode will
    /// simply label the current values with the new key.
    /// </summary>
    public void SetAppStyleKey(JcAppStyleEnum appStyle) {
      this.appStyle = appStyle;
    }

    /// <summary>
    /// Each Color or C1 enum setting is exposed twice. The typed property carries Category and
    /// Description for a PropertyGrid and is hidden from XML, and a Browsable(false) string twin
    /// carries the value under its XmlElement name. Both read and write the same field.
    /// </summary>
    [Category("Menüs")]
    [Description("Basis-Stil der C1-Menüs")]
    [XmlIgnore]
    public LookAndFeelEnum CommandLookAndFeel {
      get { return this.commandLookAndFeel; }
      set { this.commandLookAndFeel = value; }
    }
    [XmlElement(ElementName = "CommandStyle")]
    [Browsable(false)]
    public string CommandStyleString {
      get { return commandLookAndFeel.ToString(); }
      // Enum.Parse is case sensitive and throws for null or for a name LookAndFeelEnum does not
      // define. The exception leaves this setter, because unlike ColorDeserialized there is no
      // fallback here.
      set { commandLookAndFeel = (LookAndFeelEnum)Enum.Parse(typeof(LookAndFeelEnum), value); }
    }

    /// <summary>
    /// An int serializes directly, so this setting needs no string twin.
    /// </summary>
    [Category("Menüs")]
    [Description("Höhe der Toolbars (Buttonleisten)")]
    [DisplayName("Toolbar Höhe")]
    [XmlElement(ElementName = "ToolBarHeight")]
    public int ToolBarHeight {
      get { return this.toolBarHeight; }
      set {
        // Out-of-range values are dropped without any error. Setting 10 or 100 keeps the previous
        // height, while 11 and 99 are accepted, and the same check applies when the value comes
        // from XML.
        if (value > 10 && value < 100)
          this.toolBarHeight = value;
      }
    }

    [Category("Grids")]
    [Description("Basis-Stil der C1-Grids")]
    [XmlIgnore]
    public C1.Win.C1TrueDBGrid.VisualStyle TruDbGridStyle {
      get { return this.truDbGridStyle; }
      set { this.truDbGridStyle = value; }
    }
    /// <summary>
    /// The XML uses the element name TrueDbGridStyle, not the property name; renaming the element
    /// would stop older files from loading this value.
    /// </summary>
    [XmlElement(ElementName = "TrueDbGridStyle")]
    [Browsable(false)]
    public string TruDbGridStyleString {
      get { return truDbGridStyle.ToString(); }
      // Same parsing rules as CommandStyleString: case sensitive, and an exception for an unknown
      // name or null.
      set { truDbGridStyle = (C1.Win.C1TrueDBGrid.VisualStyle)Enum.Parse(typeof(C1.Win.C1TrueDBGrid.VisualStyle), value); }
    }

    [Category("Grids")]
    [Description("Hintergrundfarbe ungerade Zeile")]
    [XmlIgnore]
    public Color OddRowBackColor {
      get { return this.oddRowBackColor; }
      set { this.oddRowBackColor = value; }
    }
    /// <summary>
    /// Writes a known colour by its name, for example "Ivory", and any other colour as its signed
    /// ARGB integer; see ColorSerialized.
    /// </summary>
    [XmlElement(ElementName = "OddRowBackColor")]
    [Browsable(false)]
    public string OddRowBackColorString {
      get { return ColorSerialized(oddRowBackColor); }
      set { oddRowBackColor = ColorDeserialized(value); }
    }

    [Category("Grids")]
    [Description("Hintergrundfarbe gerade Zeile")]
    [XmlIgnore]
    public Color EvenRowBackColor {
      get { return this.evenRowBackColor; }
      set { this.evenRowBackColor = value; }
    }
    [XmlElement(ElementName = "EvenRowBackColor")]
    [Browsable(false)]
    public string EvenRowBackColorString {
      get { return ColorSerialized(evenRowBackColor); }
      set { evenRowBackColor = ColorDeserialized(value); }
    }

    [Category("Grids")]
    [Description("Vordergrundfarbe ungerade Zeile")]
    [XmlIgnore]
    public Color OddRowForeColor {
      get { return this.oddRowForeColor; }
      set { this.oddRowForeColor = value; }
    }
    [XmlElement(ElementName = "OddRowForeColor")]
    [Browsable(false)]
    public string OddRowForeColorString {
      get { return ColorSerialized(oddRowForeColor); }
      set { oddRowForeColor = ColorDeserialized(value); }
    }

    [Category("Grids")]
    [Description("Vordergrundfarbe gerade Zeile")]
    [XmlIgnore]
    public Color EvenRowForeColor {
      get { return this.evenRowForeColor; }
      set { this.evenRowForeColor = value; }
    }
    [XmlElement(ElementName = "EvenRowForeColor")]
    [Browsable(false)]
    public string EvenRowForeColorString {
      get { return ColorSerialized(evenRowForeColor); }
      set { evenRowForeColor = ColorDeserialized(value); }
    }

    [Category("Grids")]
    [Description("Hintergrundfarbe aktive Zeile")]
    [XmlIgnore]
    public Color HighlightRowBackColor {
      get { return this.highlightRowBackColor; }
      set { this.highlightRowBackColor = value; }
    }
    [XmlElement(ElementName = "HighlightRowBackColor")]
    [Browsable(false)]
    public string HighlightRowBackColorString {
      get { return ColorSerialized(highlightRowBackColor); }
      set { highlightRowBackColor = ColorDeserialized(value); }
    }

    [Category("Grids")]
    [Description("Vordergrundfarbe aktive Zeile")]
    [XmlIgnore]
    public Color HighlightRowForeColor {
      get { return this.highlightRowForeColor; }
      set { this.highlightRowForeColor = value; }
    }
    [XmlElement(ElementName = "HighlightRowForeColor")]
    [Browsable(false)]
    public string HighlightRowForeColorString {
      get { return ColorSerialized(highlightRowForeColor); }
      set { highlightRowForeColor = ColorDeserialized(value); }
    }

    [Category("Grids")]
    [Description("Hintergrundfarbe bearbeitete Zelle")]
    [XmlIgnore]
    public Color EditorBackColor {
      get { return this.editorBackColor; }
      set { this.editorBackColor = value; }
    }
    [XmlElement(ElementName = "EditorBackColor")]
    [Browsable(false)]
    public string EditorBackColorString {
      get { return ColorSerialized(editorBackColor); }
      set { editorBackColor = ColorDeserialized(value); }
    }

    [Category("Grids")]
    [Description("Hintergrundfarbe von ausgewählten Zellen")]
    [XmlIgnore]
    public Color SelectedCellsBackColor {
      get { return this.selectedCellsBackColor; }
      set { this.selectedCellsBackColor = value; }
    }
    [XmlElement(ElementName = "SelectedCellsBackColor")]
    [Browsable(false)]
    public string SelectedCellsBackColorString {
      get { return ColorSerialized(selectedCellsBackColor); }
      set { selectedCellsBackColor = ColorDeserialized(value); }
    }

    /// <summary>
    /// MarqueeEnum serializes directly as an enum element, so the same property serves both the
    /// property grid and XML, with no string twin.
    /// </summary>
    [Category("Grids")]
    [Description("Hervorhebung der aktiven Zelle")]
    [XmlElement(ElementName = "MarqueeStyle")]
    public MarqueeEnum MarqueeStyle {
      get { return this.marqueeStyle; }
      set { this.marqueeStyle = value; }
    }

    /// <summary>
    /// The four dropdown colours are identical in all three presets and equal their field
    /// initializers.
    /// </summary>
    [Category("Grids Dropdowns")]
    [Description("Hintergrundfarbe ungerade Zeile")]
    [XmlIgnore]
    public Color DdOddRowBackColor {
      get { return this.ddOddRowBackColor; }
      set { this.ddOddRowBackColor = value; }
    }
    [XmlElement(ElementName = "DdOddRowBackColor")]
    [Browsable(false)]
    public string DdOddRowBackColorString {
      get { return ColorSerialized(ddOddRowBackColor); }
      set { ddOddRowBackColor = ColorDeserialized(value); }
    }

    [Category("Grids Dropdowns")]
    [Description("Hintergrundfarbe gerade Zeile")]
    [XmlIgnore]
    public Color DdEvenRowBackColor {
      get { return this.ddEvenRowBackColor; }
      set { this.ddEvenRowBackColor = value; }
    }
    [XmlElement(ElementName = "DdEvenRowBackColor")]
    [Browsable(false)]
    public string DdEvenRowBackColorString {
      get { return ColorSerialized(ddEvenRowBackColor); }
      set { ddEvenRowBackColor = ColorDeserialized(value); }
    }

    [Category("Grids Dropdowns")]
    [Description("Vordergrundfarbe ungerade Zeile")]
    [XmlIgnore]
    public Color DdOddRowForeColor {
      get { return this.ddOddRowForeColor; }
      set { this.ddOddRowForeColor = value; }
    }
    [XmlElement(ElementName = "DdOddRowForeColor")]
    [Browsable(false)]
    public string DdOddRowForeColorString {
      get { return ColorSerialized(ddOddRowForeColor); }
      set { ddOddRowForeColor = ColorDeserialized(value); }
    }

    [Category("Grids Dropdowns")]
    [Description("Vordergrundfarbe gerade Zeile")]
    [XmlIgnore]
    public Color DdEvenRowForeColor {
      get { return this.ddEvenRowForeColor; }
      set { this.ddEvenRowForeColor = value; }
    }
    [XmlElement(ElementName = "DdEvenRowForeColor")]
    [Browsable(false)]
    public string DdEvenRowForeColorString {
      get { return ColorSerialized(ddEvenRowForeColor); }
      set { ddEvenRowForeColor = ColorDeserialized(value); }
    }

    [Category("Sonstige Controls")]
    [Description("Basis-Stil für C1.Input; z.B. Textboxen oder der Datensatz-Nevigator")]
    [XmlIgnore]
    public C1.Win.C1Input.VisualStyle InputStyle {
      get { return this.inputStyle; }
      set { this.inputStyle = value; }
    }
    [XmlElement(ElementName = "InputStyle")]
    [Browsable(false)]
    public string InputStyleString {
      get { return inputStyle.ToString(); }
      // A value that does not name a C1Input VisualStyle member throws here with no fallback, as
      // in the other enum twins.
      set { inputStyle = (C1.Win.C1Input.VisualStyle)Enum.Parse(typeof(C1.Win.C1Input.VisualStyle), value); }
    }

    [Category("Sonstige Controls")]
    [Description("Basis-Stil für C1List; z.B. Listboxen oder komplexere Comboboxen")]
    [XmlIgnore]
    public C1.Win.C1List.VisualStyle ListStyle {
      get { return this.listStyle; }
      set { this.listStyle = value; }
    }
    [XmlElement(ElementName = "ListStyle")]
    [Browsable(false)]
    public string ListStyleString {
      get { return listStyle.ToString(); }
      set { listStyle = (C1.Win.C1List.VisualStyle)Enum.Parse(typeof(C1.Win.C1List.VisualStyle), value); }
    }


    /// <summary>
    /// Stays the system Control colour in every preset and in the default branch.
    /// </summary>
    [Category("Sonstige Controls")]
    [Description("Hintergrundfarbe von Formularen")]
    [DisplayName("Formular Hintergrundfarbe")]
    [XmlIgnore]
    public Color FormBackColor {
      get { return this.formBackColor; }
      set { this.formBackColor = value; }
    }
    [XmlElement(ElementName = "FormBackColor")]
    [Browsable(false)]
    public string FormBackColorString {
      get { return ColorSerialized(formBackColor); }
      set { formBackColor = ColorDeserialized(value); }
    }

    [Category("Sonstige Controls")]
    [Description("Stil der Rahmen von Control-Panels (größeren Controls auf Formularen)")]
    [DisplayName("Panel Rahmenstil")]
    [XmlElement(ElementName = "PanelBorderStyle")]
    public BorderStyle PanelBorderStyle {
      get { return this.panelBorderStyle; }
      set { this.panelBorderStyle = value; }
    }

    [Category("Sonstige Controls")]
    [Description("Darstellungsstil für Microsoft Controls; z.B. ComboBox")]
    [XmlElement(ElementName = "FlatStyle")]
    public FlatStyle FlatStyle {
      get { return this.flatStyle; }
      set { this.flatStyle = value; }
    }

    [Category("Sonstige Controls")]
    [Description("Hintergrundfarbe von Header Bereichen")]
    [DisplayName("Header Hintergrundfarbe")]
    [XmlIgnore]
    public Color HeaderBackColor {
      get { return this.headerBackColor; }
      set { this.headerBackColor = value; }
    }
    /// <summary>
    /// The lower-case property name does not affect the XML, where the element is HeaderBackColor.
    /// </summary>
    [XmlElement(ElementName = "HeaderBackColor")]
    [Browsable(false)]
    public string headerBackColorString {
      get { return ColorSerialized(headerBackColor); }
      set { headerBackColor = ColorDeserialized(value); }
    }

    [Category("Sonstige Controls")]
    [Description("Vordergrund-, d.h. Schriftfarbe von Header Bereichen ")]
    [DisplayName("Header Vordergrundfarbe")]
    [XmlIgnore]
    public Color HeaderForeColor {
      get { return this.headerForeColor; }
      set { this.headerForeColor = value; }
    }
    [XmlElement(ElementName = "HeaderForeColor")]
    [Browsable(false)]
    public string headerForeColorString {
      get { return ColorSerialized(headerForeColor); }
      set { headerForeColor = ColorDeserialized(value); }
    }

    [Category("Sonstige Controls")]
    [Description("Hintergrundfarbe von Textboxen und anderen Controls, wenn sie aktiv sind")]
    [XmlIgnore]
    public Color InputBackColorActive {
      get { return this.inputBackColorActive; }
      set { this.inputBackColorActive = value; }
    }
    [XmlElement(ElementName = "InputBackColorActive")]
    [Browsable(false)]
    public string inputBackColorActiveString {
      get { return ColorSerialized(inputBackColorActive); }
      set { inputBackColorActive = ColorDeserialized(value); }
    }

    [Category("Sonstige Controls")]
    [Description("Hintergrundfarbe von Textboxen und anderen Controls im Normalzustand")]
    [XmlIgnore]
    public Color InputBackColorDefault {
      get { return this.inputBackColorDefault; }
      set { this.inputBackColorDefault = value; }
    }
    [XmlElement(ElementName = "InputBackColorDefault")]
    [Browsable(false)]
    public string inputBackColorDefaultString {
      get { return ColorSerialized(inputBackColorDefault); }
      set { inputBackColorDefault = ColorDeserialized(value); }
    }

    /// <summary>
    /// Liefert die Stringrepräntation des Farbwertes.
    /// Für Kompatibilität zu XML-Serialisierung definiert.
    /// </summary>
    /// <param name="color">Farbwert</param>
    /// <returns>Name der bekannten Farbe oder ARGB-Wert als Zahl</returns>
    private string ColorSerialized(Color color) {
      // Known colours are written by name and all others as Color.ToArgb including alpha. For
      // example, 255, 255, 160 at full opacity is 0xFFFFFFA0, which prints as the signed value
      // "-96". ColorDeserialized reads both forms back.
      string str = "";
      if (color.IsKnownColor) {
        str = color.Name;
      } else {
        str = color.ToArgb().ToString();
      }
      return str;
    }
    /// <summary>
    /// Liefert den Farbwert zu seiner Stringrepräsentation.
    /// </summary>
    /// <param name="colorString">Name der bekannten Farbe oder ARGB-Wert als Zahl</param>
    /// <returns>Farbwert</returns>
    private Color ColorDeserialized(string colorString) {
      Color color = Color.FromArgb(0);

      // An empty element becomes "0", so the result is FromArgb(0): black with alpha 0, fully
      // transparent.
      if (colorString == "")
        colorString = "0";

      int colorInt;
      // Numbers are tried first, so "-96" comes back as A 255, R 255, G 255, B 160. A null string
      // fails TryParse and falls through to the name branch.
      if (Int32.TryParse(colorString, out colorInt)) {
        color = Color.FromArgb(colorInt);
      } else {
        // Fallback for a string that is neither a number nor a KnownColor name. The warning is
        // shown and the colour becomes White, so loading the rest of the XML continues.
        KnownColor knownColor = KnownColor.White;
        try {
          // The match is case sensitive, so "white" fails where "White" succeeds. A null string
          // also throws and lands in the catch.
          knownColor = (KnownColor)Enum.Parse(typeof(KnownColor), colorString);
        } catch {
          JcContext.MessageBoxOkWarning("Ungültige Farbspezifikation " + colorString + ".");
        }
        // Always yields a known colour here, so the next ColorSerialized call writes it back by
        // name.
        color = Color.FromKnownColor(knownColor);
      }
      return color;
    }

    /// <summary>
    /// Applies only this style's toolbar height; no other setting is pushed onto controls by this
    /// method.
    /// </summary>
    public void SetAppStyle(C1ToolBar toolBar) {
      try {
        toolBar.Height = this.toolBarHeight;
      } catch (Exception e) {
        // Any exception from the height assignment, including a NullReferenceException for a null
        // toolBar, is shown through JcContext's error message box instead of propagating to the
        // caller.
        JcContext.MessageBoxOkError(JcContext.ErrorMessage("Problem bei JcAppStyle.SetAppStyle()", e));
      }
    }

  }//klasse

} // namespace
