/*
 * Builds the default set of six TafsilGroupBusiness groups for one context. For each group,
 * ListAllTafsilGroupsDefault supplies a fixed Guid and a Moein Guid from ParentDefaults, a name
 * run through FixString, a three-letter Tbl tag and a CodeMin/CodeMax pair. CreateObject copies
 * the Moein Guid into all eight Moein properties, passes it to SetMoeinGuid as well, and returns
 * null on failure so the list drops that group. A failure outside CreateObject gives an empty
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.DefaultsCoding;
using Serilog;

namespace JallaLio.Fendador;
public class TafsilLevelDefultObjs
{


    /// <summary>
    /// Internal, so only callers in this assembly can get these defaults.
    /// </summary>
    internal static List<TafsilGroupBusiness> ListAllTafsilGroupsDefault(string contextGuid)
    {
        try
        {
            // The list is not in code order: the Hazineha range 204000–204999 comes before
            // Sandooghs at 202000–202999. The six ranges do not overlap. For example,
            // PersonsAndCompany spans 1–199999 and Others spans 210000–219999, which leaves
            // 200000–201999 and 206000–209999 unassigned here.
            return (new List<TafsilGroupBusiness> {
                CreateObject(
                    contextGuid,
                    ParentDefaults.TafsilLevelGuids.PersonsAndCompany,
                    "اشخاص و شرکت ها".FixString(),
                    "CUS",
                    1,
                    199999,
                    ParentDefaults.MoeinCoding.CLSMoein9
                    ),
                CreateObject(
                    contextGuid,
                    ParentDefaults.TafsilLevelGuids.Hazineha,
                    "هزینه ها".FixString(),
                    "HAZ",
                    204000,
                    204999,
                    ParentDefaults.MoeinCoding.CLSMoein11
                    ),
                CreateObject(
                    contextGuid,
                    ParentDefaults.TafsilLevelGuids.Bardashts,
                    "برداشت ها".FixString(),
                    "BAR",
                    205000,
                    205999,
                    ParentDefaults.MoeinCoding.CLSMoein3
                    ),

                CreateObject(
                    contextGuid,
                    ParentDefaults.TafsilLevelGuids.Sandooghs,
                    "صندوق ها".FixString(),
                    "SAN",
                    202000,
                    202999,
                    ParentDefaults.MoeinCoding.CLSMoein7
                    ),

                CreateObject(
                    contextGuid,
                    ParentDefaults.TafsilLevelGuids.Banks,
                    "بانک ها".FixString(),
                    "BNK",
                    203000,
                    203999,
                    ParentDefaults.MoeinCoding.CLSMoein4
                    ),
                CreateObject(
                    contextGuid,
                    ParentDefaults.TafsilLevelGuids.Others,
                    "سایر".FixString(),
                    "OTH",
                    210000,
                    219999,
                    Guid.Empty
                    )
            }.Where(p => p != null).ToList());
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            return new List<TafsilGroupBusiness> { };
        }
    }

    private static TafsilGroupBusiness CreateObject(
        string contextGuid,
        Guid guid,
        string name,
        string tbl,
        long codeMin,
        long codeMax,
        Guid moeinGuid)
    {
        try
        {
            var ret = new TafsilGroupBusiness(contextGuid)
            {
                Guid = guid,
                Name = name,
                CodeMin = codeMin,
                CodeMax = codeMax,
                Tbl = tbl,
                Status = true,
                Modified = DateTime.Now,
                MoeinSellGuid = moeinGuid,
                MoeinBuyGuid = moeinGuid,
                MoeinBackSellGuid = moeinGuid,
                MoeinBackBuyGuid = moeinGuid,
                MoeinReceptionGuid = moeinGuid,
                MoeinPardakhtGuid = moeinGuid,
                MoeinAmaniMaNazdDigaranGuid = moeinGuid,
                MoeinAmaniDigaranNazdMaGuid = moeinGuid,
                Description=""
            };

            // SetMoeinGuid is called after the initializer, when the same moeinGuid is already set
            // on all eight Moein properties.
            ret.SetMoeinGuid(moeinGuid);
            return ret;
        }
        catch (Exception ex)
        {
            // The group name is not logged, so the log does not show which group was dropped.
            Log.Error(ex, "");
            return null;
        }
    }

}
