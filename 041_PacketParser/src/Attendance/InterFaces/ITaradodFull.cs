/*
 * Describes one person's summary row for a Year and Month, both held as strings, with a
 * DateMin–DateMax range, PersonId, CodeTafsil and FullName. The rest are short counts and int
 * sums. Every member is settable except SumWorkMission.
 */
using System;

namespace PacketParser.Attendance.InterFaces
{
    public interface ITaradodFull
    {
        string Year { get; set; }
        string Month { get; set; }
        int SumKarkerd { get; set; }
        int SumMoazzafi { get; set; }
        short CountKarkerd { get; set; }
        /// <summary>
        /// SumKasrkar sits beside separate Begin, Mid and End parts, and SumEzafekar is split the
        /// same way; nothing in the interface makes the parts add up to the total.
        /// </summary>
        int SumKasrkar { get; set; }
        int SumKasrkarBegin { get; set; }
        int SumKasrkarMid { get; set; }
        int SumKasrkarEnd { get; set; }
        int SumEzafekar { get; set; }
        int SumEzafekarBegin { get; set; }
        int SumEzafekarMid { get; set; }
        int SumEzafekarEnd { get; set; }
        /// <summary>
        /// The Morakhasi counts are all shorts: without salary, with salary, total, Estelaji and
        /// Estehghaghi.
        /// </summary>
        short CountMorakhasiNotSalary { get; set; }
        short CountMorakhasiWithSalary { get; set; }
        short CountMorakhasi { get; set; }
        short CountMorakhasiEstelaji { get; set; }
        short CountMorakhasiEstehghaghi { get; set; }
        short MissionDaily { get; set; }
        short JarimeRoz { get; set; }
        short CountDelayBeginShift { get; set; }
        short CountGheybat { get; set; }
        int GheybatMin { get; set; }
        int SumGheybatMin { get; set; }
        short CountTatil { get; set; }
        short CountNaghes { get; set; }
        short Countshift { get; set; }
        int Sumshift { get; set; }
        DateTime DateMin { get; set; }
        DateTime DateMax { get; set; }
        int PersonId { get; set; }
        long CodeTafsil { get; set; }
        string FullName { get; set; }
        short CountWorkdayHoghogh { get; set; }
        short CountWorkdayBime { get; set; }
        short CountWorkdayMaliyat { get; set; }
        int SumWorkVacation { get; set; }
        /// <summary>
        /// Getter only, so callers can read this sum but never assign it through the interface.
        /// </summary>
        int SumWorkMission { get; }
        int SumWorkNightWork { get; set; }
        int SumNobatKari1 { get; set; }
        int SumNobatKari2 { get; set; }
        int SumNobatKari3 { get; set; }
        int SumFriDayWork { get; set; }
        int SumTatilDayWork { get; set; }
        int SumJarimeRoz { get; set; }
    }
}
