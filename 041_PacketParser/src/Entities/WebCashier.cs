/*
 * Holds a cashier's record as plain properties with no behaviour of its own: nullable guid
 * references paired with boolean all-access flags, identity and login fields, an optional settings
 * object, and a list of time pairs. Nothing here checks or links these values, so any rule between
 * a flag and its guid falls to the code that fills or reads these objects.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// Implements ICashier, so members that interface requires must stay here under the same names
    /// and types.
    /// </summary>
    public class WebCashier : ICashier
    {
        public Guid? BankGuid1 { get; set; }
        public Guid? BankGuid2 { get; set; }
        public Guid? BankGuid3 { get; set; }
        public Guid? BankGuid4 { get; set; }
        /// <summary>
        /// Nothing ties this flag to the four bank guids above; both can be set at once.
        /// </summary>
        public bool AllBanksAccess { get; set; }
        public Guid? SandoghGuid { get; set; }
        public bool AllSandoghsAccess { get; set; }
        public Guid? DepotGuid { get; set; }
        public bool AllDepotsAccess { get; set; }
        public bool AllVisitorAccess { get; set; }
        public Guid? VisitorGuid { get; set; }
        public Guid? CusGuid { get; set; }
        public Guid? DefaultCusGroup { get; set; }
        public short LoginAccess { get; set; }
        public Guid FareMoeinGuid { get; set; }
        public Guid? FareTafsilGuid { get; set; }
        public short Id { get; set; }
        public Guid Guid { get; set; }
        public Guid UserGuid { get; set; }
        public DateTime Modified { get; set; }
        public string Name { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Nullable, so a cashier may have no stored hash, and readers must handle null.
        /// </summary>
        public byte[]? HashedPassword { get; set; }
        public string? Description { get; set; }
        public DateTime DateM { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// Not initialized here, so it stays null until a caller assigns a list.
        /// </summary>
        public List<CashierTime> CashierTime { get; set; }
        public UserSettings? Settings { get; set; }
    }
    /// <summary>
    /// Only for WEB
    /// </summary>
    public class CashierTime
    {
        /// <summary>
        /// No check keeps DTime1 before DTime2; both are stored as given.
        /// </summary>
        public DateTime DTime1 { get; set; }
        public DateTime DTime2 { get; set; }
    }
}
