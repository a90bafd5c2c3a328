// Stand-in for DevComponents DotNetBar (not served by any registry): the style objects that the
// designer files fill in. They are plain settable properties; nothing is themed or rendered from them.
using System.ComponentModel;
using System.Drawing;

namespace DevComponents.DotNetBar
{
    /// <summary>A colour given either directly or as a slot of the colour scheme.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SchemeColor
    {
        public Color Color { get; set; } = Color.Empty;
        public eColorSchemePart ColorSchemePart { get; set; }
    }

    /// <summary>Box style (background, borders, corners, text placement) of a control or of one of its parts.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class BoxStyle
    {
        public string Class { get; set; } = "";
        public eCornerType CornerType { get; set; }
        public eCornerType CornerTypeTopLeft { get; set; }
        public eCornerType CornerTypeTopRight { get; set; }
        public eCornerType CornerTypeBottomLeft { get; set; }
        public eCornerType CornerTypeBottomRight { get; set; }
        public int CornerDiameter { get; set; } = 2;

        public Color BackColor { get; set; } = Color.Empty;
        public Color BackColor2 { get; set; } = Color.Empty;
        public eColorSchemePart BackColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public int BackColorGradientAngle { get; set; }
        public eGradientType BackColorGradientType { get; set; }

        public eStyleBorderType BorderTop { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public eStyleBorderType BorderLeft { get; set; }
        public eStyleBorderType BorderRight { get; set; }
        public int BorderTopWidth { get; set; }
        public int BorderBottomWidth { get; set; }
        public int BorderLeftWidth { get; set; }
        public int BorderRightWidth { get; set; }
        public Color BorderColor { get; set; } = Color.Empty;
        public Color BorderColor2 { get; set; } = Color.Empty;
        public eColorSchemePart BorderColorSchemePart { get; set; }
        public Color BorderLeftColor { get; set; } = Color.Empty;
        public Color BorderRightColor { get; set; } = Color.Empty;
        public Color BorderTopColor { get; set; } = Color.Empty;

        public Color TextColor { get; set; } = Color.Empty;
        public eColorSchemePart TextColorSchemePart { get; set; }
        public eColorSchemePart TextShadowColorSchemePart { get; set; }
        public eStyleTextAlignment TextAlignment { get; set; }
        public eStyleTextAlignment TextLineAlignment { get; set; }

        public int PaddingRight { get; set; }
    }

    /// <summary>Panel style of the older panels (PanelEx, tab panels, expandable panels).</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PanelStyle
    {
        public SchemeColor BackColor1 { get; } = new SchemeColor();
        public SchemeColor BackColor2 { get; } = new SchemeColor();
        public SchemeColor BorderColor { get; } = new SchemeColor();
        public SchemeColor ForeColor { get; } = new SchemeColor();
        public int GradientAngle { get; set; }
        public eBorderType Border { get; set; }
        public eBorderSide BorderSide { get; set; }
        public int BorderWidth { get; set; } = 1;
        public int CornerDiameter { get; set; }
        public eCornerType CornerType { get; set; } = eCornerType.Square;
        public StringAlignment Alignment { get; set; } = StringAlignment.Near;
        public eBackgroundImagePosition BackgroundImagePosition { get; set; }
    }

    /// <summary>Shape of a button.</summary>
    public abstract class ButtonShape
    {
    }

    /// <summary>Elliptical button shape.</summary>
    public class EllipticalShapeDescriptor : ButtonShape
    {
    }

    /// <summary>Shape of a button: a rounded rectangle with the given corner sizes (kept as a setting only).</summary>
    public class RoundRectangleShapeDescriptor : ButtonShape
    {
        public RoundRectangleShapeDescriptor() { }
        public RoundRectangleShapeDescriptor(int cornerSize) { }
        public RoundRectangleShapeDescriptor(int topLeft, int topRight, int bottomLeft, int bottomRight) { }
    }
}
