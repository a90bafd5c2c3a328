/*
 * Represents a stored SQL script from the site API, with a selection flag and a Shamsi date for
 * display. GetAll fetches the scripts through ScriptApiConsumer and wraps each in a ClsScripts
 * carrying the caller's source and device id. RunScript executes Script against the given SQL
 * Server connection and records the outcome in ExecDesc and ExecSt. It then reports that outcome
 * back through ScriptApiConsumer.ExectueAsync. The result is true only if both the SQL run and the
 * report succeed.
 */
using AccountingUi.SiteManagement.ApiConsumers;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.SiteManagementApiModel;
using PayamakUi;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.SiteManagement.Classess
{
    public class ClsScripts : WebScript
    {
        /// <summary>
        /// Computed on each read from DateM through PacketParser.Calendar, so it follows any change
        /// to DateM.
        /// </summary>
        public string DateSh => PacketParser.Calendar.MiladiToShamsi(DateM);
        public bool IsChecked { get; set; } = false;
        /// <summary>
        /// The source and device id are kept so RunScript can send them with its API report.
        /// Instances built with the parameterless constructor use UserContol and 0.
        /// </summary>
        ENSource _ENSource = ENSource.UserContol;
        long AndroidIme;
        public ClsScripts()
        {

        }
        /// <summary>
        /// Copies every WebScript field from pcls and stores the caller's source and device id.
        /// </summary>
        public ClsScripts(ENSource enSource, long androidIme, WebScript pcls)
        {
            try
            {
                Id = pcls.Id;
                Script = pcls.Script;
                DateM = pcls.DateM;
                Status = pcls.Status;
                ExecTime = pcls.ExecTime;
                NextTime = pcls.NextTime;
                Description = pcls.Description;
                ExecDesc = pcls.ExecDesc;
                ExecSt = pcls.ExecSt;
                _ENSource = enSource;
                AndroidIme = androidIme;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public async Task<bool> RunScript(string userName,string passWord, string connectionString)
        {
            bool ret = true;
            try
            {
                try
                {
                    // Script is run as raw command text with no parameters, so all of its content
                    // comes from the API record.
                    SqlConnection cn = new SqlConnection(connectionString);
                    SqlCommand cmd = new SqlCommand("", cn);
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandText = Script;
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                    ExecDesc = "با موفقیت اجرا شد";
                    // ExecSt is set to 1 on success and 2 on failure, and ExecDesc holds either
                    // the success text or the exception message.
                    ExecSt = 1;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    ExecDesc = ex.Message;
                    ExecSt = 2;
                    ret = false;
                }
                // The outcome is reported to the API even when the SQL failed, so the server
                // records failures as well.
                PacketParser.EventArgs.WebApi.WebApiBaseEventArgs<ScriptExecuteModel> eventArgs = new PacketParser.EventArgs.WebApi.WebApiBaseEventArgs<ScriptExecuteModel>(new ScriptExecuteModel() { ID = Id, ExeDesc = ExecDesc, ExeST = ExecSt }, userName, passWord, _ENSource, AndroidIme);
                var retApi = await ScriptApiConsumer.ExectueAsync(eventArgs);
                // A non-OK status makes the result false, even if the script itself ran.
                if (retApi.HttpClietnStatusCode != System.Net.HttpStatusCode.OK)
                    ret = false;
                return ret;
            }
            catch (Exception ex)
            {
                // Failures while building or sending the report are logged through WebErrorLog
                // rather than Serilog.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "RunScript");
                return false;
            }
        }
        /// <summary>
        /// On a non-OK status this returns null, not ret, so callers must check for null as well as
        /// for errors.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<ClsScripts>>> GetAll(string userName, string passWord, ENSource ensource,long androidIme)
        {
            ReturnedSaveFuncInfoWithValue<List<ClsScripts>> ret = new ReturnedSaveFuncInfoWithValue<List<ClsScripts>>();
            try
            {
                var api = await ScriptApiConsumer.GetAllAsync(new PacketParser.EventArgs.WebApi.WebApiBaseEventArgs<short>(1000, userName, passWord, ensource, androidIme));
                if (api.HttpClietnStatusCode != System.Net.HttpStatusCode.OK)
                {
                    ret.AddError(EnSystem.Accounting, api.Description);
                    return null;
                }
                // Each API item's Item is wrapped, keeping the order the API returned.
                foreach (var pcls in api.Data.Items.Select(p => p.Item))
                {
                    ret.value.Add(new ClsScripts(ensource, androidIme, pcls));
                }
            }
            catch (Exception ex)
            {
                // After an exception, ret is still returned, holding whatever items were added
                // before the failure.
                Log.Error(ex, "");
            }
            return ret;
        }
    }
}
