using AccountingDal.Access.Interfaces;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Hesab.Forms
{
    /// <summary>
    /// The detail accounts of one account type (FRMBardashtMain, FRMHazineMain), with their balance. In select mode
    /// the chosen account is SelectedGuid; otherwise the form lists them. The form is named after its class.
    /// </summary>
    public abstract class HesabTypePickerForm : AccountPickerForm
    {
        private readonly HesabType _hesabType;

        public IMenuAccess Access { get; private set; }

        protected HesabTypePickerForm(string contextGuid, HesabType hesabType, string title, bool selectMode, IMenuAccess access)
            : base(contextGuid, title, "مانده", "")
        {
            _hesabType = hesabType;
            SelectMode = selectMode;
            Access = access;
            Name = GetType().Name;
        }

        protected override Task<IEnumerable<(Guid Guid, long Code, string Name, string Detail)>> FetchAsync(string search, CancellationToken token)
            => FetchTafsilAsync(AccountSearch.TafsilFilter(search, _hesabType), token);
    }
}
