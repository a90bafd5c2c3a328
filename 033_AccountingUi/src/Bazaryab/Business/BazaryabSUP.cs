/*
 * Represents one BazaryabSup row that links Supid, Bazid and MantagheId with a Description, read
 * and written through Dal.BazaryabSUP under ContextGuid. The constructor that takes bazaryabId
 * looks the row up by that bazaryab key, not by the row's own Id, and copies the first match. Save
 * inserts when Id is 0 and updates otherwise. Delete removes the row named by Id.
 */
using System;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Bazaryab.Business;

/// <summary>
/// مشخصات پشتیبان ها بازاریاب
/// </summary>
public class BazaryabSup : IHasContext
{
    public BazaryabSup(string contextGuid,int bazaryabId)
    {
        ContextGuid = contextGuid;
        // The argument is matched against the bazaryab key, so Id becomes the key of the row
        // found, or 0 if there is none.
        LoadData(bazaryabId);
    }

    public BazaryabSup(string contextGuid)
    {
        ContextGuid = contextGuid;
    }

    /// <summary>
    /// کد ردیف
    /// </summary>
    public int Id { get; private set; }

    /// <summary>
    /// کد پشتیبان
    /// </summary>
    public int Supid { get; set; }

    /// <summary>
    /// کد بازاریاب
    /// </summary>
    public int Bazid { get; set; }
    /// <summary>
    /// کد منطقه
    /// </summary>
    public int MantagheId { get; set; }
    /// <summary>
    /// توضیحات
    /// </summary>
    private string _description = "";
    public string Description
    {
        get => _description;
        // A non-null value passes through FixString, and null becomes an empty string, so
        // Description never holds null.
        set => _description = value?.FixString() ?? "";
    }

    /// <summary>
    /// ذخیره در دیتابس
    /// </summary>
    /// <returns></returns>
    public bool Save()
    {
        // Unlike Delete, Save has no catch, so a data-layer exception reaches the caller instead
        // of becoming false.
        if (Id == 0)
        {
            var sup = new Dal.BazaryabSUP(ContextGuid);
            sup.InsertRow(Supid, Bazid, MantagheId, Description);
            return true;
        }
        else
        {
            var sup = new Dal.BazaryabSUP(ContextGuid);
            sup.UpdateRow(Id, Supid, Bazid, MantagheId, Description);
            return true;
        }
    }

    /// <summary>
    /// حذف رکورد
    /// </summary>
    /// <returns></returns>
    public bool Delete()
    {
        try
        {
            var dalBazaryabSup = new Dal.BazaryabSUP(ContextGuid);
            // This uses the Id property, so an instance that was never loaded passes 0 here.
            dalBazaryabSup.DeleteRow(Id);
            return true;
        }
        catch (Exception e) { WebErrorLog.ErrorLogInstance.StartLog(e, ""); return false; }
    }



    #region LoadData

    private void LoadData(int bazaryabId)
    {
        try
        {
            var ds = new Dal.BazaryabSUP(ContextGuid).SelectRowByBazaryabID(bazaryabId);
            LoadData(ds);
        }
        catch (Exception e) { WebErrorLog.ErrorLogInstance.StartLog(e, ""); }
    }

    private void LoadData(DsAccounting ds)
    {
        try
        {
            if (ds.BazaryabSUP.Rows.Count > 0)
            {
                Id = ds.BazaryabSUP[0].ID;
                Supid = ds.BazaryabSUP[0].SUPID;
                Bazid = ds.BazaryabSUP[0].BAZID;
                MantagheId = ds.BazaryabSUP[0].MantagheID;
                // A null Description column is skipped, which keeps the empty default. Reading a
                // null column through a typed row accessor throws, so the check must come first.
                if (!ds.BazaryabSUP[0].IsDescriptionNull())
                    Description = ds.BazaryabSUP[0].Description;
            }
            else
                Id = 0;
        }
        catch (Exception e) { WebErrorLog.ErrorLogInstance.StartLog(e, ""); }
    }

    #endregion

    #region ContextPropection
    public string ContextGuid { get; set; }
    #endregion
}
