/*
 * Exposes list, get, save and delete endpoints for SMS templates under api/v1/template, passing
 * each request straight to SmsTemplate with the connection string from
 * ConnectionStringOptions.Default. Read endpoints return BaseSmsTemplate objects as the data layer
 * gives them. Save and delete tell a data-layer result with HasError (Status "Failed" plus its
 * ErrorMessage) apart from a thrown exception (Status "Error" plus the exception message). Each
 * action runs inside a JaegerMonitor scope, logs its call and forwards the request's
 * CancellationToken to the data layer.
 */
using Asp.Versioning;

using Microsoft.AspNetCore.Mvc;

using PacketParser.Attendance.Entities;
using PacketParser.Entities;

using PacketParser.Payamak.Entities;

using PayamakDalCore.Business;
using PayamakDalCore.Mapper;

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;

namespace PayamakService.Controllers
{
    [ApiController]
    [ApiVersion("1.0")]
    [Route("api/v{version:apiVersion}/template")]
    public class TemplateController(ConnectionStringOptions conProvider) : ControllerBase
    {
        private readonly string connectionString = conProvider.Default;

        /// <summary>
        /// The request's token is passed to the data layer, and because the catch takes every
        /// exception, a cancelled request also comes back as Status "Error".
        /// </summary>
        [HttpGet("list")]
        public async Task<ApiWrapperResponseEntity<List<BaseSmsTemplate>>> GetAllAsync(CancellationToken token)
        {
            using var mon = new JaegerMonitor(nameof(GetAllAsync));
            try
            {
                WebErrorLog.Instance.Information("GetAllAsync called");

                var item = await SmsTemplate.GetAllAsync(connectionString, token).ConfigureAwait(false);
                return new ApiWrapperResponseEntity<List<BaseSmsTemplate>>()
                {
                    Status = "Success",
                    Message = item
                };

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // On failure Message is null rather than an empty list, so callers must check
                // Status or null before iterating.
                return new ApiWrapperResponseEntity<List<BaseSmsTemplate>>()
                {
                    Status = "Error",
                    Message = null
                };
            }
        }

        /// <summary>
        /// The id comes from the route and is handed unchanged to SmsTemplate.GetAsync; any
        /// exception yields Status "Error" with a null Message.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<ApiWrapperResponseEntity<BaseSmsTemplate>> GetAsync(int id, CancellationToken token)
        {
            using var mon = new JaegerMonitor(nameof(GetAsync));
            try
            {
                WebErrorLog.Instance.Information("GetAsync called");

                var item = await SmsTemplate.GetAsync(connectionString, id, token).ConfigureAwait(false);
                return new ApiWrapperResponseEntity<BaseSmsTemplate>()
                {
                    Status = "Success",
                    Message = item
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return new ApiWrapperResponseEntity<BaseSmsTemplate>()
                {
                    Status = "Error",
                    Message = null
                };
            }
        }

        /// <summary>
        /// Three outcomes are possible: "Success" with an empty Message, "Failed" with the data
        /// layer's ErrorMessage, or "Error" with the text of a thrown exception.
        /// </summary>
        [HttpPost]
        public async Task<ApiWrapperResponseEntity<string>> SaveAsync([FromBody] BaseSmsTemplate item, CancellationToken token)
        {
            using var mon = new JaegerMonitor(nameof(SaveAsync));
            try
            {
                WebErrorLog.Instance.Information("SaveAsync called");

                var result = await SmsTemplate.SaveAsync(connectionString, item, token).ConfigureAwait(false);
                // HasError is checked first, so an error the data layer reports without throwing
                // never returns Success.
                if (result.HasError)
                {
                    return new ApiWrapperResponseEntity<string>()
                    {
                        Status = "Failed",
                        Message = result.ErrorMessage
                    };
                }
                return new ApiWrapperResponseEntity<string>()
                {
                    Status = "Success",
                    Message = ""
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
        /// Follows the same pattern as SaveAsync: HasError gives "Failed" with ErrorMessage, a
        /// thrown exception gives "Error", otherwise "Success" with an empty Message.
        /// </summary>
        [HttpDelete("{id}")]
        public async Task<ApiWrapperResponseEntity<string>> DeleteAsync([FromRoute] int id, CancellationToken token)
        {
            using var mon = new JaegerMonitor(nameof(DeleteAsync));
            try
            {
                WebErrorLog.Instance.Information("DeleteAsync called");

                var result = await SmsTemplate.DeleteAsync(connectionString, id, token).ConfigureAwait(false);
                if (result.HasError)
                {
                    return new ApiWrapperResponseEntity<string>()
                    {
                        Status = "Failed",
                        Message = result.ErrorMessage
                    };
                }
                return new ApiWrapperResponseEntity<string>()
                {
                    Status = "Success",
                    Message = ""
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
    }
}
