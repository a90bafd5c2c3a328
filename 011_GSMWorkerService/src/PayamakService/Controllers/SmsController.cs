/*
 * Exposes SMS endpoints under api/v1/sms that move messages, GSM account data and settings between
 * HTTP clients and the PayamakDalCore store. Incoming DTOs go through MapperAggregator mappers
 * before SmsOutBox or SMSNet_Account saves them, and stored inbox rows are mapped back to Message
 * DTOs on read. Every action runs inside a JaegerMonitor scope, logs its call, and turns any
 * exception into an ApiWrapperResponseEntity with Status "Error" instead of letting it reach the
 * framework. The settings endpoint replaces the static GSMCommands.settings, which is state shared
 * with GSMCommands, and then writes it under the content root.
 */
using Asp.Versioning;

using GSMWorkerService.Gsms.Commands;

using GSMWorkerService.DTO;

using Microsoft.AspNetCore.Mvc;

using LordaZo.DTO;

using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;


using PayamakDalCore.Business;
using PayamakDalCore.Mapper;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PayamakService.Controllers
{
    [ApiController]
    [ApiVersion("1.0")]
    [Route("api/v{version:apiVersion}/sms")]
    public class SmsController(ConnectionStringOptions conProvider, Microsoft.Extensions.Hosting.IHostEnvironment env) : ControllerBase
    {
        /// <summary>
        /// Read once per controller instance from the injected options; every data-layer call in
        /// this controller uses this same connection string.
        /// </summary>
        private readonly string connectionString = conProvider.Default;
        private readonly Microsoft.Extensions.Hosting.IHostEnvironment _env = env;
        /// <summary>
        /// Messages are mapped and saved one at a time in list order, each awaited before the next.
        /// If one throws, earlier saves stay stored, later ones are never attempted, and the caller
        /// gets Status "Error" with that exception's message; for example, with three messages and
        /// a failure on the second, only the first is persisted.
        /// </summary>
        [HttpPost("send-for-contacts")]
        public async Task<ApiWrapperResponseEntity<string>> SendSMSForContactsAsync([FromBody] List<Message> messages)
        {
            using var mon = new JaegerMonitor(nameof(SendSMSForContactsAsync));
            try
            {
                WebErrorLog.Instance.Information("SendSMSForContactsAsync called");

                foreach (var message in messages)
                {
                    var item = await MapperAggregator.Map_MessageDto_To_SmsOutBox.MapAsync("", message).ConfigureAwait(false);
                    var response = await SmsOutBox.SaveAsync(connectionString, item).ConfigureAwait(false);
                }
                return new ApiWrapperResponseEntity<string>()
                {
                    Status = "Success",
                    Message = "Messages saved successfully"
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return new ApiWrapperResponseEntity<string>()
                {
                    Status = "Error",
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Maps the posted GSM to an SMS account and saves it, but only when its SenderNumber is
        /// something other than the string "0".
        /// </summary>
        [HttpPost("notify-status")]
        public async Task<ApiWrapperResponseEntity<string>> NotifyStatusToAll_UIClients([FromBody] GSM gsm)
        {
            using var mon = new JaegerMonitor(nameof(NotifyStatusToAll_UIClients));
            try
            {
                WebErrorLog.Instance.Information("NotifyStatusToAll_UIClients called");

                // A SenderNumber of exactly "0" skips the database entirely and still returns
                // Status "Success", so a success reply does not prove a row was written.
                if (gsm.SenderNumber != "0")
                {
                    var account = await MapperAggregator.Map_GSMDto_TO_SMSAccount.MapAsync("", gsm).ConfigureAwait(false);
                    await SMSNet_Account.SaveAsync(connectionString, account).ConfigureAwait(false);
                }

                return new ApiWrapperResponseEntity<string>()
                {
                    Status = "Success",
                    Message = "Status processed"
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return new ApiWrapperResponseEntity<string>()
                {
                    Status = "Error",
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Logs the call and returns a fixed Success acknowledgement; no mapper or data-layer call
        /// happens here.
        /// </summary>
        [HttpPost("send-status")]
        public async Task<ApiWrapperResponseEntity<string>> SendSMSStatusToAll_UIClients([FromBody] string message)
        {
            using var mon = new JaegerMonitor(nameof(SendSMSStatusToAll_UIClients));
            try
            {
                WebErrorLog.Instance.Information("SendSMSStatusToAll_UIClients called");

                return new ApiWrapperResponseEntity<string>()
                {
                    Status = "Success",
                    Message = "Status received"
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return new ApiWrapperResponseEntity<string>()
                {
                    Status = "Error",
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Status is "Success" for any input, so callers must read Message to tell a match from a
        /// miss.
        /// </summary>
        [HttpGet("ping")]
        public async Task<ApiWrapperResponseEntity<string>> GetPing([FromQuery] string message)
        {
            using var mon = new JaegerMonitor(nameof(GetPing));
            try
            {
                WebErrorLog.Instance.Information("GetPing called");

                // The comparison is exact and case-sensitive: "ping" gets "pong", while "Ping", an
                // empty string or a missing query value falls through to the fixed other text.
                if (message == "ping")
                    return new ApiWrapperResponseEntity<string>()
                    {
                        Status = "Success",
                        Message = "pong"
                    };

                return new ApiWrapperResponseEntity<string>()
                {
                    Status = "Success",
                    Message = "داری اشتباه میزنی دوست من"
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return new ApiWrapperResponseEntity<string>()
                {
                    Status = "Error",
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Replaces the in-memory settings used by GSMCommands and then saves them under the host's
        /// content root path.
        /// </summary>
        [HttpPost("settings")]
        public async Task<ApiWrapperResponseEntity<string>> SetTimeForSend([FromBody] Settings settings)
        {
            using var mon = new JaegerMonitor(nameof(SetTimeForSend));
            try
            {
                WebErrorLog.Instance.Information("SetTimeForSend called");

                // The static field is assigned before the save, so if SaveSetting throws, the new
                // settings are already in use in memory, are not on disk, and the caller sees
                // Status "Error".
                GSMCommands.settings = settings;
                settings.SaveSetting(_env.ContentRootPath);

                return new ApiWrapperResponseEntity<string>()
                {
                    Status = "Success",
                    Message = "تعییرات اعمال شد"
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return new ApiWrapperResponseEntity<string>()
                {
                    Status = "Error",
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Loads every stored inbox row and maps the whole list to Message DTOs in one call.
        /// </summary>
        [HttpGet("inbox")]
        public async Task<ApiWrapperResponseEntity<List<Message>>> GetAllSMSInbox()
        {
            using var mon = new JaegerMonitor(nameof(GetAllSMSInbox));

            try
            {
                WebErrorLog.Instance.Information("GetAllSMSInbox called");

                var tokenSource = new CancellationTokenSource();

                var item = await SMSInBox.GetAllAsync(connectionString, tokenSource.Token).ConfigureAwait(false);
                var inbox = await MapperAggregator.Map_SMSInBox_To_MessageDTO.MapListAsync("", item).ConfigureAwait(false);

                return new ApiWrapperResponseEntity<List<Message>>()
                {
                    Status = "Success",
                    Message = inbox
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // A failure returns an empty list rather than null, so callers can iterate Message
                // without a null check.
                return new ApiWrapperResponseEntity<List<Message>>()
                {
                    Status = "Error",
                    Message = new List<Message>()
                };
            }
        }

        /// <summary>
        /// Nothing is stored here; the only effect is calling SetResult(false) on the posted
        /// message's SendResult before acknowledging.
        /// </summary>
        [HttpPost("inbox/new")]
        public async Task<ApiWrapperResponseEntity<string>> GetNewInboxMessage([FromBody] Message message)
        {
            using var mon = new JaegerMonitor(nameof(GetNewInboxMessage));
            try
            {
                WebErrorLog.Instance.Information("GetNewInboxMessage called");

                message.SendResult.SetResult(false);

                return new ApiWrapperResponseEntity<string>()
                {
                    Status = "Success",
                    Message = "New inbox message received"
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return new ApiWrapperResponseEntity<string>()
                {
                    Status = "Error",
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Looks up the account stored for senderNumber and returns it mapped onto a GSM DTO.
        /// </summary>
        [HttpGet("gsm-data")]
        public async Task<ApiWrapperResponseEntity<GSM>> SendGSMData([FromQuery] string senderNumber)
        {
            using var mon = new JaegerMonitor(nameof(SendGSMData));

            try
            {
                WebErrorLog.Instance.Information("SendGSMData called");

                var gsms = await SMSNet_Account.GetAsync(connectionString, senderNumber).ConfigureAwait(false);

                var gsm = new GSM();

                // The mapper receives the fresh GSM as its target, and its return value, not the
                // original object, is what gets sent back.
                gsm = await MapperAggregator.Map_SMSAccount_TO_GSMDto.MapAsync("", gsms, gsm).ConfigureAwait(false);

                return new ApiWrapperResponseEntity<GSM>()
                {
                    Status = "Success",
                    Message = gsm
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Unlike the inbox endpoint, failure here leaves Message null.
                return new ApiWrapperResponseEntity<GSM>()
                {
                    Status = "Error",
                    Message = null
                };
            }
        }
    }
}
