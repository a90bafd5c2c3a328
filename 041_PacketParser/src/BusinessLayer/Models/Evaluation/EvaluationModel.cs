/*
 * Header of a stock evaluation document implementing IEvaluation. It holds the sanad number and
 * state, the cashier, and the Guid and sum of each AnbarGardaniEzafe and AnbarGardaniKasr entry.
 * DateSh is derived from DateM on every read.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using Newtonsoft.Json;
using System;

namespace PacketParser.BusinessLayer.Models.Evaluation
{
    public class EvaluationModel : IEvaluation
    {
        public Guid Guid { get; set; }
        public bool Status { get; set; }
        public DateTime Modified { get; set; }
        public int Id2 { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh => Calendar.MiladiToCalture(DateM);
        public int SanadNo { get; set; }
        public SanadSt SanadSt { get; set; }
        public Guid CashierGuid { get; set; }
        public string CashierName { get; set; }
        public string Description { get; set; }
        public Guid AnbarGardaniEzafeGuid { get; set; }
        public decimal AnbarGardaniEzafeSum { get; set; }
        public Guid AnbarGardaniKasrGuid { get; set; }
        public decimal AnbarGardaniKasrSum { get; set; }
    }
}
