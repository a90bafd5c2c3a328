/*
 * Builds two installments and checks that the calculator's Calculate_VajheEltezam sums a daily
 * penalty over the days left until each one falls due.
 */
using System;
using System.Collections.Generic;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Accounting.Aghsat.Calculator;
using Xunit;

namespace EntityCache.Tests
{
    public class AghsatCalculatorTests
    {
        [Fact]
        public void ThePenaltyOfEveryInstallmentStillToFallDueIsAdded()
        {
            var contextGuid = Guid.NewGuid().ToString();
            // Today is set to noon and each due date adds another 12 hours, so the due dates fall
            // at midnight 10.5 and 20.5 days ahead. The expected 30,000 counts them as 10 and 20
            // days.
            var today = DateTime.Now.Date.AddHours(12);
            var aghsat = new List<AghsatMBusiness>
            {
                new AghsatMBusiness(contextGuid) { DateSarResid = today.AddDays(10).AddHours(12) },
                new AghsatMBusiness(contextGuid) { DateSarResid = today.AddDays(20).AddHours(12) },
            };

            // 10 and 20 days ahead at 1,000 a day.
            Assert.Equal(30000m, new AghsatCalculator(contextGuid, aghsat).Calculate_VajheEltezam(1000m));
        }
    }
}
