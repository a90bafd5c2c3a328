/*
 * Polls a web service every 30 minutes for pending per-person field changes and applies them to
 * local person records. CheckPersonChangesAsync is the long-running loop. After each wait it reads
 * the web-service credentials from the context's time-attendance settings, fetches the change
 * list, and passes a non-empty list to CalculatePersonChangesAsync. That method groups the entries
 * by person GUID and copies each value onto the loaded Person. It saves the person first, and only
 * after a successful save asks the web service to remove that person's changes and pushes the
 * record to the server.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Policy;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using TimeAttendanceDAL.Settings;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    public class PersonChanges
    {
        /// <summary>
        /// Runs until the token is cancelled. The token is checked only at the top of each pass. A
        /// cancellation raised inside a pass is swallowed, so the loop goes back and re-checks the
        /// token.
        /// </summary>
        public static async Task CheckPersonChangesAsync(string contextGuid, System.Threading.CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // 1,800,000 ms is 30 minutes. The wait comes before the fetch, so the first
                    // check happens 30 minutes after start, and this delay does not observe the
                    // token.
                    await Task.Delay(1800000);
                    var timeAttSettings = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);
                    // If the settings or the key are missing, the credentials are null, and they
                    // are passed on unchanged.
                    var userName = timeAttSettings?.WebServiceKey?.NPACCUserName;
                    var password = timeAttSettings?.WebServiceKey?.NPACCPassword;
                    var list = await WebAttPersonChanges.GetAllAsync(userName, token);
                    // A failed or empty fetch skips this pass, and the changes stay on the service
                    // to be fetched again next time.
                    if (list.HasError) continue;
                    if (list?.value?.Any() != true) continue;
                    // Any other exception is logged and the loop goes round again after the
                    // next wait.
                    await CalculatePersonChangesAsync(contextGuid, list.value, userName, password, token);
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Every exception except cancellation is logged and rethrown, so one bad entry stops the
        /// remaining persons in this batch. Persons already saved keep their changes, and the outer
        /// loop logs the error again.
        /// </summary>
        static async Task CalculatePersonChangesAsync(string contextGuid, List<WebAttPersonChanges> list, string userName, string password, System.Threading.CancellationToken token)
        {
            try
            {

                if (list?.Any() == true)
                {
                    // Grouping by GUID lets each person be loaded and saved once for all their
                    // entries. Where several entries name the same property, the last one in list
                    // order wins.
                    var groupedList = list.GroupBy(q => q.PersonGuid);
                    if (groupedList?.Any() != true) return;
                    foreach (var item in groupedList)
                    {
                        var obj = item.Select(q => q);
                        if (obj?.Any() != true) continue;
                        var person = await Person.GetBypersonGuidAsync(contextGuid, item.Key, token);
                        // Changes for a GUID with no local person stay on the service, because
                        // removal happens only after a save.
                        if (person == null) continue;
                        foreach (var data in obj)
                        {
                            // Entries with an empty value are skipped, so a change can never clear
                            // a field to empty.
                            if (string.IsNullOrEmpty(data.PropertyName) || string.IsNullOrEmpty(data.Value)) continue;

                            switch (data.PropertyName)
                            {
                                case "HashPassword":
                                    // The value is Base64 text of the hash bytes. Malformed text
                                    // throws FormatException, which aborts the batch the same way
                                    // an unknown property does.
                                    var pass = Convert.FromBase64String(data.Value);
                                    person.HashPassword = pass;
                                    break;
                                case "FatherName":
                                    person.FatherName = data.Value;
                                    break;
                                case "DateMBirthday":
                                    person.DateMBirthday = data.Value.ParseToDate();
                                    break;
                                case "CodeMeli":
                                    person.CodeMeli = data.Value;
                                    break;
                                case "Address":
                                    person.Address = data.Value;
                                    break;
                                case "ZipCode":
                                    person.ZipCode = data.Value;
                                    break;
                                case "Mob1":
                                    person.Mob1 = data.Value;
                                    break;
                                case "Tel1":
                                    person.Tel1 = data.Value;
                                    break;
                                case "UserName":
                                    person.UserName = data.Value;
                                    break;
                                case "NoBimeh":
                                    person.NoBimeh = data.Value;
                                    break;
                                case "Shsh":
                                    person.Shsh = data.Value;
                                    break;
                                case "SerialSh":
                                    person.SerialSh = data.Value;
                                    break;
                                case "MadrakTahsili":
                                    person.MadrakTahsili = data.Value;
                                    break;
                                case "SodorSh":
                                    person.SodorSh = data.Value;
                                    break;
                                // An unrecognised property name aborts the whole batch, before
                                // this person is saved, rather than skipping just that entry.
                                default:
                                    throw new NotImplementedException("PropertyName is " + data.PropertyName);
                            }
                        }
                        // Resets sentToServerStatus to None before saving, so the stored record
                        // carries that status until SendToServerAsync runs.
                        person.sentToServerStatus = ServerStatusForClient.None;
                        // Removal from the service and the server push happen only when the local
                        // save reports success. Otherwise the same changes are fetched and applied
                        // again on the next pass.
                        if (await person.SaveAsync(token))
                        {
                            await WebAttPersonChanges.RemoveAsync(userName, password, person.Guid, token);
                            await person.SendToServerAsync(contextGuid, token);
                        }
                    }
                }

            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

    }
}
