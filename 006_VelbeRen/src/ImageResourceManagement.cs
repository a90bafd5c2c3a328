/*
 * Exposes the application's embedded bitmap resources through one static class, so callers reach
 * images by these property names instead of going to Properties.Resources directly. Every property
 * is a read-only pass-through getter with no caching, state or checks of its own. Each read
 * returns whatever the matching Properties.Resources accessor returns. The public names do not
 * always match the resource names character for character, so a renamed or removed resource breaks
 * the build at the line that forwards to it.
 */
using System.Drawing;

namespace WeltaTix
{
    /// <summary>
    /// Static, so it has no instances; members are reached as ImageResourceManagement.Name.
    /// </summary>
    public static class ImageResourceManagement
    {
        /// <summary>
        /// The public name and the resource key differ in case here (AboutUs forwards to about_US),
        /// so trace an image back to its resource by the right-hand side.
        /// </summary>
        public static Bitmap AboutUs
        {
            get => Properties.Resources.about_US;
        }
        public static Bitmap Back_Scale
        {
            get => Properties.Resources.Back_Scale;
        }
        public static Bitmap Back_Mokab
        {
            get => Properties.Resources.Back_Mokab;
        }
        public static Bitmap Background_Green
        {
            get => Properties.Resources.BackGround_Green;
        }
        public static Bitmap Background_Topha
        {
            get => Properties.Resources.BackGround_Topha;
        }
        public static Bitmap FensaNex
        {
            get => Properties.Resources.FensaNex;
        }
        /// <summary>
        /// From here on the getters use expression-bodied syntax, which behaves the same as the
        /// block getters above.
        /// </summary>
        public static Bitmap BJSource => Properties.Resources.bjSource;
        public static Bitmap BJSource2 => Properties.Resources.bjSource2;
        public static Bitmap CallUs => Properties.Resources.CallUS;
        public static Bitmap LoginLogo => Properties.Resources.LoginLogo;
        public static Bitmap LogoMain => Properties.Resources.Logo_Main;
        public static Bitmap Logo1 => Properties.Resources.Logo1;
        public static Bitmap LogoWizard => Properties.Resources.LogoWizard;
        public static Bitmap Logo => Properties.Resources.logo;
        public static Bitmap Pos2PC => Properties.Resources.Pos2PC;
        public static Bitmap Main => Properties.Resources.Main;
        public static Bitmap CheckPrint_Back1 => Properties.Resources.CheckPrint_Back1;
        public static Bitmap CheckPrint_Back2 => Properties.Resources.CheckPrint_Back2;
        public static Bitmap CheckPrint_Back3 => Properties.Resources.CheckPrint_Back3;
        public static Bitmap CheckPrint => Properties.Resources.CheckPrint;
        public static Bitmap RunAdmin => Properties.Resources.RunAdmin;
        public static Bitmap RunAdmin_Hozor => Properties.Resources.RunAdmin_Hozor;
        public static Bitmap Payamak_About => Properties.Resources.Payamak_About;
        public static Bitmap Payamak_Splash => Properties.Resources.Payamak_Splash;
        /// <summary>
        /// Cased differently from its resource, Hozor_AboutUs.
        /// </summary>
        public static Bitmap Hozor_AboutUS => Properties.Resources.Hozor_AboutUs;
        public static Bitmap Hozor_Back1 => Properties.Resources.Hozor_Back1;
        public static Bitmap Hozor_Back2 => Properties.Resources.Hozor_Back2;
        public static Bitmap Hozor_Back3 => Properties.Resources.Hozor_Back3;
        public static Bitmap Hozor_Location => Properties.Resources.Hozor_Location;
        /// <summary>
        /// Each number-suffixed device name forwards to the resource with the same name.
        /// </summary>
        public static Bitmap Device395 => Properties.Resources.Device395;
        public static Bitmap Device2815 => Properties.Resources.Device2815;
        public static Bitmap Device586 => Properties.Resources.Device586;
        public static Bitmap Device620 => Properties.Resources.Device620;
        public static Bitmap Device302 => Properties.Resources.Device302;
        public static Bitmap Devices => Properties.Resources.Devices;
        public static Bitmap NP290 => Properties.Resources.NP290;
        public static Bitmap NP770 => Properties.Resources.NP770;
    }
}
