/*
 * Gives the report layouts as raw byte arrays, each read by name from the class's resource set
 * through the ResourceManager and resourceCulture that the generated part declares. Each property
 * body runs on every read, so the lookup repeats each time and nothing is held here. Each key is
 * the property's own name, so renaming one side alone makes the read return null. A resource
 * stored as something other than a byte array throws InvalidCastException when read.
 */
namespace PrintV6.Properties
{
    /// <summary>
    /// The layouts that the balance, turnover and glasses setups (SetSti) load and the generated part of this class
    /// does not name, read from the same resource set.
    /// </summary>
    internal partial class Resources
    {
        /// <summary>
        /// A missing key gives null from GetObject, and the cast passes that null on, so a caller
        /// only finds out when it uses the bytes.
        /// </summary>
        internal static byte[] GardeshAmalkard_8cm => (byte[])ResourceManager.GetObject("GardeshAmalkard_8cm", resourceCulture);
        internal static byte[] GardeshAmalkard_A4 => (byte[])ResourceManager.GetObject("GardeshAmalkard_A4", resourceCulture);
        internal static byte[] GardeshAmalkard_A5 => (byte[])ResourceManager.GetObject("GardeshAmalkard_A5", resourceCulture);
        /// <summary>
        /// Each group from here to Glasses comes in three papers that differ only by suffix: 8cm,
        /// A4 and A5.
        /// </summary>
        internal static byte[] GardeshBank_8cm => (byte[])ResourceManager.GetObject("GardeshBank_8cm", resourceCulture);
        internal static byte[] GardeshBank_A4 => (byte[])ResourceManager.GetObject("GardeshBank_A4", resourceCulture);
        internal static byte[] GardeshBank_A5 => (byte[])ResourceManager.GetObject("GardeshBank_A5", resourceCulture);
        internal static byte[] GardeshCustTafsil_8cm => (byte[])ResourceManager.GetObject("GardeshCustTafsil_8cm", resourceCulture);
        internal static byte[] GardeshCustTafsil_A4 => (byte[])ResourceManager.GetObject("GardeshCustTafsil_A4", resourceCulture);
        internal static byte[] GardeshCustTafsil_A5 => (byte[])ResourceManager.GetObject("GardeshCustTafsil_A5", resourceCulture);
        /// <summary>
        /// A caller that picks a layout by paper needs all three suffixes present for the group, or
        /// that paper reads as null.
        /// </summary>
        internal static byte[] GardeshSandogh_8cm => (byte[])ResourceManager.GetObject("GardeshSandogh_8cm", resourceCulture);
        internal static byte[] GardeshSandogh_A4 => (byte[])ResourceManager.GetObject("GardeshSandogh_A4", resourceCulture);
        internal static byte[] GardeshSandogh_A5 => (byte[])ResourceManager.GetObject("GardeshSandogh_A5", resourceCulture);
        /// <summary>
        /// Glasses is the last three-paper group, making fifteen properties with the Gardesh
        /// groups.
        /// </summary>
        internal static byte[] Glasses_8cm => (byte[])ResourceManager.GetObject("Glasses_8cm", resourceCulture);
        internal static byte[] Glasses_A4 => (byte[])ResourceManager.GetObject("Glasses_A4", resourceCulture);
        internal static byte[] Glasses_A5 => (byte[])ResourceManager.GetObject("Glasses_A5", resourceCulture);
        /// <summary>
        /// From here on the Taraz groups have A4 layouts only, each in the variants 2, 3, 4, 6 and
        /// 8. There is no 5 or 7 and no 8cm or A5 form.
        /// </summary>
        internal static byte[] HesabKol_Taraz_2_A4 => (byte[])ResourceManager.GetObject("HesabKol_Taraz_2_A4", resourceCulture);
        internal static byte[] HesabKol_Taraz_3_A4 => (byte[])ResourceManager.GetObject("HesabKol_Taraz_3_A4", resourceCulture);
        internal static byte[] HesabKol_Taraz_4_A4 => (byte[])ResourceManager.GetObject("HesabKol_Taraz_4_A4", resourceCulture);
        internal static byte[] HesabKol_Taraz_6_A4 => (byte[])ResourceManager.GetObject("HesabKol_Taraz_6_A4", resourceCulture);
        internal static byte[] HesabKol_Taraz_8_A4 => (byte[])ResourceManager.GetObject("HesabKol_Taraz_8_A4", resourceCulture);
        /// <summary>
        /// This group repeats the same five variants as HesabKol.
        /// </summary>
        internal static byte[] HesabMoeinTafsil_Taraz_2_A4 => (byte[])ResourceManager.GetObject("HesabMoeinTafsil_Taraz_2_A4", resourceCulture);
        internal static byte[] HesabMoeinTafsil_Taraz_3_A4 => (byte[])ResourceManager.GetObject("HesabMoeinTafsil_Taraz_3_A4", resourceCulture);
        internal static byte[] HesabMoeinTafsil_Taraz_4_A4 => (byte[])ResourceManager.GetObject("HesabMoeinTafsil_Taraz_4_A4", resourceCulture);
        internal static byte[] HesabMoeinTafsil_Taraz_6_A4 => (byte[])ResourceManager.GetObject("HesabMoeinTafsil_Taraz_6_A4", resourceCulture);
        internal static byte[] HesabMoeinTafsil_Taraz_8_A4 => (byte[])ResourceManager.GetObject("HesabMoeinTafsil_Taraz_8_A4", resourceCulture);
        /// <summary>
        /// This group repeats the same five variants, again A4 only.
        /// </summary>
        internal static byte[] HesabMoein_Taraz_2_A4 => (byte[])ResourceManager.GetObject("HesabMoein_Taraz_2_A4", resourceCulture);
        internal static byte[] HesabMoein_Taraz_3_A4 => (byte[])ResourceManager.GetObject("HesabMoein_Taraz_3_A4", resourceCulture);
        internal static byte[] HesabMoein_Taraz_4_A4 => (byte[])ResourceManager.GetObject("HesabMoein_Taraz_4_A4", resourceCulture);
        internal static byte[] HesabMoein_Taraz_6_A4 => (byte[])ResourceManager.GetObject("HesabMoein_Taraz_6_A4", resourceCulture);
        internal static byte[] HesabMoein_Taraz_8_A4 => (byte[])ResourceManager.GetObject("HesabMoein_Taraz_8_A4", resourceCulture);
        /// <summary>
        /// This group repeats the same five variants.
        /// </summary>
        internal static byte[] HesabTafsil_Taraz_2_A4 => (byte[])ResourceManager.GetObject("HesabTafsil_Taraz_2_A4", resourceCulture);
        internal static byte[] HesabTafsil_Taraz_3_A4 => (byte[])ResourceManager.GetObject("HesabTafsil_Taraz_3_A4", resourceCulture);
        internal static byte[] HesabTafsil_Taraz_4_A4 => (byte[])ResourceManager.GetObject("HesabTafsil_Taraz_4_A4", resourceCulture);
        internal static byte[] HesabTafsil_Taraz_6_A4 => (byte[])ResourceManager.GetObject("HesabTafsil_Taraz_6_A4", resourceCulture);
        /// <summary>
        /// This is the last of four Taraz groups of five properties each, twenty in all, which
        /// brings this part of the class to thirty-five layouts.
        /// </summary>
        internal static byte[] HesabTafsil_Taraz_8_A4 => (byte[])ResourceManager.GetObject("HesabTafsil_Taraz_8_A4", resourceCulture);
    }
}
