using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;

namespace AccountingUi.Assistance
{
    /// <summary>The code a form's provider gives a new record.</summary>
    public class FormCodeInfo
    {
        public long Code { get; set; }
    }

    /// <summary>Gives a form the code of its next new record.</summary>
    public interface IFormCodeService
    {
        Task<FormCodeInfo> GetNewFormCodeAsync(CancellationToken token = default);
    }

    /// <summary>The person window's code provider: the next free person code.</summary>
    public class CustomerFormProvider : IFormCodeService
    {
        private readonly string _contextGuid;

        public CustomerFormProvider(string contextGuid) => _contextGuid = contextGuid;

        public async Task<FormCodeInfo> GetNewFormCodeAsync(CancellationToken token = default)
            => new FormCodeInfo { Code = await CusBusiness.GetNextCodeAsync(_contextGuid, Guid.Empty, token) };
    }
}
