/*
 * Holds grid and application style settings in a form that XmlSerializer can read and write, with
 * default row colours, a grid visual style and a marquee style. Each property names its XML
 * element. VisualStyle and the colours are hidden from XML and written through a string or int
 * companion property that shares the same field, so both views always agree. The Category and
 * Description attributes group and label the properties in a property editor.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using C1.Win.C1TrueDBGrid;
using System.ComponentModel;


namespace BelvaRia.Styles
{
	/// <summary>
	/// Zusammenfassung für JcTest.
	/// </summary>
	public class JcTest
	{
		#region Fields

		// Test
		private string vorname = "";
		private string nachname = "";

		// Application Style
		private JcAppStyleEnum appStyle = JcAppStyleEnum.Stil1;

		// C1TrueDbGridStyle
		private VisualStyle truDbGridStyle = VisualStyle.System;

		// Zellen
		private Color oddRowBackColor = Color.FromArgb(255,255,160);
		/// <summary>
		/// The even rows use a lighter shade of the yellow given to odd rows.
		/// </summary>
		private Color evenRowBackColor = Color.FromArgb(255,255,234);
		private Color oddRowForeColor = Color.FromArgb(0,0,64);
		private Color evenRowForeColor = Color.FromArgb(0,0,96);
		private Color highlightRowBackColor = Color.FromArgb(183,255,255);
		private Color highlightRowForeColor = Color.FromArgb(0,0,0);
		private Color selectedCellsBackColor = Color.FromArgb(0xFF, 51, 153, 255);
		private Color editorBackColor = Color.FromArgb(0xFF, 255, 255, 255);
		
		// TrueDbGrid, aktiver Cursor
		private MarqueeEnum marqueeStyle = MarqueeEnum.HighlightRowRaiseCell;
		#endregion

		#region Public Methods
		/// <summary>
		/// XmlSerializer needs a public constructor with no parameters, and the field initializers
		/// supply every default value.
		/// </summary>
		public JcTest()
		{
		}
		#endregion

		#region Properties

		#region Test

		[XmlElement(ElementName="Vorname")]
		public string Vorname
		{
			get {return vorname;}
			set {vorname = value;}
		}

		[XmlElement(ElementName="Nachname")]
		public string Nachname
		{
			get {return nachname;}
			set {nachname = value;}
		}


		#endregion

		#region Application

		[XmlElement(ElementName="AppStyle")]
		public JcAppStyleEnum AppStyle
		{
			get {return this.appStyle;}
			set {this.appStyle = value;}
		}	

		#endregion
		
		#region C1TrueDbGrid

		/// <summary>
		/// This property is not written to XML; TruDbGridStyle_s stores the same field by name.
		/// </summary>
		[Category("Grids")]
		[Description("Basis-Stil der C1-Grids")]
		[XmlIgnore]
		public VisualStyle TruDbGridStyle
		{
			get {return this.truDbGridStyle;}
			set {this.truDbGridStyle = value;}
		}	

		[XmlElement(ElementName="TrueDbGridStyle")]
		public string TruDbGridStyle_s
		{
			get {return this.truDbGridStyle.ToString();}
			// Enum.Parse is case-sensitive here and throws ArgumentException for a name that is
			// not in VisualStyle. For example, the text "System" becomes VisualStyle.System.
			set {this.truDbGridStyle = (VisualStyle) Enum.Parse(typeof(VisualStyle), value);}
		}
		#endregion

		#region Farben der Zellen
		
		/// <summary>
		/// This property is not written to XML; OddRowBackColorInt stores the same field as an int.
		/// </summary>
		[Category("Grids")]
		[Description("Hintergrundfarbe ungerade Zeile")]
		[XmlIgnore]
		public Color OddRowBackColor
		{
			get {return this.oddRowBackColor;}
			set {this.oddRowBackColor = value;}
		}	

		[XmlElement(ElementName="OddRowBackColor")]
		public int OddRowBackColorInt
		{
			// ToArgb packs alpha, red, green and blue into a single int. The default colour (255,
			// 255, 160) with full alpha is 0xFFFFFFA0, which is -96, and Color.FromArgb(-96) in
			// the setter gives the same colour back.
			get {return this.oddRowBackColor.ToArgb();}
			set {this.oddRowBackColor = Color.FromArgb(value);}
		}
		
		/// <summary>
		/// Like OddRowBackColor, this property is not written to XML; EvenRowBackColor_s stores the
		/// same field as text, and the other colours below follow the same pattern.
		/// </summary>
		[Category("Grids")]
		[Description("Hintergrundfarbe gerade Zeile")]
		[XmlIgnore]
		public Color EvenRowBackColor
		{
			get {return this.evenRowBackColor;}
			set {this.evenRowBackColor = value;}
		}

		[XmlElement(ElementName="EvenRowBackColor")]
		public string EvenRowBackColor_s
		{
			get {return JcSerializer.ColorSerialized(this.evenRowBackColor);}
			set {this.evenRowBackColor = JcSerializer.ColorDeserialized(value);}
		}
		
		[Category("Grids")]
		[Description("Vordergrundfarbe ungerade Zeile")]
		[XmlIgnore]
		public Color OddRowForeColor
		{
			get {return this.oddRowForeColor;}
			set {this.oddRowForeColor = value;}
		}

		[XmlElement(ElementName="OddRowForeColor")]
		public string OddRowForeColor_s
		{
			get {return JcSerializer.ColorSerialized(this.oddRowForeColor);}
			set {this.oddRowForeColor = JcSerializer.ColorDeserialized(value);}
		}
		
		[Category("Grids")]
		[Description("Vordergrundfarbe gerade Zeile")]
		[XmlIgnore]
		public Color EvenRowForeColor
		{
			get {return this.evenRowForeColor;}
			set {this.evenRowForeColor = value;}
		}

		[XmlElement(ElementName="EvenRowForeColor")]
		public string EvenRowForeColor_s
		{
			get {return JcSerializer.ColorSerialized(this.evenRowForeColor);}
			set {this.evenRowForeColor = JcSerializer.ColorDeserialized(value);}
		}
		
		[Category("Grids")]
		[Description("Hintergrundfarbe aktive Zeile")]
		[XmlIgnore]
		public Color HighlightRowBackColor
		{
			get {return this.highlightRowBackColor;}
			set {this.highlightRowBackColor = value;}
		}	

		[XmlElement(ElementName="HighlightRowBackColor")]
		public string HighlightRowBackColor_s
		{
			get {return JcSerializer.ColorSerialized(this.highlightRowBackColor);}
			set {this.highlightRowBackColor = JcSerializer.ColorDeserialized(value);}
		}
		
		[Category("Grids")]
		[Description("Vordergrundfarbe aktive Zeile")]
		[XmlIgnore]
		public Color HighlightRowForeColor
		{
			get {return this.highlightRowForeColor;}
			set {this.highlightRowForeColor = value;}
		}

		[XmlElement(ElementName="HighlightRowForeColor")]
		public string HighlightRowForeColor_s
		{
			get {return JcSerializer.ColorSerialized(this.highlightRowForeColor);}
			set {this.highlightRowForeColor = JcSerializer.ColorDeserialized(value);}
		}

		[Category("Grids")]
		[Description("Hintergrundfarbe bearbeitete Zelle")]
		[XmlIgnore]
		public Color EditorBackColor
		{
			get {return this.editorBackColor;}
			set {this.editorBackColor = value;}
		}

		[XmlElement(ElementName="EditorBackColor")]
		public string EditorBackColor_s
		{
			get {return JcSerializer.ColorSerialized(this.editorBackColor);}
			set {this.editorBackColor = JcSerializer.ColorDeserialized(value);}
		}

		[Category("Grids")]
		[Description("Hintergrundfarbe von ausgewählten Zellen")]
		[XmlIgnore]
		public Color SelectedCellsBackColor
		{
			get {return this.selectedCellsBackColor;}
			set {this.selectedCellsBackColor = value;}
		}

		[XmlElement(ElementName="SelectedCellsBackColor")]
		public string SelectedCellsBackColor_s
		{
			get {return JcSerializer.ColorSerialized(this.selectedCellsBackColor);}
			set {this.selectedCellsBackColor = JcSerializer.ColorDeserialized(value);}
		}
		#endregion			
	
		#region C1TrueDbGrid

		/// <summary>
		/// The enum is written to XML by its member name.
		/// </summary>
		[Category("Grids")]
		[Description("Hervorhebung der aktiven Zelle")]
		[XmlElement(ElementName="MarqueeStyle")]
		public MarqueeEnum MarqueeStyle
		{
			get {return this.marqueeStyle;}
			set {this.marqueeStyle = value;}
		}	

		#endregion
		#endregion
	}	
}
