/*
 * Stores one accounting voucher header as a SQLite-net row keyed by Guid, with the voucher number,
 * SanadSt state, user and amounts.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System.Diagnostics;
using System;
using SQLite;

namespace EntityCache.Entities
{
    /// <summary>
    /// The debugger shows the private DebuggerDisplay text without quotes: "Sanad", the number from
    /// GetSanadNo, then DateSh and SanadSt.
    /// </summary>
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public class Sanad:  ISanad
    {

        public decimal Sum { get; set; } = 0;
       
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }

        public int Id { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh=>DateM.ToPersianDate();
        public string Description { get; set; }
        public bool Status {get;set;}=true;
        /// <summary>
        /// The voucher number sits in a private field behind methods; the SanadNo property exposes
        /// that field so SQLite-net stores it and it survives a reload.
        /// </summary>
        private int sanadNo;
        /// <summary>
        /// SanadNo, GetSanadNo and SetSanadNo all share the sanadNo field, so a change made through
        /// any one is seen by the other two.
        /// </summary>
        public int SanadNo { get => this.sanadNo; set => this.sanadNo = value; }
        public int GetSanadNo() => this.sanadNo;
        public void SetSanadNo(int value) => this.sanadNo = value;

        public string SanadStName => PacketParser.UtilitiesExtensions.GetDisplay(SanadSt);
        private string DebuggerDisplay => $"Sanad {GetSanadNo()} {DateSh} {SanadSt}";
        public SanadSt SanadSt { get; set; }
        public Guid UserGuid { get; set; }
        public bool IsTemp { get; set; }
        public decimal Debit { get; }
        public decimal Credit { get; }
        /// <summary>
        /// Not a column, so after a reload Source holds its default value.
        /// </summary>
        [Ignore]
        public ENSource Source { get; set; }
    }
}
