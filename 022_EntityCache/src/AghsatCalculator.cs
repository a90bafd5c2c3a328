/*
 * Sums, over a stored installment list, the whole days left until each due date times a
 * caller-given rate, measured from the current clock.
 */
using System;
using System.Collections.Generic;
using EntityCache.Business.Accounting.Aghsat;
using PacketParser.Entities.Interfaces;
namespace EntityCache.Business.Accounting.Aghsat .Calculator {
   public class AghsatCalculator:IAghsatBusiness,IHasContext {
        private readonly List<AghsatMBusiness> _aghsat;
        public string ContextGuid {get;private set;}

        /// <summary>
        /// The list is kept by reference, so later caller changes alter what is summed.
        /// </summary>
        public AghsatCalculator(string contextGuid, List<AghsatMBusiness> aghsat) {
            ContextGuid = contextGuid;
            _aghsat = aghsat;
        }

        public decimal Calculate_VajheEltezam(decimal vajheltezam){
            decimal due_Date_Interval,jarimeh;
            due_Date_Interval = 0;
            jarimeh = 0;
            _aghsat.ForEach(item => {
                // Days drops partial days: due in 3 days 5 hours at rate 2 adds 6; due dates today
                // or past add nothing.
                due_Date_Interval = item.DateSarResid.Subtract(DateTime.Now).Days;
                if (due_Date_Interval > 0){
                    // Each qualifying installment adds to the result; empty list returns 0.
                    jarimeh += due_Date_Interval*vajheltezam;
                }
            });
            return jarimeh;
        }
    }
}
