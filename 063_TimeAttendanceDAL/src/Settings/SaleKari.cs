/*
 * Holds company details for reports as a serializable settings object, and fills most of them from
 * older stored settings. The import reads each key in turn through
 * SettingAttendance.GetValueAsync, passing the same context and token to every call. Blank results
 * are replaced with brand defaults or an empty string. DateM1 and DateM2 are never set by the
 * import.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using static PacketParser.ResourceManagement;
using SmartAssembly.Attributes;
using TimeAttendanceDAL.Dal.Other;

namespace TimeAttendanceDAL.Settings
{
    [DoNotPruneType]
    [Serializable()]
    public class SaleKari
    {
        public string TitleSalekari { get; set; }
        public string CodeEkhtesasi { get; set; }
        public string Tel { get; set; }
        public string Address { get; set; }
        public string Fax { get; set; }
        public string Desc { get; set; }
        public string SabtNo { get; set; }
        public DateTime DateM1 { get; set; }
        public DateTime DateM2 { get; set; }
        public async Task ImportDataFromOldSettingAsync(string contextGuid, System.Threading.CancellationToken token)
        {
            var value = await SettingAttendance.GetValueAsync(contextGuid, "TitleSaleMali", 0, token);
            // A value of only spaces counts as blank, and the title then falls back to a fixed
            // prefix plus the brand company name.
            if (value.Trim() == "") value = " شرکت مهندسی " + TextBrandResourceManagement.CompanyName + " ";
            TitleSalekari = value;
            value = await SettingAttendance.GetValueAsync(contextGuid, "CodeEkh", 0, token);
            // Whitespace-only input becomes an empty string; non-blank values keep their
            // surrounding spaces.
            if (value.Trim() == "") value = "";
            CodeEkhtesasi = value;
            value = await SettingAttendance.GetValueAsync(contextGuid, "TelSH", 0, token);
            // Phone, address and fax fall back to their brand defaults.
            if (value.Trim() == "") value = TextBrandResourceManagement.Tel;
            Tel = value;
            value = await SettingAttendance.GetValueAsync(contextGuid, "AddSh", 0, token);
            if (value.Trim() == "") value = TextBrandResourceManagement.Address;
            Address = value;
            value = await SettingAttendance.GetValueAsync(contextGuid, "FaxSH", 0, token);
            if (value.Trim() == "") value = TextBrandResourceManagement.Fax;
            Fax = value;
            value = await SettingAttendance.GetValueAsync(contextGuid, "DescSH", 0, token);
            if (value.Trim() == "") value = "";
            Desc = value;
            value = await SettingAttendance.GetValueAsync(contextGuid, "SabtNO", 0, token);
            if (value.Trim() == "") value = "";
            SabtNo = value;
        }
    }
}
