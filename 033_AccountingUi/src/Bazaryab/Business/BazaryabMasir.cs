/*
 * Wraps one BazaryabMasir row for editing, with IdShahr, IdNahiye, Asli, Faree and Description.
 * The id constructor fills the properties through Dal.BazaryabMasir.SelectRow, and SaveAsync
 * writes them back, inserting when Id is 0 and updating otherwise. Each data-layer call passes
 * ContextGuid, which the constructors set first. Errors are logged through WebErrorLog rather than
 * thrown, and save and delete report them as false.
 */
using System;
using System.Threading.Tasks;
using AccountingUi.Bazaryab.Dal;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Bazaryab.Business;

internal class BazaryabMasir : IHasContext
{
    public BazaryabMasir(string contextGuid)
    {
        ContextGuid = contextGuid;
    }

    public BazaryabMasir(string contextGuid, int id)
    {
        ContextGuid = contextGuid;
        // If the query fails or finds no row, Id stays 0, so a later SaveAsync inserts a new row
        // instead of updating one.
        LoadData(id);
    }

    public int Id { get; private set; }

    public int IdShahr { get; set; }
    public int IdNahiye { get; set; }

    public string Asli { get; set; } = "";
    public string Faree { get; set; } = "";
    public string Description { get; set; } = "";

    public async Task<bool> SaveAsync()
    {
        try
        {
            // Id 0 marks an object that was never filled from a row, because only LoadData assigns
            // Id.
            if (Id == 0)
            {
                var bazaryabMasir = new Dal.BazaryabMasir(ContextGuid);
                bazaryabMasir.InsertRow(IdShahr, IdNahiye, Asli, Faree, Description);
                return true;
            }

            var bazaryabMasir1 = new Dal.BazaryabMasir(ContextGuid);
            bazaryabMasir1.UpdateRow(Id, IdShahr, IdNahiye, Asli, Faree, Description);
            return true;
        }
        catch (Exception e)
        {
            WebErrorLog.ErrorLogInstance.StartLog(e, await "[خطای سیستم]".GetTranslateAsync());
            return false;
        }

    }

    #region LoadData

    private void LoadData(int id)
    {
        try
        {
            var ds = new Dal.BazaryabMasir(ContextGuid).SelectRow(id);
            LoadData(ds);
        }
        catch (Exception exception) { WebErrorLog.ErrorLogInstance.StartLog(exception, ""); }
    }
    private void LoadData(DsAccounting ds)
    {
        try
        {
            // Only the first row of the result is read, and an empty result resets Id to 0.
            if (ds.BazaryabMasir.Rows.Count > 0)
            {
                Id = ds.BazaryabMasir[0].ID;
                IdShahr = ds.BazaryabMasir[0].IDShahr;
                IdNahiye = ds.BazaryabMasir[0].IDNahiye;
                Asli = ds.BazaryabMasir[0].Asli;
                Faree = ds.BazaryabMasir[0].Faree;
                Description = ds.BazaryabMasir[0].Description;
            }
            else Id = 0;
        }
        catch (Exception exception) { WebErrorLog.ErrorLogInstance.StartLog(exception, ""); }
    }

    #endregion

    #region SelectAll

    /// <summary>
    /// On a failed query it logs and returns an empty DsAccounting, so callers get a dataset with
    /// no rows instead of an exception.
    /// </summary>
    public static DsAccounting SelectAll(string contextGuid)
    {
        try
        {
            return Dal.BazaryabMasir.SelectAll(contextGuid);
        }
        catch (Exception exception) { WebErrorLog.Instance.StartLog(exception, ""); return new DsAccounting(); }
    }

    #endregion

    #region DeleteAsync

    /// <summary>
    /// Deletes the row whose key is passed in, not the one held in Id, and leaves the loaded
    /// properties unchanged.
    /// </summary>
    public async Task<bool> DeleteAsync(int id)
    {
        try
        {
            Dal.BazaryabMasir.DeleteRow(ContextGuid, id);
            return true;
        }
        catch (Exception e)
        {
            WebErrorLog.ErrorLogInstance.StartLog(e, await "[خطا]".GetTranslateAsync());
            return false;
        }
    }

    #endregion

    public string ContextGuid { get; set; }
}
