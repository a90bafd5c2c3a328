/*
 * Tests the contract object's Accept-time validation and its pay-line list without SQL Server. A
 * helper builds contracts with a fixed salary of 100. The first test counts the warnings
 * CheckValidationAsync returns for missing ids and for reversed dates. The second test adds and
 * removes detail lines and follows how the hourly pay figure moves with them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using Xunit;

namespace TimeAttendanceUI.Tests
{
    /// <summary>The contract window's jobs that need no SQL Server: its rules on Accept and its pay lines.</summary>
    public class ContractWindowTests
    {
        private static GharardadNew Contract(int personId, short companyId, DateTime start, DateTime end) =>
            new GharardadNew { PersonId = personId, CompanyId = companyId, DateStartM = start, DateFinishM = end, SalaryPrice = 100 };

        [Fact]
        public void AcceptWarnsOfAMissingPersonOrCompanyAndOfAnEndBeforeTheStart()
        {
            var start = new DateTime(2026, 3, 21);
            // The async check is awaited with .Result and a default cancellation token. A person
            // id of 0 and a company id of 0 each give one warning, two in all.
            var none = Contract(0, 0, start, start.AddYears(1)).CheckValidationAsync(default).Result;
            Assert.Equal(2, none.WarningList.Count);
            // An end one day before the start gives a single warning. An end equal to the start
            // gives none, so only a strictly earlier end is flagged.
            var reversed = Contract(5, 1, start, start.AddDays(-1)).CheckValidationAsync(default).Result;
            Assert.Single(reversed.WarningList);
            Assert.False(Contract(5, 1, start, start).CheckValidationAsync(default).Result.HasWarning);
        }

        [Fact]
        public void AnAccountsLineStandsOnceAndSeniorityRaisesTheHourlyPay()
        {
            var contract = Contract(5, 1, DateTime.Today, DateTime.Today.AddYears(1));
            // The detail list is set to an empty list before any AddToList call.
            contract.SalaryPrice = 7330 * 30;
            contract.ListGharardadDet = new List<GharardadDetNew>();
            // This baseline hourly figure is taken before any detail line exists.
            var hour = contract.SalaryOneHourWithBaseSanavat;
            // Account 4 is added twice but must stand once, holding the later value, which equals
            // the salary. Account -1 is added twice and kept twice, so the one-line-per-account
            // rule does not apply to -1.
            contract.AddToList(new GharardadDetNew("") { HesabId = 4, nValue = 1000 });
            contract.AddToList(new GharardadDetNew("") { HesabId = 4, nValue = 7330 * 30 });
            contract.AddToList(new GharardadDetNew("") { HesabId = -1 });
            contract.AddToList(new GharardadDetNew("") { HesabId = -1 });
            Assert.Equal(new[] { 4, -1, -1 }, contract.ListGharardadDet.Select(q => q.HesabId));
            // With an account 4 line equal to the salary, the seniority-based hourly pay doubles,
            // compared to two decimal places.
            Assert.Equal(hour * 2, contract.SalaryOneHourWithBaseSanavat, 2);
            // Index 0 holds the account 4 line. Removing it must make GetHesabId(4) return null
            // and bring the hourly pay back to its baseline.
            contract.RemoveAt(0);
            Assert.Null(contract.GetHesabId(4));
            Assert.Equal(hour, contract.SalaryOneHourWithBaseSanavat);
        }
    }
}
