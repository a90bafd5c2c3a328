/*
 * Holds one BazaryabShahr row, a key plus Name, loaded by the id constructor and written back by
 * Save through Dal.BazaryabShahr with ContextGuid. Save inserts when Id is 0, which is both the
 * default and the value after a failed or empty load, and updates otherwise. All methods log
 * errors instead of throwing them.
 */
using System;
using AccountingUi.Bazaryab.Dal;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Bazaryab.Business;

internal class BazaryabShahr : IHasContext
{
    public BazaryabShahr(string contextGuid)
    {
        ContextGuid = contextGuid;
    }

    public BazaryabShahr(string contextGuid, int id)
    {
        ContextGuid = contextGuid;
        LoadData(id);
    }

    public int Id { get; private set; }

    public string Name { get; set; } = "";

    public bool Save()
    {
        try
        {
            if (Id == 0)
            {
                var bazaryabNahiye = new Dal.BazaryabShahr(ContextGuid);
                bazaryabNahiye.InsertRow(Name);
                return true;
            }

            var bazaryabNahiye1 = new Dal.BazaryabShahr(ContextGuid);
            bazaryabNahiye1.UpdateRow(Id, Name);
            return true;
        }
        catch (Exception e) { WebErrorLog.Instance.StartLog(e, ""); }

        return false;
    }

    #region LoadData

    private void LoadData(int id)
    {
        try
        {
            var ds = new Dal.BazaryabShahr(ContextGuid).SelectRow(id);
            LoadData(ds);
        }
        catch (Exception exception) { WebErrorLog.ErrorLogInstance.StartLog(exception, ""); }
    }
    private void LoadData(DsAccounting ds)
    {
        try
        {
            // Only the first row is read. With no rows, Id is reset to 0 and Name keeps its empty
            // default.
            if (ds.BazaryabShahr.Rows.Count > 0)
            {
                Id = ds.BazaryabShahr[0].ID;
                Name = ds.BazaryabShahr[0].Name;
            }
            else Id = 0;
        }
        catch (Exception exception) { WebErrorLog.ErrorLogInstance.StartLog(exception, ""); }
    }

    #endregion

    #region SelectAll

    /// <summary>
    /// Logs a failed query and returns an empty DsAccounting, so the caller gets no rows instead of
    /// an exception.
    /// </summary>
    public static DsAccounting SelectAll(string contextGuid)
    {
        try
        {
            return Dal.BazaryabShahr.SelectAll(contextGuid);
        }
        catch (Exception exception) { WebErrorLog.Instance.StartLog(exception, ""); return new DsAccounting(); }
    }

    #endregion

    /// <summary>
    /// Deletes by the id argument, not Id. Any exception is logged and returned as false.
    /// </summary>
    public bool Delete(int id)
    {
        try
        {
            Dal.BazaryabShahr.DeleteRow(ContextGuid, id);

            return true;
        }
        catch (Exception e)
        {
            WebErrorLog.ErrorLogInstance.StartLog(e, "خطا");
            return false;
        }
    }

    public string ContextGuid { get; set; }
}
