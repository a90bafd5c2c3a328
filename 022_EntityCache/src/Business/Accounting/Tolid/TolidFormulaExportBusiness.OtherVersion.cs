/*
 * Export row for a Tolid formula, exposed as IBaseExportBusiness, that wraps the base validation.
 */
using EntityCache.Business.Accounting.Tolid.Base;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Base;
using System;

namespace EntityCache.Business.Accounting.Tolid;
public class TolidFormulaExportBusiness : BaseExportBusiness, IBaseExportBusiness
{

    public TolidFormulaExportBusiness(string contextGuid) : base(contextGuid)
    {
    }
    /// <summary>
    /// Runs the base validation and returns its results in a new object; an exception from the base
    /// is logged and stored in the result rather than thrown.
    /// </summary>
    public override PacketParser.BusinessLayer.ReturnedSaveFuncInfo CheckValidation(EnSystem system)
    {
        var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
        try
        {
            ret.AddReturnedValue(base.CheckValidation(system));
        }
        catch (Exception ex)
        { Serilog.Log.Error(ex, ""); ret.AddReturnedValue(ex); }
        return ret;
    }
}
