/*
 * Copies BaseSmsTemplate records into the UI's SMSTemplate type, one at a time or as a list.
 * MapAsync works synchronously and wraps its result in an already completed task. MapListAsync
 * delegates to MapperUtilities.MapListAsync and passes this mapper along.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Mapping;
using PacketParser.Payamak.Entities;
using PayamakUi.Classes;
using PayamakUi.Classes.Entities;

namespace PayamakUi.Mapper
{
    public class SmsTemplateMapper : IItemAsyncMapper<BaseSmsTemplate, SMSTemplate>
    {
        /// <summary>
        /// Shared instance; the private setter stops outside code from replacing it.
        /// </summary>
        public static SmsTemplateMapper Instance { get; private set; } = new SmsTemplateMapper();

        public Task<SMSTemplate> MapAsync(string contextGuid, BaseSmsTemplate source, SMSTemplate destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // The method is not async, so an exception is logged and then thrown straight to the
            // caller instead of faulting the returned task.
            try
            {
                // A null source gives a null result even when a destination was supplied.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A supplied destination is reused and overwritten in place. DateRegisterPersian
                // needs no copy because it is computed from DateRegister.
                destination ??= new SMSTemplate();

                destination.Id = source.Id;
                destination.Title = source.Title;
                destination.Content = source.Content;
                destination.DateRegister = source.DateRegister;
                destination.GroupName = source.GroupName;
                destination.Count = source.Count;
                destination.TopSt = source.TopSt;
                destination.EndSt = source.EndSt;
                destination.Status = source.Status;

                return Task.FromResult(destination);
            }
            catch (Exception e) { Serilog.Log.Error(e, ""); throw; }
        }
        public Task<System.Collections.Generic.List<SMSTemplate>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<BaseSmsTemplate> source, System.Collections.Generic.List<SMSTemplate> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
