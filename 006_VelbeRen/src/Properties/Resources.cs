/*
 * Supplies brand texts and images through static read-only properties, each computed again on
 * every read rather than stored. The text properties return fixed strings, which the accounting
 * texts later run through token replacement. Every image property hands back a new bitmap from the
 * one shared helper.
 */
using System.Drawing;

namespace WeltaTix.Properties
{
    /// <summary>
    /// The brand resources that TextResourceManagement and ImageResourceManagement read. No .resx is in
    /// the tree: each image is a blank placeholder, the brand record is an empty JSON object (so
    /// TextBrandResourceManagement keeps its defaults) and the language texts are empty.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Each call allocates a new 16 by 16 pixel bitmap, fully transparent in the default 32-bit
        /// ARGB format. Bitmap is disposable, so whoever reads an image property owns that instance
        /// and should dispose it. Two reads of the same property, such as Logo_Main twice, give two
        /// separate objects.
        /// </summary>
        private static Bitmap Blank() => new Bitmap(16, 16);

        /// <summary>
        /// A JSON object literal with no members, so a reader parsing it finds no keys at all.
        /// </summary>
        internal static string TextBrandResourceManagement => "{}";
        internal static string LanguageFarsi => "";
        internal static string LanguageArabic => "";
        /// <summary>
        /// TextResourceManagement.Brand replaces [CompanyName] and [Address] in this text, and
        /// replacing in an empty string gives an empty string. TextLanguagePersianAccounting and
        /// the three accounting texts below therefore come out empty as well.
        /// </summary>
        internal static string LanguagePersianAccounting => "";
        internal static string LanguageEnglishNewAccounting => "";
        internal static string LanguageRussianAccounting => "";
        internal static string LanguageGeorgianAccounting => "";

        internal static Bitmap BackGround_Green => Blank();
        internal static Bitmap BackGround_Topha => Blank();
        internal static Bitmap Back_Mokab => Blank();
        internal static Bitmap Back_Scale => Blank();
        internal static Bitmap CallUS => Blank();
        internal static Bitmap CheckPrint => Blank();
        internal static Bitmap CheckPrint_Back1 => Blank();
        internal static Bitmap CheckPrint_Back2 => Blank();
        internal static Bitmap CheckPrint_Back3 => Blank();
        internal static Bitmap Device2815 => Blank();
        internal static Bitmap Device302 => Blank();
        internal static Bitmap Device395 => Blank();
        internal static Bitmap Device586 => Blank();
        internal static Bitmap Device620 => Blank();
        internal static Bitmap Devices => Blank();
        internal static Bitmap NP290 => Blank();
        internal static Bitmap NP770 => Blank();
        internal static Bitmap FensaNex => Blank();
        internal static Bitmap Hozor_AboutUs => Blank();
        internal static Bitmap Hozor_Back1 => Blank();
        internal static Bitmap Hozor_Back2 => Blank();
        internal static Bitmap Hozor_Back3 => Blank();
        internal static Bitmap Hozor_Location => Blank();
        internal static Bitmap LoginLogo => Blank();
        internal static Bitmap Logo1 => Blank();
        internal static Bitmap LogoWizard => Blank();
        internal static Bitmap Logo_Main => Blank();
        internal static Bitmap Main => Blank();
        internal static Bitmap Payamak_About => Blank();
        internal static Bitmap Payamak_Splash => Blank();
        internal static Bitmap Pos2PC => Blank();
        internal static Bitmap RunAdmin => Blank();
        internal static Bitmap RunAdmin_Hozor => Blank();
        internal static Bitmap about_US => Blank();
        internal static Bitmap bjSource => Blank();
        internal static Bitmap bjSource2 => Blank();
        internal static Bitmap logo => Blank();
    }
}
