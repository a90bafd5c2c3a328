/*
 * Holds one person's result for a period: start and end dates in DateTime and string form, minutes
 * and prices for each kind of worked or missed time, totals, day counts and a list of
 * WebAttFishDetail rows. No member computes anything; every figure, including the Sum* totals, is
 * stored exactly as the caller sets it.
 */
using System;
using System.Collections.Generic;

namespace PacketParser.Entities.Attendance
{
   public  class WebAttFish
    {
        /// <summary>
        /// ListFishDetails has no initializer, so it is null until assigned and callers must check
        /// before iterating.
        /// </summary>
        public List<WebAttFishDetail> ListFishDetails { get; set; }
        public int Id { get; set; }
        public int PersonId { get; set; }
        public int FishNo { get; set; }
        /// <summary>
        /// DateStartM/DateStartSh and DateEndM/DateEndSh are independent pairs; nothing here
        /// derives the string from the DateTime.
        /// </summary>
        public DateTime DateStartM { get; set; }
        public string DateStartSh { get; set; }
        public DateTime DateEndM { get; set; }
        public string DateEndSh { get; set; }
        public string Description { get; set; }
        public short St { get; set; }
        public short VacationST { get; set; }
        /// <summary>
        /// Minute fields are int and price fields decimal, paired by name, for example EzafeMin1
        /// with EzafePrice1; the class does not tie a price to its minutes.
        /// </summary>
        public int KarkerdMin { get; set; }
        public decimal KarkerdPrice { get; set; }
        public int EzafeMin { get; set; }
        public decimal EzafePrice { get; set; }
        /// <summary>
        /// EzafeMin/EzafePrice sit alongside the numbered tiers 1 to 3, as KasrMin/KasrPrice do
        /// further down.
        /// </summary>
        public int EzafeMin1 { get; set; }
        public decimal EzafePrice1 { get; set; }
        public int EzafeMin2 { get; set; }
        public decimal EzafePrice2 { get; set; }
        public int EzafeMin3 { get; set; }
        public decimal EzafePrice3 { get; set; }
        public int ShabMin { get; set; }
        public decimal ShabPrice { get; set; }
        public int NobatMin1 { get; set; }
        public int NobatMin2 { get; set; }
        public int NobatMin3 { get; set; }
        public decimal NobatPrice1 { get; set; }
        public decimal NobatPrice2 { get; set; }
        public decimal NobatPrice3 { get; set; }
        public int JomeMin { get; set; }
        public int TatilMin { get; set; }
        public int Mozafimin { get; set; }
        public int JarimeRoz { get; set; }
        public decimal JomePrice { get; set; }
        public decimal TatilPrice { get; set; }
        public decimal JarimePrice { get; set; }
        public int VacationMin { get; set; }
        public decimal VacationPrice { get; set; }
        /// <summary>
        /// VacationRemind is a double while VacationMin and VacationMinUsed are whole minutes, so
        /// the remaining amount can hold fractions.
        /// </summary>
        public double VacationRemind { get; set; }
        public int VacationMinUsed { get; set; }
        public int GheybatRoze { get; set; }
        public int GheybatMin { get; set; }
        public decimal GheybatPrice { get; set; }
        /// <summary>
        /// MissionRoz is a double, allowing fractional days, unlike the int day counts beside it.
        /// </summary>
        public double MissionRoz { get; set; }
        public decimal MissionPrice { get; set; }
        public int KasrMin { get; set; }
        public decimal KasrPrice { get; set; }
        public int KasrMin1 { get; set; }
        public decimal KasrPrice1 { get; set; }
        public int KasrMin2 { get; set; }
        public decimal KasrPrice2 { get; set; }
        public int KasrMin3 { get; set; }
        public decimal KasrPrice3 { get; set; }
        public short IsPrint { get; set; }
        public decimal SumKarkerd { get; set; }
        public decimal SumEzafehKar1 { get; set; }
        public decimal SumEzafehKar2 { get; set; }
        public decimal SumEzafehKar3 { get; set; }
        public decimal SumShabKar { get; set; }
        public decimal SumVacation { get; set; }
        public decimal SumVacationRemind { get; set; }
        public decimal SumNobatKar { get; set; }
        public decimal AVGNobatKary { get; set; }
        public decimal SumJomeKary { get; set; }
        public decimal SumKasrKar1 { get; set; }
        public decimal SumKasrKar2 { get; set; }
        public decimal SumKasrKar3 { get; set; }
        public decimal SumGheybat { get; set; }
        public decimal SumMission { get; set; }
        public decimal SumTotalKarkard { get; set; }
        public decimal SumMazaya { get; set; }
        public decimal SumKosorat { get; set; }
        public decimal SumKhales { get; set; }
        /// <summary>
        /// Count* fields are short, holding values up to 32767.
        /// </summary>
        public short CountKarKerd { get; set; }
        public short CountKarKerdBime { get; set; }
        public short CountKarKerdMaliat { get; set; }
        public short CountDaysOfMonth { get; set; }
        public short CountShift { get; set; }
        public short CountVacationWithHoghogh { get; set; }
        public short CountVacationNotHoghogh { get; set; }
        public short CountMorakhasi { get; set; }
        public short CountGheybat { get; set; }
        public short CountNaghes { get; set; }
        public short CountTatil { get; set; }
        /// <summary>
        /// Obsolete with the error flag set, so any source use of JsonFishDet fails to compile; the
        /// message points to the list instead.
        /// </summary>
        [Obsolete("Use List", true)]
        public string JsonFishDet { get; set; }
        public DateTime SodourDate { get; set; }
    }
}
