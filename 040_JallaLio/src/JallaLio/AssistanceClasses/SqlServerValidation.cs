/*
 * Checks that a SQL Server instance is reachable and is at least the 2016 release, reporting the
 * outcome through a ReturnedSaveFuncInfo. The one-argument overload uses
 * Settings.ServerConnectionsString. Both paths first open a test connection via
 * CheckConnectionStringAsync, then ask BaseDataBaseAction for the version and compare it to 2016.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DalInterfaces;
using PacketParser.Entities;

namespace JallaLio.AssistanceClasses
{
    public static class SqlServerValidation
    {
        /// <summary>
        /// بررسی اینکه آیا نسخه ای که اتصال به آن برقرار هست حداقل نسخه 2016 اس کیو ال است یا نه
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> IsSqlVersionBiggerOrEqualThan2016Async(ISettingRepo repo)
        {
            return await IsSqlVersionBiggerOrEqualThan2016Async(repo, Settings.ServerConnectionsString);
        }
        /// <summary>
        /// بررسی اینکه آیا نسخه ای که اتصال به آن برقرار هست حداقل نسخه 2016 اس کیو ال است یا نه
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> IsSqlVersionBiggerOrEqualThan2016Async(ISettingRepo repo, string sqlConnection)
        {
            ReturnedSaveFuncInfo ret = new();
            try
            {
                // The connection test's result is fed into ret, and an unreachable server becomes
                // an ArgumentException carrying the error message. The ArgumentException handler
                // below rethrows it instead of recording it, so callers see a connection failure
                // as an exception rather than in the returned info.
                ret.AddReturnedValue(await CheckConnectionStringAsync(sqlConnection));
                if (ret.HasError)
                    throw new ArgumentException(ret.ErrorMessage);

                var version = await BaseDataBaseAction.Instance.GetDataBaseVersionAsync(repo, sqlConnection, false);
                // An older version is recorded as an error under the key "sqlVersion". The
                // user-facing message names the detected version, asks for an upgrade and ends
                // with the connection string. The version information line is still added
                // afterwards.
                if (version < 2016)
                {
                    StringBuilder sb = new();
                    sb.AppendLine($"مشترک گرامی در حال حاضر شما از نسخه {version} SqlServer استفاده میکنید.");
                    sb.AppendLine($"با توجه به اینکه مجموعه نرم افزار های {ResourceManagement.TextBrandResourceManagement.CompanyName} نیازمند نسخه 2016 یا بالاتر از Sql هستند؛");
                    sb.AppendLine("لذا خواهشمندیم با استفاده از لینک ذیل اقدام به بروز رسانی نسخه Sql خود نمایید.");
                    sb.AppendLine("https://updates.example/lastarticle/sqlserver2019tips");
                    sb.AppendLine($"{sqlConnection}");
                    ret.AddError(EnSystem.SqlServer, sb.ToString(), "sqlVersion");
                }
                ret.AddInformation($"نسخه SqlServer : {version}");

            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Any other failure, such as the version lookup throwing, is logged and recorded
                // in ret instead of propagating.
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// Opens and closes a connection with a 60 second limit. Any exception becomes error info
        /// on the result instead of being thrown.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> CheckConnectionStringAsync(string sqlConnectionString)
        {
            ReturnedSaveFuncInfo ret = new();
            try
            {
                using var cn = new SqlConnection(sqlConnectionString);
                CancellationTokenSource cts = new(TimeSpan.FromMilliseconds(60000));
                await cn.OpenAsync(cts.Token);
                cn.Close();
            }
            catch (Exception e)
            {
                ret.AddReturnedValue(e);
            }

            return ret;
        }
    }
}
