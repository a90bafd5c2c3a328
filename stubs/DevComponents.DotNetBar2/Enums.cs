// Stand-in for DevComponents DotNetBar (not served by any registry): the enumerations its callers name,
// with the members they use. Numbers follow the casts found in the callers ((eCornerType)2 is Rounded, ...).
using System;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eDotNetBarStyle
    {
        VS2005 = 2,
        Office2003 = 3,
        Office2007 = 4,
        Windows7 = 5,
        Office2010 = 6,
        VS2010 = 7,
        StyleManagerControlled = 9,
        Office2013 = 10,
        OfficeMobile2014 = 11,
    }

    public enum eCornerType { Square = 1, Rounded = 2, Diagonal = 3, Round = 4 }

    public enum eStyleBorderType { Solid = 1 }

    public enum eBorderType { None = 0, SingleLine = 1, DoubleLine = 2, Etched = 3, RaisedInner = 4 }

    [Flags]
    public enum eBorderSide { Left = 1, Right = 2, Bottom = 8 }

    public enum eStyleTextAlignment { Near = 0, Center = 1, Far = 2 }

    public enum eGradientType { Radial = 1 }

    public enum eBackgroundImagePosition { Tile = 8 }

    public enum eButtonColor
    {
        Flat, Blue, BlueOrb, BlueWithBackground, Magenta, MagentaWithBackground,
        Office2007WithBackground, Orange, OrangeWithBackground, Yellow,
    }

    public enum eButtonTextAlignment { Center = 0, Left = 1, Right = 2 }

    public enum eButtonStyle { ImageAndText = 2 }

    public enum eButtonImageListSelection { Large = 3 }

    public enum eImagePosition { Left = 0, Right = 1, Top = 2 }

    public enum eTitleImagePosition { Left = 0, Center = 1, Right = 2 }

    public enum eTabLayoutType { FixedWithNavigationBox = 1, MultiLineWithNavigationBox = 3 }

    public enum eSuperTabLayoutType { MultiLineFit = 3 }

    public enum eTooltipColor { Default = 0, Green = 3 }

    public enum eOrientation { Horizontal = 0, Vertical = 1 }

    public enum eToastGlowColor { Red = 1, Green = 3 }

    public enum eToastPosition { TopCenter = 1, MiddleCenter = 4 }

    /// <summary>Colour slots of the colour scheme; the stand-in keeps the choice and draws with system colours.</summary>
    public enum eColorSchemePart
    {
        BarBackground = 1,
        BarBackground2 = 2,
        BarDockedBorder = 3,
        BarText = 4,
        ItemBorder = 10,
        ItemPressedBackground = 20,
        ItemPressedBackground2 = 21,
        ItemText = 30,
        Window = 40,
        PanelBackground = 51,
        PanelBackground2 = 52,
        PanelBorder = 53,
        PanelText = 54,
    }

    /// <summary>Keyboard shortcuts; each value is the matching <see cref="Keys"/> value, so callers may cast key combinations to it.</summary>
    public enum eShortcut
    {
        F5 = Keys.F5,
    }

    /// <summary>Buttons of a task dialog.</summary>
    [Flags]
    public enum TaskDialogButton { OK = 1 }
}
