/*
 * Defines a fixed palette of twelve background and foreground colour pairs and a set of constant
 * action code strings. ColorHolder builds the whole palette in its constructor as ColorManager
 * entries, each holding a background, a foreground and a position number that cannot change after
 * construction. InvoiceOrderActionModel exposes its codes as static getters, so no instance is
 * needed to read them. The types share no state.
 */
using Serilog;
using System.Drawing;

namespace PacketParser.BusinessLayer
{
    /// <summary>
    /// Holds the palette as a list created once per instance; the list reference has a private
    /// setter, so callers cannot replace it.
    /// </summary>
    public class ColorHolder
    {
        public System.Collections.Generic.List<ColorManager> ColorList { get; private set; }
        public ColorHolder()
        {
            try
            {
                // Ordinals run 1 to 12 in list order, so the entry at index i has Ordinal i + 1.
                // The first seven entries use black text and the last five use white text.
                ColorList = new System.Collections.Generic.List<ColorManager>()
                                                              {
                new ColorManager(Color.FromArgb(229,225,218), Color.Black,1),
                new ColorManager(Color.FromArgb(255,229,229), Color.Black,2),
                new ColorManager(Color.FromArgb(255,207,129), Color.Black,3),
                new ColorManager(Color.FromArgb(217,237,191), Color.Black,4),
                new ColorManager(Color.FromArgb(220,242,241), Color.Black,5),
                new ColorManager(Color.FromArgb(241,228,195), Color.Black,6),
                new ColorManager(Color.FromArgb(243,204,243), Color.Black,7),
                new ColorManager(Color.FromArgb(134,10,53), Color.White,8),
                new ColorManager(Color.FromArgb(22,72,99), Color.White,9),
                new ColorManager(Color.FromArgb(79,111,82), Color.White,10),
                new ColorManager(Color.FromArgb(199,0,57), Color.White,11),
                new ColorManager(Color.FromArgb(102,37,73), Color.White,12)
              };
            }
            catch (System.Exception ex)
            {
                // If building the list throws, the error is logged with an empty message and
                // ColorList stays null.
                Log.Error(ex, "");
            }
        }
    }

    /// <summary>
    /// Pairs a background colour with a foreground colour and a position number. All three are set
    /// once in the constructor because the setters are private.
    /// </summary>
    public class ColorManager
    {
        public Color BackColor { get; private set; }
        public Color ForeColor { get; private set; }
        public short Ordinal { get; private set; }


        public ColorManager(Color bColor, Color fColor, short ordinal)
        {
            BackColor = bColor;
            ForeColor = fColor;
            Ordinal = ordinal;
        }
    }
    /// <summary>
    /// Each getter returns the same literal on every call. All thirty codes are distinct
    /// 13-character strings, so an equality lookup against them matches at most one action.
    /// </summary>
    public  class InvoiceOrderActionModel
    {

        public static string Increase { get => "9920000000019"; }
        public static string Decrease { get => "9920000000026"; }
        public static string RemoveRow { get => "9920000000033"; }
        public static string CashSave { get => "9920000000040"; }
        public static string CashSaveAndPrint { get => "9920000000057"; }
        public static string Poss1 { get => "9920000000064"; }
        public static string Poss1AndPrint { get => "9920000000071"; }
        public static string Poss2 { get => "9920000000088"; }
        public static string Poss2AndPrint { get => "9920000000095"; }
        public static string Poss3 { get => "9920000000101"; }
        public static string Poss3AndPrint { get => "9920000000118"; }
        public static string Poss4 { get => "9920000000125"; }
        public static string Poss4AndPrint { get => "9920000000132"; }
        public static string Save { get => "9920000000149"; }
        public static string SaveAndPrint { get => "9920000000156"; }
        public static string NewOrder { get => "9920000000163"; }
        public static string PreviewsOrder { get => "9920000000170"; }
        public static string NextOrder { get => "9920000000187"; }
        public static string FirstOrder { get => "9920000000194"; }
        public static string LastOrder { get => "9920000000200"; }
        public static string RemoveOrder { get => "9920000000217"; }
        public static string Reserve1 { get => "9920000000224"; }
        public static string Reserve2 { get => "9920000000231"; }
        public static string Reserve3 { get => "9920000000248"; }
        public static string Reserve4 { get => "9920000000255"; }
        public static string Reserve5 { get => "9920000000262"; }
        public static string Reserve6 { get => "9920000000279"; }
        public static string Reserve7 { get => "9920000000286"; }
        public static string Reserve8 { get => "9920000000293"; }
        public static string Reserve9 { get => "9920000000309"; }
    }
   
}
