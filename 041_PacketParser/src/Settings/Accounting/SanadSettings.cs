using System;
using System.ComponentModel;

namespace PacketParser.Settings.Accounting
{
   /// <summary>
   /// Code lengths for each account level, stored as short: group 2, kol 4, moein 7 and tafsil 6 by
   /// default.
   /// </summary>
   public class SanadSettings
   {
      /// <summary>
      /// حسابداری 1400
      /// </summary>
      [DefaultValue((short)2)]
      public short GroupLen { get; set; } = 2;
      /// <summary>
      /// حسابداری 1400
      /// </summary>
      [DefaultValue((short)4)]
      public short KolLen { get; set; } = 4;
      /// <summary>
      /// حسابداری 1400
      /// </summary>
      [DefaultValue((short)7)]
      public short MoeinLen { get; set; } = 7;
      /// <summary>
      /// حسابداری 1400
      /// </summary>
      [DefaultValue((short)6)]
      public short TafsilLen { get; set; } = 6;
      /// <summary>
      /// حسابداری 1400
      /// </summary>
      [DefaultValue(true)]
      public bool MoeinNotGroupTafsil { get; set; } = true;

      /// <summary>
      /// روش حسابداری: which rebuild of the schema the main window runs.
      /// </summary>
      public CalculationMethod Method { get; set; } = CalculationMethod.IranianSchool;


      /// <summary>
      /// [کنساله ][in advanced settings][حسابداری 1400]
      /// removed, but needed for json data for old clients
      /// </summary>
      [Obsolete("removed, but needed for json data for old clients", false)]
      public DateTime StartMaliYearDate { get; set; } = Calendar.ShamsiToMiladi($"{Calendar.MiladiToShamsi(DateTime.Now).Substring(0, 4)}/01/01");
      /// <summary>
      /// [کنساله ][in advanced settings][حسابداری 1400]
      /// removed, but needed for json data for old clients
      /// </summary>
      [Obsolete("removed, but needed for json data for old clients", false)]
      public DateTime EndMaliYearDate { get; set; } = Calendar.ShamsiToMiladi($"{Calendar.MiladiToShamsi(DateTime.Now).Substring(0, 4)}/12/{Calendar.EndDayOfMonth(12, Utilities.ParseToShort(Calendar.MiladiToShamsi(DateTime.Now).Substring(0, 4)))}");
   }
}
