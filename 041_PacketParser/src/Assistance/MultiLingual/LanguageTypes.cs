/*
 * Lists the selectable languages as short values 0 to 8, each tagged with a KeyName attribute and
 * a PersianName attribute, so one member gives two string labels.
 */
namespace PacketParser.Assistance.MultiLingual
{
    /// <summary>
    /// A short value maps to a member only through these numbers, so renumbering a member changes
    /// which language any saved value reads as.
    /// </summary>
    public enum LanguageTypes : short
    {
        [PersianNameAttribute.PersianName("فارسی")]
        [MultiLangaugeAttribute.KeyName("Farsi")]
        Farsi = 0,

        [MultiLangaugeAttribute.KeyName("Arbic")]
        [PersianNameAttribute.PersianName("العربی")]
        Arbic = 1,
        [MultiLangaugeAttribute.KeyName("English")]
        [PersianNameAttribute.PersianName("English")]
        English = 2,
        [MultiLangaugeAttribute.KeyName("Spanish")]
        [PersianNameAttribute.PersianName("Spanish")]
        Spanish = 3,

        [MultiLangaugeAttribute.KeyName("Turkish")]
        [PersianNameAttribute.PersianName("Turkish")]
        Turkish = 4,



        /// <summary>
        /// KeyName and PersianName spell this member differently, so a lookup must match the exact
        /// string of the attribute it reads.
        /// </summary>
        [MultiLangaugeAttribute.KeyName("EnterNational")]
        [PersianNameAttribute.PersianName("InterNational")]
        EnterNational= 5,
        // Languages of the accounting language switch (021's LanguageTranslatManagment).
        [MultiLangaugeAttribute.KeyName("Russian")]
        [PersianNameAttribute.PersianName("Russian")]
        Russian = 6,
        [MultiLangaugeAttribute.KeyName("Georgian")]
        [PersianNameAttribute.PersianName("Georgian")]
        Georgian = 7,
        // The time-attendance main window's language switch (049 FrmMain) leaves it as it stands, as Turkish.
        [MultiLangaugeAttribute.KeyName("Kurdish")]
        [PersianNameAttribute.PersianName("کوردی")]
        Kurdish = 8


    }
}
