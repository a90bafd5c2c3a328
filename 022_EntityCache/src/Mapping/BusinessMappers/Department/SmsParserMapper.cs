/*
 * Copies SmsParserTemplate objects, either into a new template or onto a caller-supplied one, and
 * keeps the source's Guid. One item mapper does the work, and the list method feeds whole
 * sequences through it via MapperUtilities.MapListAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.Department
{
    public class SmsParserMapper : IItemAsyncMapper<SmsParserTemplate, SmsParserTemplate>
    {
        #region IItemAsyncMapper<SmsParserTemplate, SmsParserTemplate> Members
        /// <summary>
        /// The class keeps no instance state, so one shared instance is enough.
        /// </summary>
        public static SmsParserMapper Instance = new SmsParserMapper();

        public Task<SmsParserTemplate> MapAsync(string contextGuid, SmsParserTemplate source, SmsParserTemplate destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result, and a passed destination is left unmodified.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new SmsParserTemplate();

                // The Guid is copied, not regenerated, so the copy keeps the identity of the
                // template it came from.
                destination.Guid = source.Guid;
                destination.sampleSms = source.sampleSms;
                destination.IsReception = source.IsReception;
                destination.BankName = source.BankName;
                // StrRegex and RegexNumbers are copied together so the pattern and its companion
                // value stay as a matched pair.
                destination.StrRegex = source.StrRegex;
                destination.RegexNumbers = source.RegexNumbers;

                return Task.FromResult(destination);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }

        #endregion

        public Task<List<SmsParserTemplate>> MapListAsync(string contextGuid, IEnumerable<SmsParserTemplate> source, List<SmsParserTemplate> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
