using EntityCache.Core.Repository.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// A phone number of a detail account (tafsil): its title, the number as given
    /// (OriginalNumber), the number a call arrives with (CalcedNumber) and its area prefix, in the
    /// order given by Ordinal. Calls are matched to accounts by CalcedNumber.
    /// </summary>
    public class TafsilNumberBusiness : Serializable<TafsilNumberBusiness>, ITafsilNumbers, IHasGuid, IHasContext
    {
        public TafsilNumberBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Properties
        public string ContextGuid { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        /// <summary>
        /// Whether text messages are sent to this number.
        /// </summary>
        public bool IsSmsActive { get; set; }
        public Guid TafsilGuid { get; set; }
        public string Title { get; set; }
        public long OriginalNumber { get; set; }
        public long CalcedNumber { get; set; }
        public short Prefix { get; set; }
        public short Ordinal { get; set; }

        /// <summary>
        /// A mobile number: ten digits starting with 9 once the country code 98 is dropped (the
        /// leading zero is never kept), such as 9121234567 or 989121234567.
        /// </summary>
        public bool Mobile
        {
            get
            {
                var number = OriginalNumber.ToString();
                if (number.Length == 12 && number.StartsWith("98"))
                    number = number.Substring(2);
                return number.Length == 10 && number[0] == '9';
            }
        }
        #endregion

        /// <summary>
        /// The number as a phone number is written: a leading zero for a number kept without it,
        /// and the title in front when there is one. For example Title "Mobile" with 9121234567
        /// gives "Mobile: 09121234567".
        /// </summary>
        public string NumberForDisplay()
        {
            var number = OriginalNumber.ToString();
            if (OriginalNumber > 0 && number.Length >= 10)
                number = "0" + number;
            return string.IsNullOrWhiteSpace(Title) ? number : $"{Title}: {number}";
        }

        private static ITafsilNumberRepository Repository(string contextGuid)
            => ClsCache.GetCache(contextGuid).CacheRepository.ITafsilNumberRepository;

        /// <summary>
        /// The titles the numbers stand under (mobile, home ...), offered in the number rows' title lists.
        /// </summary>
        public static Task<List<string>> GetTitleListAsync(string contextGuid, CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).GetTitleListAsync(token, tranName);

        /// <summary>
        /// The numbers of one account, in their order.
        /// </summary>
        public static async Task<List<TafsilNumberBusiness>> GetAsync(string contextGuid, Guid tafsilGuid, CancellationToken token = default, string tranName = "")
        {
            var list = await Repository(contextGuid).GetAllAsync(tafsilGuid, token, tranName);
            return list?.OrderBy(p => p.Ordinal).ToList() ?? new List<TafsilNumberBusiness>();
        }

        /// <summary>
        /// The numbers that a call from number belongs to; status null gives active and inactive
        /// ones.
        /// </summary>
        public static async Task<List<TafsilNumberBusiness>> GetInfoAsync(string contextGuid, long number, bool? status, string tranName = "", CancellationToken token = default)
        {
            return await Repository(contextGuid).GetInfoAsync(number, status, token, tranName) ?? new List<TafsilNumberBusiness>();
        }

        /// <summary>
        /// The person a call from number belongs to (the caller-ID window of a sale): its code, name and address,
        /// the number as its mobile and its first other number as its phone; null where no active account has it.
        /// </summary>
        public static async Task<PacketParser.BusinessLayer.Models.Account.TafsilNumberModel> GetModelAsync(string contextGuid, string number, CancellationToken token = default, string tranName = "")
        {
            var calced = PacketParser.Utilities.ParseToLong(number);
            var match = (await GetInfoAsync(contextGuid, calced, true, tranName, token)).FirstOrDefault();
            if (match == null)
                return null;
            var tafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Accounting, match.TafsilGuid, tranName, token);
            var customer = await CusBusiness.GetAsync(contextGuid, match.TafsilGuid, token, tranName);
            var phone = (await GetAsync(contextGuid, match.TafsilGuid, token, tranName)).FirstOrDefault(q => q.Guid != match.Guid && !q.Mobile);
            return new PacketParser.BusinessLayer.Models.Account.TafsilNumberModel
            {
                Guid = match.TafsilGuid,
                Code = tafsil?.Code ?? 0,
                Name = customer?.FullName ?? tafsil?.Name,
                Address = customer?.Address1,
                Mobile = match.OriginalNumber,
                Phone = phone?.OriginalNumber ?? 0,
            };
        }

        /// <summary>
        /// Every number of every account, each with the name of its account, for sending to all or
        /// some customers. A failure is logged and rethrown.
        /// </summary>
        public static async Task<List<TafsilNumberReportBusiness>> GetAllReportAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var numbers = (await Repository(contextGuid).GetAllAsync(token, tranName))?.Where(p => p != null).ToList()
                    ?? new List<TafsilNumberBusiness>();
                var names = new Dictionary<Guid, string>();
                foreach (var tafsilGuid in numbers.Select(p => p.TafsilGuid).Distinct())
                {
                    token.ThrowIfCancellationRequested();
                    names[tafsilGuid] = (await TafsilBusiness.GetAsync(contextGuid, tafsilGuid, token, tranName))?.Name ?? "";
                }
                return numbers.Select(p => new TafsilNumberReportBusiness(contextGuid)
                {
                    Guid = p.Guid,
                    Modified = p.Modified,
                    Status = p.Status,
                    TafsilGuid = p.TafsilGuid,
                    Title = p.Title,
                    OriginalNumber = p.OriginalNumber,
                    CalcedNumber = p.CalcedNumber,
                    Prefix = p.Prefix,
                    Ordinal = p.Ordinal,
                    Name = names[p.TafsilGuid],
                }).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
