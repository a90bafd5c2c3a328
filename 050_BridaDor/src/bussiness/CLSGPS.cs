/*
 * Moves GPS points between the application and SQL Server stored procedures, both saving batches
 * of points sent for a user and reading them back for display. Saving goes through the public list
 * overload, which opens one connection and hands each point to the private per-point overload;
 * both overloads wait one second and retry on exceptions. Reading uses either a department query
 * or a per-user time range, turning each row into a WebGPS through LoadDataAsync. The read paths
 * then assign icon names and, for the time-range query, point numbers and running distances. A
 * single shared instance is exposed through GpsInstance.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    [Serializable]
    public class CLSGPS : IDalGps
    {
        public CLSGPS()
        {
        }
        /// <summary>
        /// Copies one row of the reader into a new WebGPS by casting each column. The cast types
        /// must match the column types exactly, since a mismatch throws. The line counter is logged
        /// on failure and shows the last column read. Any failure other than cancellation is logged
        /// and swallowed, so the caller gets a partly filled object rather than an exception. When
        /// fillUserInfo is true, one extra awaited user lookup is made for the row's UId.
        /// </summary>
        private static async Task<WebGPS> LoadDataAsync(SqlDataReader dr, bool fillUserInfo, System.Threading.CancellationToken token)
        {
            using var mon = new JaegerMonitor();
            var line = 0;
            WebGPS Rsponse = new WebGPS();
            try
            {
                {
                    Rsponse.Id = (int)dr["Id"];
                    line = 1;
                    Rsponse.UId = (int)dr["Uid"];
                    line = 2;
                    Rsponse.UserAccId = (short)dr["UserAccId"];
                    line = 3;
                    Rsponse.DateM = (DateTime)dr["DateM"];
                    line = 4;
                    Rsponse.Altitude = (double)dr["Altitude"];
                    line = 5;
                    Rsponse.Bearing = (double)dr["Bearing"];
                    line = 6;
                    Rsponse.Speed = (double)dr["Speed"];
                    line = 7;
                    Rsponse.Time = (double)dr["Time"];
                    line = 8;
                    Rsponse.Latitude = (double)dr["Latitude"];
                    line = 9;
                    Rsponse.Longitude = (double)dr["Longitude"];
                    line = 10;
                    // PreviewsID is the only nullable column handled here, and it is left at its
                    // default when the database value is null.
                    if (dr["PreviewsID"] != DBNull.Value)
                    {
                        Rsponse.PreviewsID = (int)dr["PreviewsID"];
                    }
                    line = 11;
                    Rsponse.GPSTime = (DateTime)dr["GPSTime"];
                    line = 12;
                    Rsponse.FromLastPointDistance = (double)dr["FromLastPointDistance"];
                    line = 13;
                    Rsponse.PointDurationSeconds = (double)dr["PointDurationSeconds"];
                    line = 14;
                    Rsponse.Activity = (EnGpsActivity)(short)dr["Activity"];
                    line = 15;
                    Rsponse.Accuracy = (double)dr["Accuracy"];
                    line = 16;
                    Rsponse.InsertTime = (DateTime)dr["InsertTime"];
                    line = 17;
                    Rsponse.Guid = (Guid)dr["Guid"];
                    line = 18;
                    if (fillUserInfo)
                    {
                        var temp = Rsponse;
                        temp.UserInfo = await CLSUserInformation.UserInformationInstance.LoadDataAsync(Rsponse.UId, Guid.Empty, 0, "", 0, token);
                    }

                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "Line:" + line);
            }
            return Rsponse;
        }
        /// <summary>
        /// Saves every point on one shared connection and returns one SaveResponse per attempted
        /// point. A null or empty list returns a result whose value is still null. An exception
        /// outside the per-point saves makes the whole list be resent after a one-second delay, up
        /// to tryCount more times. That resend starts again from the first point, and the returned
        /// result is the one built by the retry, not this one.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<SaveResponse>>> SaveAsync(List<WebGPS> lst, int depUserId, short depId, long hashId, long ime, Guid UserAccGuid, Guid userDepGuid, short tryCount = 10)
        {
            using var mon = new JaegerMonitor();
            ReturnedSaveFuncInfoWithValue<List<SaveResponse>> ret = new ReturnedSaveFuncInfoWithValue<List<SaveResponse>>();

            try
            {


                if (lst is not null && lst.Count > 0)
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        await cn.OpenAsync();
                        foreach (WebGPS item in lst)
                        {
                            // The per-point overload retries by itself, so temp only reports an
                            // error after all of its own attempts have failed.
                            ReturnedSaveFuncInfo temp = await SaveAsync(cn, item, depUserId, depId, hashId, UserAccGuid, userDepGuid, ime);
                            ret.AddReturnedValue(temp);

                            // The list is created on the first pass, so it exists once at least
                            // one point has been tried.
                            ret.value ??= new();
                            if (temp.HasError)
                            {
                                ret.value.Add(new SaveResponse()
                                {
                                    Date = DateTime.Now,
                                    Guid = item.Guid,
                                    HostRefrenced = "",
                                    Message = temp.ToString(),
                                    PartitionId = 0,
                                    ReferencedId = 0,
                                    RequestPart = 0,
                                    SaveResultStatus = false,
                                    Shortmessage = temp.ToString(),
                                    RequestRefrencedId = Guid.NewGuid()
                                });
                            }
                            else
                            {
                                ret.value.Add(new SaveResponse()
                                {
                                    Date = DateTime.Now,
                                    Guid = item.Guid,
                                    HostRefrenced = item.Guid.ToString(),
                                    Message = "",
                                    PartitionId = 0,
                                    ReferencedId = 0,
                                    RequestPart = 0,
                                    SaveResultStatus = true,
                                    Shortmessage = "",
                                    RequestRefrencedId = Guid.NewGuid()
                                });
                            }

                            // The loop stops at the first failed point. Later points in the list
                            // are not sent and get no SaveResponse.
                            if (ret.HasError)
                            {
                                cn.Close();

                                return ret;
                            }
                        }

                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await SaveAsync(lst, depUserId, depId, hashId, ime, UserAccGuid, userDepGuid, ((short)(tryCount - 1)));
                }
                WebErrorLog.ErrorLogInstance.StartLog(ex, "Save(List < WebGPS > lst, WebUser User, short DepId, long ime)");

            }
            return ret;
        }
        /// <summary>
        /// Runs SP_Web_GPS_SelectRows for a user and date range as a non-query while holding the
        /// shared Locks.GpsCalcing semaphore, so such calls run one at a time. Errors are logged
        /// and not rethrown.
        /// </summary>
        private static async Task CalcGps(int uid, DateTime datem1, DateTime datem2)
        {
            using var mon = new JaegerMonitor();
            try
            {
                await Locks.GpsCalcing.WaitAsync();
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[SP_Web_GPS_SelectRows]", cn)
                    {
                        CommandType = CommandType.StoredProcedure,
                    };
                    cmd.Parameters.AddWithValue("@UID", uid);
                    cmd.Parameters.AddWithValue("@DateM1", datem1);
                    cmd.Parameters.AddWithValue("@DateM2", datem2);
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Uid is : {uid} datem1:{datem1} datem2:{datem2}");
            }
            finally
            {
                Locks.GpsCalcing.Release();
            }
        }
        /// <summary>
        /// Stamps the point with the department user id and guid, fills GPSTime from Time, and
        /// inserts it through sp_Web_GPS_Insert2SerializedData. The scalar result becomes item.Id.
        /// On an exception it waits one second and calls itself on the same connection with
        /// tryCount reduced by one. Only after the count reaches zero is the exception recorded and
        /// logged, so a failing point is tried up to eleven times with the default count.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveAsync(SqlConnection cn, WebGPS item, int depUserId, short depId, long hashId, Guid UserAccGuid, Guid userDepGuid, long ime, short tryCount = 10)
        {
            using var mon = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            int line = 0;
            string query = "";
            try
            {


                // These overwrite whatever UId and UserGuid the client sent with the values passed
                // in by the caller.
                item.UId = (depUserId);
                item.UserGuid = (userDepGuid);
                // Time is read as milliseconds since the Unix epoch, and GPSTime is shifted from
                // UTC to the server's local time. For example, Time = 3,600,000 gives 01:00 on the
                // epoch day, and a local offset of +210 minutes moves it to 04:30. When Time is
                // zero or negative, the GPSTime sent by the client is kept.
                if (item.Time > 0)
                {
                    DateTime dt = DateTime.Now;
                    // The local offset in minutes is the difference between local now and UTC now.
                    double Zome = dt.Subtract(DateTime.Now.ToUniversalTime()).TotalMinutes;
                    item.GPSTime = new DateTime(1970, 1, 1);
                    item.GPSTime = item.GPSTime.AddMilliseconds(item.Time);
                    item.GPSTime = item.GPSTime.AddMinutes(Zome);
                }
                SqlCommand cmd = new SqlCommand("[sp_Web_GPS_Insert2SerializedData]", cn)
                {
                    CommandType = CommandType.StoredProcedure,
                };
                cmd.Parameters.AddWithValue("DepID", depId);
                cmd.Parameters.AddWithValue("UID", depUserId);
                cmd.Parameters.AddWithValue("UserACCID", (item.UserAccId));
                cmd.Parameters.AddWithValue("DateM", (item.DateM));
                cmd.Parameters.AddWithValue("Accuracy", (item.Accuracy));
                cmd.Parameters.AddWithValue("Altitude", (item.Altitude));
                cmd.Parameters.AddWithValue("Bearing", (item.Bearing));
                cmd.Parameters.AddWithValue("Speed", (item.Speed));
                cmd.Parameters.AddWithValue("Time", (item.Time));
                cmd.Parameters.AddWithValue("Latitude", (item.Latitude));
                cmd.Parameters.AddWithValue("Longitude", (item.Longitude));
                cmd.Parameters.AddWithValue("GPSTime", (item.GPSTime));
                cmd.Parameters.AddWithValue("IME", (ime.ToString()));
                cmd.Parameters.AddWithValue("Activity", ((short)item.Activity));
                cmd.Parameters.AddWithValue("Guid", (item.Guid));
                // The whole point is also stored in serialized form, through ToString(false).
                cmd.Parameters.AddWithValue("SerializedData", (item.ToString(false)));
                // This parameter receives the account guid, UserAccGuid, and not userDepGuid.
                cmd.Parameters.AddWithValue("@UserGuid", UserAccGuid);
                line = 290;
                // This text is never executed. It is built only so the error log shows a readable
                // form of the call and its values.
                query = $"sp_Web_GPS_Insert2SerializedData @DepID={depId},@UId={depUserId},@UserACCID={item.UserAccId},@DateM='{item.DateM},'@Accuracy={item.Accuracy},@Altitude={item.Altitude},@Bearing={item.Bearing},@Speed={item.Speed},@Time='{item.Time}',@Latitude={item.Latitude},@Longitude={item.Longitude},@GPSTime='{item.GPSTime}',@ime={ime},@Activity={((short)item.Activity)},@Guid='{item.Guid}',@SerializedData='',@UserGuid={item.UserAccGuid}";
                object? temp = await cmd.ExecuteScalarAsync();
                line = 31;
                // The procedure's scalar result is parsed as the new row id, with -1 passed as the
                // fallback when it is null or not numeric.
                item.Id = PacketParser.Utilities.ParseToInt(temp?.ToString() ?? "", -1);

            }
            catch (Exception ex)
            {
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await SaveAsync(cn, item, depUserId, depId, hashId, UserAccGuid, userDepGuid, ime, ((short)(tryCount - 1)));
                }
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//depId:{depId}/UserAccGuid:{UserAccGuid}//{query}");
            }
            return ret;
        }

        /// <summary>
        /// Returns the rows from SP_Web_GPS_SelectLastRowsBysDepID for a department, each loaded
        /// with its user's information and given an icon name for its activity. Cancellation is
        /// rethrown at once. Other exceptions cause a retry of the whole query after one second, up
        /// to tryCount times, and after that the error is logged and null is returned instead of a
        /// list.
        /// </summary>
        public static async Task<List<WebGPS>> GetAllByDepIdAsync(int depId, System.Threading.CancellationToken token, short tryCount = 10)
        {
            List<WebGPS> lstoout = new List<WebGPS>();
            using var mon = new JaegerMonitor();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[SP_Web_GPS_SelectLastRowsBysDepID]", cn)
                    {
                        CommandType = CommandType.StoredProcedure,
                    };
                    cmd.Parameters.AddWithValue("@DepID", depId);


                    cn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // User information is requested for every row, so one extra lookup is
                            // awaited per returned point.
                            lstoout.Add(await LoadDataAsync(dr, true, token));

                        }
                        cn.Close();
                    }
                }


                // Every activity value except the listed ones falls to "Null.png". An unlisted
                // value can only appear if the short stored in the database has no named member.
                foreach (var item in lstoout)
                {
                    switch (item.Activity)
                    {
                        case EnGpsActivity.IN_VEHICLE:
                            item.Icon = "InVehicle.png";
                            break;
                        case EnGpsActivity.ON_BICYCLE:
                            item.Icon = "OnBicycle.png";
                            break;
                        case EnGpsActivity.ON_FOOT:
                            item.Icon = "OnFoot.png";
                            break;
                        case EnGpsActivity.RUNNING:
                            item.Icon = "Running.png";
                            break;
                        case EnGpsActivity.STILL:
                            item.Icon = "STILL.png";
                            break;
                        case EnGpsActivity.WALKING:
                            item.Icon = "Walking.png";
                            break;
                        case EnGpsActivity.None:
                            item.Icon = "None.png";
                            break;
                        default:
                            item.Icon = "Null.png";
                            break;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await GetAllByDepIdAsync(depId, token, ((short)(tryCount - 1)));
                }
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
            return lstoout;
        }

        /// <summary>
        /// Formats a date as year/month/day hour:minute with no zero padding, so minute 5 prints as
        /// "5" rather than "05".
        /// </summary>
        public static string DateStr(DateTime Date)
        {
            using var mon = new JaegerMonitor();
            try
            {
                string temp = Date.Year.ToString() + "/" + Date.Month.ToString() + "/" + Date.Day.ToString() + " " + Date.Hour.ToString() + ":" + Date.Minute.ToString();
                return temp;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns one user's points between Start and End, sorted by GPSTime and prepared for
        /// drawing a route. The route gets start and end icons, stop markers, numbered activity
        /// changes and cumulative distances. Cancellation is rethrown. Any other error is logged
        /// and null is returned, with no retry. An empty result is returned as an empty list.
        /// </summary>
        public static async Task<List<WebGPS>> GetAllAsync(int UserID, DateTime Start, DateTime End, System.Threading.CancellationToken token)
        {
            using var mon = new JaegerMonitor();
            try
            {
                List<WebGPS> lstOut = new List<WebGPS>();
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[SP_Web_GPS_SelectRows]", cn)
                    {
                        CommandType = CommandType.StoredProcedure,
                    };
                    cmd.Parameters.AddWithValue("@DateM1", Start);
                    cmd.Parameters.AddWithValue("@DateM2", End);
                    cmd.Parameters.AddWithValue("@UID", UserID);

                    cn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        // Only the first row triggers the user-information lookup. The rest of the
                        // rows carry no UserInfo.
                        bool firstTime = true;
                        while (dr.Read())
                        {
                            lstOut.Add(await LoadDataAsync(dr, firstTime, token));
                            firstTime = false;
                        }
                        cn.Close();
                    }
                }

                if (lstOut.Count == 0)
                {
                    return lstOut;
                }
                // Sorting by GPSTime happens after loading, so the markers below follow the device
                // time and not the order the procedure returned the rows in.
                lstOut = lstOut.OrderBy(e => e.GPSTime).ToList();
                // The first point has no predecessor, so its distance from the last point is
                // forced to zero whatever the database stored.
                lstOut[0].FromLastPointDistance = 0;
                lstOut[0].Icon = "Start.png";

                // With a single point, only the start icon is set, and no numbers or running
                // distances are assigned.
                if (lstOut.Count > 1)
                {
                    lstOut[lstOut.Count - 1].Icon = "End.png";
                    int PointNumber = 1;
                    // Only the middle points are classified here. The last point keeps "End.png"
                    // and gets no PointNumber.
                    for (int i = 1; i < lstOut.Count - 1; i++)
                    {
                        token.ThrowIfCancellationRequested();
                        // A point where more than 120 seconds were spent is marked as a stop and
                        // always numbered. Otherwise a point is numbered only when its activity
                        // differs from the previous point's activity. For example, with middle
                        // activities WALKING (30 s), WALKING (200 s) and WALKING (10 s), they
                        // become Walking #1, Stop #2, and then an unnumbered Null.
                        if (lstOut[i].PointDurationSeconds > 120)
                        {
                            lstOut[i].Icon = "Stop.png";
                            lstOut[i].PointNumber = PointNumber++.ToString();
                        }
                        else
                        {
                            // The comparison is with the previous point even when that point was a
                            // stop. The first middle point, i = 1, always gets its activity icon.
                            if (i > 1 && lstOut[i].Activity == lstOut[i - 1].Activity)
                                lstOut[i].Icon = "Null.png";
                            else
                            {
                                switch (lstOut[i].Activity)
                                {
                                    case EnGpsActivity.IN_VEHICLE:
                                        lstOut[i].Icon = "InVehicle.png";
                                        lstOut[i].PointNumber = PointNumber++.ToString();
                                        break;
                                    case EnGpsActivity.ON_BICYCLE:
                                        lstOut[i].Icon = "OnBicycle.png";
                                        lstOut[i].PointNumber = PointNumber++.ToString();
                                        break;
                                    case EnGpsActivity.ON_FOOT:
                                        lstOut[i].Icon = "OnFoot.png";
                                        lstOut[i].PointNumber = PointNumber++.ToString();
                                        break;
                                    case EnGpsActivity.RUNNING:
                                        lstOut[i].Icon = "Running.png";
                                        lstOut[i].PointNumber = PointNumber++.ToString();
                                        break;
                                    case EnGpsActivity.STILL:
                                        lstOut[i].Icon = "STILL.png";
                                        lstOut[i].PointNumber = PointNumber++.ToString();
                                        break;
                                    case EnGpsActivity.WALKING:
                                        lstOut[i].Icon = "Walking.png";
                                        lstOut[i].PointNumber = PointNumber++.ToString();
                                        break;
                                    case EnGpsActivity.None:
                                        lstOut[i].Icon = "None.png";
                                        lstOut[i].PointNumber = PointNumber++.ToString();
                                        break;
                                    // Unrecognised activities get the blank icon and do not
                                    // consume a point number.
                                    default:
                                        lstOut[i].Icon = "Null.png";
                                        break;
                                }
                            }
                        }

                        // Running distance from the start, built by adding each point's own leg to
                        // the previous total. For example, legs of 100, 50 and 30 after the first
                        // point give 100, 150 and 180, counting from whatever value the first
                        // point already holds, since it is not assigned here.
                        lstOut[i].FromStartPointDistance = lstOut[i - 1].FromStartPointDistance + lstOut[i].FromLastPointDistance;
                    }
                    // The last point is skipped by the loop, so its running total is added
                    // separately here in the same way.
                    lstOut[lstOut.Count - 1].FromStartPointDistance = lstOut[lstOut.Count - 2].FromStartPointDistance + lstOut[lstOut.Count - 1].FromLastPointDistance;
                }
                return lstOut;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Uid is : {UserID} datem1:{Start} datem2:{End}");
                return null;
            }
        }

        /// <summary>
        /// Holds the shared instance. The explicit static constructor makes the runtime create it
        /// on the first access to this nested class, which happens when GpsInstance is first read,
        /// and the runtime runs that creation only once.
        /// </summary>
        private class NestedGps
        {
            static NestedGps() { }
            internal static readonly CLSGPS GpsInstance = new();
        }

        public static CLSGPS GpsInstance
        {
            get { return NestedGps.GpsInstance; }
        }
    }
}
