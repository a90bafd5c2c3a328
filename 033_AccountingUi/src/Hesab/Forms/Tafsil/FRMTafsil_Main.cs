using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Hesab.Forms.Tafsil
{
    /// <summary>
    /// The detail (tafsil) accounts. With a moein guid the list holds the accounts related to that ledger account;
    /// a tafsil level (or, where none is given, the relation level One..Four) limits it to that level. The search
    /// text goes to the code where it is a number, else to the name. Select mode is on unless the caller turns it off.
    /// </summary>
    public class FRMTafsil_Main : AccountPickerForm
    {
        private readonly Guid? _moeinGuid;
        private readonly EnTafsilLevel _tafsilLevel;

        public IMenuAccess Access { get; private set; }

        public FRMTafsil_Main(string contextGuid, IMenuAccess access = null, string search = "", Guid? moeinGuid = null,
            EnMoeinTafsilRelationLevel tafsilRelationLevel = EnMoeinTafsilRelationLevel.None,
            EnTafsilLevel tafsilLevel = EnTafsilLevel.None)
            : base(contextGuid, "حسابهای تفصیلی", "مانده", search)
        {
            SelectMode = true;
            Access = access;
            _moeinGuid = moeinGuid == Guid.Empty ? null : moeinGuid;
            _tafsilLevel = tafsilLevel != EnTafsilLevel.None ? tafsilLevel : AccountSearch.TafsilLevel(tafsilRelationLevel);
            Name = "FRMTafsil_Main";
        }

        protected override Task<IEnumerable<(Guid Guid, long Code, string Name, string Detail)>> FetchAsync(string search, CancellationToken token)
            => FetchTafsilAsync(AccountSearch.TafsilFilter(search, relatedMoeinGuid: _moeinGuid, tafsilLevel: _tafsilLevel), token);
    }
}
