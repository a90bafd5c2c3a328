/*
 * Holds one row's description, ledger codes and amounts, and MapAsync turns them into a new detail
 * line appended to the given master document. Set the properties before calling MapAsync, because
 * they are read once when the line is built.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading.Tasks;

namespace AccountingDal.Sanad
{
    public class Excel_Sanad
    {
        public async Task MapAsync(string contextGuid, SanadBusiness master)
        {
            if (master == null)
            {
                throw new NullReferenceException(nameof(master));
            }
            try
            {
                // The line's ordinal comes from master.NextOrdinal(), and it gets a fresh Guid and
                // the current local time.
                Sanad_DetBusiness a = new(contextGuid, EnSystem.Financial, master.Guid, Document.Sanad, master.NextOrdinal())
                {
                    ContextGuid = contextGuid,
                    AsGuid = master.Guid,
                    AsType = Document.Sanad,
                    Credit = Credit,
                    Debit = Debit,
                    Guid = Guid.NewGuid(),
                    Modified = DateTime.Now,
                    RowDesc = Desc,
                    Status = true,
                    CodeMoeinForUi = CodeMoein,
                    CodeTafsilForUi = CodeTafsil
                };
                await master.AddToListSanadAsync(a, EnSystem.Accounting);
            }
            catch (Exception ex)
            {
                // Logs with an empty message, then rethrows so the caller still sees the original
                // failure.
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// The strings default to empty rather than null, so an unset property reaches the detail
        /// line as empty text.
        /// </summary>
        public string Desc { get; set; } = "";
        public string CodeMoein { get; set; } = "";
        public string CodeTafsil { get; set; } = "";
        /// <summary>
        /// Debit and Credit default to zero and are copied as given, with no check that only one of
        /// them is set.
        /// </summary>
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
    }
}
