using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TimeAttendanceDAL.Dal.Other;

namespace TimeAttendanceDAL.Settings
{
    /// <summary>
    /// The settings' web-service accounts (the portal and the people sync log in with them), the record of
    /// what the start has already updated, and the save that writes the whole value back under its key.
    /// </summary>
    public partial class TimeAttendanceSettings
    {
        public WebServiceKey WebServiceKey { get; set; } = new WebServiceKey();

        public UpdateDetails UpdateDetails { get; set; } = new UpdateDetails();

        public Task<bool> SaveAsync(string contextGuid, CancellationToken token = default)
        {
            return SettingAttendance.SetValueAsync(contextGuid, SettingKey, JsonConvert.SerializeObject(this), 0, token);
        }
    }

    /// <summary>The user names and passwords of the two web services (the NPACC portal and IXRIVAN), and the service's address.</summary>
    public class WebServiceKey
    {
        public string NPACCUserName { get; set; } = "";
        public string NPACCPassword { get; set; } = "";
        public string IXRIVANUserName { get; set; } = "";
        public string IXRIVANPassword { get; set; } = "";
        public string URL { get; set; } = "";
    }

    /// <summary>What the start has already brought up to date, so that it is not done twice.</summary>
    public class UpdateDetails
    {
        public bool IsTaxTableUpdated { get; set; }
    }
}
