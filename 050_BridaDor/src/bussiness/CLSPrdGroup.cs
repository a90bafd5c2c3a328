/*
 * Reads, saves, lists and deletes product-group rows for one department in SQL Server, turning
 * each row into a WebPrdGroup through the shared private LoadData. A row is rebuilt from its
 * stored JSON snapshot in SerializedData when that gives a named group, otherwise column by
 * column. The public saves open one connection and hand it to the private SaveAsync, which writes
 * the row and then its delivery-status record on that same connection. Several methods handle a
 * failure by calling themselves again after a one-second pause with tryCount lowered by one, and a
 * single shared instance is reached through PrdGroupInstance.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;
namespace BridaDor.bussiness
{
  /// <summary>
  /// Each method that touches the database opens its own connection from
  /// ClsConnection.ConnectionString, except the private SaveAsync, which uses the connection its
  /// caller passes in.
  /// </summary>
  public class ClsPrdGroup : IDalProductGroup
  {
    /// <summary>
    /// Returns the group with this ID in the department, or null when no row matches. Cancellation
    /// is rethrown. Any other failure calls this method again after one second with tryCount
    /// lowered by one, so the default of 10 allows up to 11 attempts before the error is logged and
    /// null returned.
    /// </summary>
    public async Task<WebPrdGroup> LoadDataAsync(short ID, short DepID, CancellationToken cancellationToken, short tryCount = 10)
    {
      using var mon = new JaegerMonitor("LoadDataAsync");
      try
      {
        WebPrdGroup ret = null;
        using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
        {
          using SqlCommand cmd = new SqlCommand("[sp_Web_PrdGroup_SelectRow]", cn);
          cmd.CommandType = System.Data.CommandType.StoredProcedure;
          cmd.Parameters.AddWithValue("ID", ID);
          cmd.Parameters.AddWithValue("DepID", DepID);
          await cn.OpenAsync();
          using SqlDataReader dr = await cmd.ExecuteReaderAsync();
          // Only the first row the procedure returns is mapped.
          if (await dr.ReadAsync())
            ret = this.LoadData(dr);
          cn.Close();
          return ret;
        }
      }
      catch (OperationCanceledException ce)
      {
        throw;
      }
      catch (Exception ex)
      {
        if (tryCount > 0)
        {
          await Task.Delay(1000);
          return await LoadDataAsync(ID, DepID, cancellationToken, (short)(tryCount - 1));
        }
        else
          WebErrorLog.ErrorLogInstance.StartLog(ex);
        return null;
      }
    }
    /// <summary>
    /// Maps the reader's current row. stp records how far mapping got, so a failure is logged with
    /// that step, for example Line:80 when the Guid column cannot be parsed.
    /// </summary>
    private WebPrdGroup LoadData(SqlDataReader dr)
    {
      WebPrdGroup ret = null;
      int stp = 0;
      try
      {
        stp = 1;
        // A DBNull or empty snapshot skips straight to building the group from the columns.
        if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
        {
          stp = 2;
          var jsonData = dr["SerializedData"].ToString();
          jsonData.Replace(",\"Code\":\"\",\",\"", "");
          ret = Serializable<WebPrdGroup>.FromString(jsonData);
          if (ret != null)
          {
            stp = 10;
            if (dr["ResetTime"] != DBNull.Value)
              ret.ResetTime = (DateTime)dr["ResetTime"];
            // A snapshot without a positive Id takes its Id from the ID column.
            if (ret.Id <= 0)
              ret.Id = (short)dr["ID"];
            stp = 20;
            // A snapshot whose Name is empty is dropped, and the group is rebuilt from the columns
            // below.
            if (!string.IsNullOrEmpty(ret.Name))
            {
              stp = 25;
              return ret;
            }
          }
        }
        stp = 30;
        ret = new WebPrdGroup();
        object dValue = null;
        ret.Id = (short)dr["ID"];
        if (dr["ResetTime"] != DBNull.Value)
          ret.ResetTime = (DateTime)dr["ResetTime"];
        stp = 35;
        ret.Name = dr["name"].ToString();
        ret.Description = dr["description"].ToString();
        ret.Status = (bool)dr["Status"];
        // A NULL ParentID comes back as DBNull, which passes the null check, gives an empty string
        // and fails TryParse, so ParentId ends up 0.
        dValue = dr["ParentID"];
        short ParentID = (short)0;
        stp = 40;
        if (dValue != null)
        {
          Int16.TryParse(dValue.ToString(), out ParentID);
        }
        stp = 45;
        ret.ParentId = ParentID;
        dValue = dr["Code"];
        if (dValue != null)
        {
          ret.Code = PacketParser.Utilities.ParseToLong(dValue.ToString(), 0);
        }
        stp = 50;
        dValue = dr["fullCode"];
        if (dValue != null)
        {
          ret.FullCode = PacketParser.Utilities.ParseToLong(dValue.ToString(), 0);
        }
        stp = 55;
        dValue = dr["Html_FullCode"];
        if (dValue != null)
        {
          ret.HtmlFull = dValue.ToString();
        }
        stp = 60;
        dValue = dr["Html_Quick"];
        if (dValue != null)
        {
          ret.HtmlQuick = dValue.ToString();
        }
        stp = 65;
        dValue = dr["Pic"];
        if (dValue != null)
        {
          ret.Pic = dValue.ToString();
        }
        stp = 70;
        // A bit column reads as "True" or "False", which Boolean.TryParse accepts. DBNull gives an
        // empty string, which leaves Special false.
        dValue = dr["Special"];
        bool sp = false;
        if (dValue != null)
        {
          Boolean.TryParse(dValue.ToString(), out sp);
          ret.Special = sp;
        }
        stp = 80;
        // Guid.Parse throws on an empty or malformed value. The catch then returns the group with
        // every field set so far.
        ret.Guid = Guid.Parse(dr["Guid"].ToString());
        stp = 85;
        return ret;
      }
      catch (Exception ex)
      {
        // Any failure still returns the partly filled group, or null if the failure came before
        // one was created.
        WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{stp}");
        return ret;
      }
      finally
      {
        // Also runs on the early return of a snapshot group. Any status other than FetchData or
        // Merge is forced to FetchData.
        if (ret != null && ret.ServerStatus != ServerStatusForClient.FetchData && ret.ServerStatus != ServerStatusForClient.Merge)
          ret.ServerStatus = ServerStatusForClient.FetchData;
      }
    }
    /// <summary>
    /// Returns every group changed in the last twenty years by handing that cut-off to the
    /// modified-date query.
    /// </summary>
    public Task<List<WebPrdGroup>> SearchAsync(short depId, CancellationToken token, Dictionary<string, string> filters, Dictionary<string, string> orderBy)
    {
      return GetAllAsync(depId, DateTime.Now.AddYears(-20), default);
    }

    /// <summary>
    /// Saves one group with sender hash 0. A save that still fails after its retries becomes an
    /// error on the returned info. Cancellation is rethrown, and other exceptions are logged with
    /// the item's identity and attached to the result.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SaveAsync(short DepId, ENSource source, WebPrdGroup item, CancellationToken token, short tryCount = 10)
    {
      using var mon = new JaegerMonitor("SaveAsync");
      var ret = new ReturnedSaveFuncInfo();
      try
      {
        using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
        {
          cn.Open();
          token.ThrowIfCancellationRequested();
          var res = await SaveAsync(cn, DepId, 0, source, item, token, tryCount);
          if (!res.SaveResultStatus)
            ret.AddError(res.Message);
          cn.Close();
        }
      }
      catch (OperationCanceledException)
      {
        throw;
      }
      catch (Exception ex)
      {
        WebErrorLog.ErrorLogInstance.StartLog(ex, $"DepId:{DepId}/Id:{item?.Id ?? -1}/Guid:{item?.Guid}/Name:{item?.Name}");
        ret.AddReturnedValue(ex);
      }
      return ret;
    }

    /// <summary>
    /// Saves the items in list order over one shared connection. An item that fails after its own
    /// retries gets a response with SaveResultStatus false, and the loop moves on to the next item.
    /// </summary>
    public async Task<List<SaveResponse>> SaveAsync(short DepId, long hashid, ENSource source, List<WebPrdGroup> list, CancellationToken token, short tryCount = 10)
    {
      using var mon = new JaegerMonitor("SaveAsync");
      var ret = new List<SaveResponse>();
      try
      {
        using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
        {
          cn.Open();
          foreach (var item in list)
          {
            token.ThrowIfCancellationRequested();

            ret.Add(await SaveAsync(cn, DepId, hashid, source, item, token, tryCount));
          }
          cn.Close();
        }
      }
      catch (OperationCanceledException ce)
      {
        throw;
      }
      catch (Exception ex)
      {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
        throw;
      }
      return ret;
    }

    /// <summary>
    /// Writes one group and its delivery record on the caller's open connection. Each retry reuses
    /// that connection and the same item.
    /// </summary>
    private async Task<SaveResponse> SaveAsync(SqlConnection cn, short DepId, long hashid, ENSource source, WebPrdGroup item, CancellationToken cancellationToken, short tryCount = 10)
    {
      using var mon = new JaegerMonitor("SaveAsync");
      SaveResponse ret = new SaveResponse();
      try
      {
        try
        {

          // The status is set before item.ToString(false) below, so the stored JSON snapshot
          // carries it.
          if (source == ENSource.WebSite)
            item.ServerStatus = ServerStatusForClient.Merge;
          else
            item.ServerStatus = ServerStatusForClient.FetchData;

          cancellationToken.ThrowIfCancellationRequested();
          SqlCommand cmd = new SqlCommand("[sp_Web_PrdGroup_SaveSerializedData]", cn);
          cmd.CommandType = System.Data.CommandType.StoredProcedure;
          cmd.Parameters.AddWithValue("ID", item.Id);
          cmd.Parameters.AddWithValue("DepID", DepId);
          cmd.Parameters.AddWithValue("name", item.Name);
          cmd.Parameters.AddWithValue("description", item.Description ?? "");
          cmd.Parameters.AddWithValue("Status", item.Status);
          cmd.Parameters.AddWithValue("ParentID", item.ParentId);
          cmd.Parameters.AddWithValue("FullCode", item.FullCode);
          cmd.Parameters.AddWithValue("Code", item.Code);
          cmd.Parameters.AddWithValue("Pic", item.Pic);
          cmd.Parameters.AddWithValue("Html_FullCode", item.HtmlFull ?? "");
          cmd.Parameters.AddWithValue("GUID", item.Guid);
          cmd.Parameters.AddWithValue("Html_Quick", item.HtmlQuick ?? "");
          cmd.Parameters.AddWithValue("Special", item.Special);
          cmd.Parameters.AddWithValue("SerializedData", item.ToString(false));
          cancellationToken.ThrowIfCancellationRequested();
          await cmd.ExecuteNonQueryAsync(cancellationToken);
          // Website saves update the existing delivery entry for the Detail part. Saves from any
          // other source add a new entry that carries the sender hash.
          if (source == ENSource.WebSite)
          {
            CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(DepId, cn, item.Guid, EntityPart.Detail, true, 0);
          }
          else
          {
            var enedln = new WebEntitiesDeliveryStatus()
            {
              Guid = item.Guid,
              DepId = DepId,
              SenderHashId = hashid,
              EntityPart = EntityPart.Detail
            };
            CLSEntitiesDeliveryStatus.Save(enedln, null, cn);
          }
          // On success the response holds the host prefix followed by the group's Guid.
          ret.HostRefrenced = WebHesabDAL.ClsConnection.HostPrefix + item.Guid.ToString();
          ret.ReferencedId = 0;
          ret.Guid = item.Guid;
          ret.Date = DateTime.Now;
          ret.SaveResultStatus = true;
        }
        catch (OperationCanceledException ce)
        {
          throw;
        }
        catch (Exception ex)
        {
          // When the retry count reaches zero, the error is logged and returned in the response
          // instead of being thrown.
          if (tryCount > 0)
          {
            await Task.Delay(1000);
            return await SaveAsync(cn, DepId, hashid, source, item, cancellationToken, (short)(tryCount - 1));
          }
          else
          {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
            ret.Guid = item.Guid;
            ret.Date = DateTime.Now;
            ret.Message = ex.Message;
            ret.SaveResultStatus = false;
            ret.Shortmessage = ex.Message;
          }
        }
      }
      finally
      {
        // Runs once for every recursive attempt, so each attempt's monitor gets the item's tags.
        if (mon != null)
        {

          mon.SetTag("DepId", DepId);
          mon.SetTag("Id", item?.Id ?? 0);
          mon.SetTag("Name", item?.Name ?? "");
          mon.SetTag("Guid", item?.Guid.ToString() ?? Guid.Empty.ToString());
        }
      }
      return ret;
    }

    /// <summary>
    /// Lists at most top groups of a department in name order. A parentId of 0 or below applies no
    /// parent filter.
    /// </summary>
    public  async Task<List<WebPrdGroup>> GetAllAsync(int top, short departmentId, short parentId, bool justActive, CancellationToken cancellationToken, short tryCount = 10)
    {
      using var mon = new JaegerMonitor("GetAllAsync");
        try
      {
        List<WebPrdGroup> ret1 = new List<WebPrdGroup>();
        using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
        {


          SqlCommand cmd = new SqlCommand("", cn);
          cmd.CommandType = System.Data.CommandType.Text;
          cmd.Parameters.AddWithValue("@DepID", departmentId);
          cmd.Parameters.AddWithValue("@Top", top);
          // With justActive and parentId 5 the text becomes select top (@Top) * from
          // [Web_PrdGroup] where Status='true' and DepID=@DepID And ParentID=@ParentID order by
          // [name], with every value passed as a parameter.
          cmd.CommandText = "select top (@Top) * from [Web_PrdGroup]";
          cmd.CommandText += " where ";
          if (justActive)
            cmd.CommandText += " Status='true' and ";
          cmd.CommandText += " DepID=@DepID ";
          if (parentId > 0)
          {
            cmd.Parameters.AddWithValue("@ParentID", parentId);
            cmd.CommandText += " And ParentID=@ParentID order by [name]";
          }
          else
            cmd.CommandText += " order by [name]";
          await cn.OpenAsync(cancellationToken);
          using SqlDataReader dr = await cmd.ExecuteReaderAsync(cancellationToken);
          while (await dr.ReadAsync(cancellationToken))
          {
            // A cancelled token seen between rows returns null instead of a partial list.
            if (cancellationToken.IsCancellationRequested)
            {
              cn.Close();
              return default;
            }
            // Active listings also leave out groups whose name contains '#'.
            var pg = LoadData(dr);
            if (pg != null)
              if (!justActive || (justActive && !pg.Name.Contains("#")))
                ret1.Add(pg);
          }

          dr.Close();


          cn.Close();
        }
        // For active listings, a non-empty AccessPRDU1000 setting limits the result to the IDs it
        // lists.
        if (justActive)
        {
          var appset = await CLSApplicationSetting.ApplicationSettingInstance.LoadDataAsync(departmentId, "AccessPRDU1000");
          if (!string.IsNullOrEmpty(appset?.Val))
          {
            List<char> cr = new List<char>() { ',' };
            // The value is split on commas without trimming, so "3,7" keeps Ids 3 and 7, while "3,
            // 7" keeps only 3 because " 7" does not match "7".
            List<string> lst = appset.Val.Split(cr.ToArray()).ToList();
            return ret1.Where(e => e.Id > 0 && lst.Contains(e.Id.ToString())).ToList();
          }
        }
        // Groups with an Id of 0 or below are never returned.
        return ret1.Where(e => e.Id > 0).ToList();

      }
      catch (OperationCanceledException)
      {
        throw;
      }
      catch (Exception ex)
      {

        // Cancellation thrown by the async open or reader is rethrown above, so only other
        // failures are retried until the count runs out.
        if (tryCount > 0)
        {
          await Task.Delay(1000);
          return await GetAllAsync(top, departmentId, parentId, justActive, cancellationToken, (short)(tryCount - 1));
        }
        else
          WebErrorLog.ErrorLogInstance.StartLog(ex);
        return null;
      }
    }
    /// <summary>
    /// Returns the department's groups that the procedure selects for the Modified cut-off, mapped
    /// through LoadData.
    /// </summary>
    public async Task<List<WebPrdGroup>> GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken, short tryCount = 10)
    {
      using var mon = new JaegerMonitor("GetAllAsync");
      try
      {
        List<WebPrdGroup> ret1 = new List<WebPrdGroup>();
        using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
        {

          SqlCommand cmd = new SqlCommand("sp_Web_PrdGroup_SelectByModified", cn);
          cmd.CommandType = System.Data.CommandType.StoredProcedure;
          cmd.Parameters.AddWithValue("DepId", DepId);
          cmd.Parameters.AddWithValue("Modified", Modified);

          cn.Open();
          using (SqlDataReader dr = cmd.ExecuteReader())
          {
            while (dr.Read())
            {
              // A cancelled token returns null instead of a partial list.
              if (cancellationToken.IsCancellationRequested)
              {
                cn.Close();
                return default;
              }
              ret1.Add(this.LoadData(dr));
            }
            dr.Close();
          }

          cn.Close();
        }
        return ret1;

      }
      catch (Exception ex)
      {

        // Every exception here goes to the retry path, and null is returned once tryCount reaches
        // zero.
        if (tryCount > 0)
        {
          await Task.Delay(1000);
          var ret = await GetAllAsync(DepId, Modified, cancellationToken, (short)(tryCount - 1));
          return ret;
        }
        else
          WebErrorLog.ErrorLogInstance.StartLog(ex);
        return null;
      }
    }


    /// <summary>
    /// Removes every group row of the department with a single statement, not a retry. Returns
    /// false after logging any failure.
    /// </summary>
    public bool DeleteByDepID(short DepID)
    {
      using var mon = new JaegerMonitor("DeleteByDepID");
      try
      {
        using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
        {
          SqlCommand cmd = new SqlCommand("delete from Web_PrdGroup where DepID=@DepID", cn);
          cmd.CommandType = System.Data.CommandType.Text;
          cmd.Parameters.AddWithValue("@DepID", DepID);
          cn.Open();
          cmd.ExecuteNonQuery();
          cn.Close();
        }
        return true;
      }
      catch (Exception ex)
      {

        WebErrorLog.ErrorLogInstance.StartLog(ex);
        return false;
      }
    }

    /// <summary>
    /// Deletes by clearing Status and saving the group again, so the row stays in the table as
    /// inactive.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> DeleteAsync(short DepId, Guid groupGuid, ENSource source, CancellationToken cancellationToken, short tryCount = 10)
    {
      using var mon = new JaegerMonitor("DeleteAsync");
      ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
      try
      {
        // This lookup also returns null on a database error, which is then reported as an invalid
        // Guid.
        var existsItem = await LoadDataAsync(DepId, groupGuid, cancellationToken);
        if (existsItem == null)
          return ret.AddError($"Guid({groupGuid}) is not valid on table productGroups");
        existsItem.Status = false;
        ret.AddReturnedValue(await SaveAsync(DepId, source, existsItem, cancellationToken));
      }
      catch (Exception ex)
      {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
        ret.AddError(ex.Message);
      }
      return ret;

    }

    /// <summary>
    /// Looks a group up by Guid within the department. Errors are logged and return null without a
    /// retry.
    /// </summary>
    public async Task<WebPrdGroup> LoadDataAsync(short DepId, Guid groupGuid, CancellationToken cancellationToken, short tryCount = 10)
    {
      using var mon = new JaegerMonitor("LoadDataAsync");
      try
      {

        WebPrdGroup ret = null;
        using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
        {
          using SqlCommand cmd = new SqlCommand($"[sp_Web_PrdGroup_SelectRowByGuid]", cn);
          cmd.CommandType = System.Data.CommandType.StoredProcedure;
          cmd.Parameters.AddWithValue("guid", groupGuid);
          cmd.Parameters.AddWithValue("DepID", DepId);
          await cn.OpenAsync();
          using SqlDataReader dr = await cmd.ExecuteReaderAsync();
          if (await dr.ReadAsync())
            ret = LoadData(dr);

          cn.Close();
          return ret;
        }

      }
      catch (Exception ex)
      {
        WebErrorLog.ErrorLogInstance.StartLog(ex);
        return null;
      }
    }

    /// <summary>
    /// The shared instance, created the first time this property is read.
    /// </summary>
    public static ClsPrdGroup PrdGroupInstance
    {
      get
      {
        return NestedPrdGroup.PrdGroupInstance;
      }
    }
    /// <summary>
    /// The explicit static constructor makes the runtime build PrdGroupInstance only when this
    /// nested class is first used, and type initialization runs once even when several threads
    /// reach it together.
    /// </summary>
    class NestedPrdGroup
    {
      static NestedPrdGroup() { }

      internal static readonly ClsPrdGroup PrdGroupInstance = new ClsPrdGroup();

    }
  }
}
