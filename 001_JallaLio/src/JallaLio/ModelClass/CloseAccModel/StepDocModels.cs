/*
 * Gathers ModelSubHesab rows in TotalList, each carrying account codes, amounts, a date, state
 * values and flags. A row can turn its codes into a Reference.
 */
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;

namespace JallaLio.ModelClass.CloseAccModel
{
    public class StepDocModels
    {
        public class ModelSubHesab
        {
            public long Kol { get; set; }
            public long Moein { get; set; }
            public long Taf { get; set; }
            public long Bed { get; set; }
            public long Bes { get; set; }
            public string Description { get; set; }
            public double Tankhah{ get; set; }
            public DateTime date { get; set; }
            public int TypeState { get; set; }
            public int Fk { get; set; }
            public int VamCode { get; set; }
            public int Hs { get; set; }
            public bool MoneyType { get; set; }
            /// <summary>
            /// Builds a new Reference on every read, with ShMoein fixed at 0; for example Kol 1,
            /// Moein 2, Taf 3 gives Kol 1, Moein 2, TafsiliAcc 3.
            /// </summary>
            public Reference GetReference
            {
                get
                {
                    var r = new Reference
                    {
                        Kol = Kol,
                        Moein = Moein,
                        TafsiliAcc = Taf,
                        ShMoein = 0

                    };

                    return r;
                }
            }
        }
        /// <summary>
        /// Starts as an empty list, so callers can add rows without a null check.
        /// </summary>
        public List<ModelSubHesab> TotalList { get; set; } = new List<ModelSubHesab>();

    }
        
}
