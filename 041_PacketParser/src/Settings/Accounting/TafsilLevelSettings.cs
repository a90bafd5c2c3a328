/*
 * Stores six GUIDs that the tafsil levels use, each falling back to a default from
 * ParentDefaults.MoeinCoding. Each getter replaces Guid.Empty with its default and writes that
 * default into the field, so the first read after construction, or after Guid.Empty is assigned,
 * fixes the value for later reads.
 */
using PacketParser.DefaultsCoding;
using System;

namespace PacketParser.Settings.Accounting
{
   public class TafsilLevelSettings
   {
      #region سطوح تفصیل
      /// <summary>
      /// The fields start as Guid.Empty, which the getters treat as unset.
      /// </summary>
      private Guid customerMoeinGuid;
      private Guid sandoghMoeinGuid;
      private Guid bankMoeinGuid;
      private Guid hazineMoeinGuid;
      private Guid bardashtMoeinGuid;
      private Guid sayerMoeinGuid;
      /// <summary>
      /// حساب بدهکاران
      /// </summary>
      public Guid CustomerMoeinGuid
      {
         get
         {
            // Example: on a new instance the first read stores CLSMoein9 and returns it; an
            // assigned non-empty GUID is returned untouched.
            if (customerMoeinGuid == Guid.Empty)
               customerMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;
            return customerMoeinGuid;
         }
         set
         {
            // Assigning Guid.Empty is accepted, and the next read substitutes the default again.
            customerMoeinGuid = value;
         }
      }
      /// <summary>
      /// حساب صندوق
      /// </summary>
      public Guid SandoghMoeinGuid
      {
         get
         {
            if (sandoghMoeinGuid == Guid.Empty)
               sandoghMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein7;
            return sandoghMoeinGuid;
         }
         set
         {
            sandoghMoeinGuid = value;
         }
      }
      /// <summary>
      /// حساب بانک
      /// </summary>
      public Guid BankMoeinGuid
      {
         get
         {
            if (bankMoeinGuid == Guid.Empty)
               bankMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein4;
            return bankMoeinGuid;
         }
         set
         {
            bankMoeinGuid = value;
         }
      }
      /// <summary>
      /// هزینه جاری
      /// </summary>
      public Guid HazineMoeinGuid
      {
         get
         {
            if (hazineMoeinGuid == Guid.Empty)
               hazineMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein11;
            return hazineMoeinGuid;
         }
         set
         {
            hazineMoeinGuid = value;
         }
      }
      /// <summary>
      /// برداشت
      /// </summary>
      public Guid BardashtMoeinGuid
      {
         get
         {
            if (bardashtMoeinGuid == Guid.Empty)
               bardashtMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein3;
            return bardashtMoeinGuid;
         }
         set
         {
            bardashtMoeinGuid = value;
         }
      }
      /// <summary>
      /// SayerMoeinGuid takes the same default, CLSMoein9, as CustomerMoeinGuid, so the two read
      /// equal until one is set.
      /// </summary>
      public Guid SayerMoeinGuid
      {
         get
         {
            if (sayerMoeinGuid == Guid.Empty)
               sayerMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;
            return sayerMoeinGuid;
         }
         set
         {
            sayerMoeinGuid = value;
         }
      }
      #endregion
   }
}
