/*
 * Builds the default account-group records for a context. Each has a fixed Guid from
 * HesabGroupGuids, a name passed through FixString, a numeric code, an account-type Guid and an
 * active status. ListAllHesabGroup supplies the list to the seeding step, which saves it after the
 * account types the groups refer to. CreateObject stamps each record with the local time of its
 * creation.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using static EntityCache.Business.Accounting.HesabGroupBusiness;
using static PacketParser.DefaultsCoding.ParentDefaults;
using static PacketParser.Text;
//-----------------------------
namespace EntityCache.InsertDefault_Sqlite
{
    //--------------------------
    //-------------------------
    public class DefualtHesabGroupObjs
    {
        //-------------------------------
        public static List<HesabGroupBusiness> ListAllHesabGroup(string contextGuid)
        {
            try
            {
                // Eleven groups, where the first digit of each code follows the type: 11 and 12 go
                // with Darayi, 21 and 22 with Bedehi, 31 with Sarmaye, 61 and 71 with
                // HesabhayeSoodoZiani, and 91 to 94 with HesabHayeEntezami. All are created with
                // Status true.
                return new List<HesabGroupBusiness>
                {
                    CreateObject (contextGuid, HesabGroupGuids.DarayiJari, FixString("دارایی های جاری"), 11, HesabTypeGuids.Darayi, true),
                    CreateObject (contextGuid, HesabGroupGuids.DarayiGheyreJari, FixString("دارایی های غیر جاری"), 12 , HesabTypeGuids.Darayi, true),
                    CreateObject (contextGuid, HesabGroupGuids.BedehiJari, FixString("بدهی های جاری"),21, HesabTypeGuids.Bedehi, true),
                    CreateObject (contextGuid, HesabGroupGuids.BedehiGheyreJari, FixString("بدهی های غیر جاری"), 22, HesabTypeGuids.Bedehi, true),
                    CreateObject (contextGuid, HesabGroupGuids.HoghooghSahebanSaham, FixString("حقوق صاحبان سهام"), 31, HesabTypeGuids.Sarmaye, true),
                    CreateObject (contextGuid, HesabGroupGuids.Hazine, FixString("هزینه ها"), 61 , HesabTypeGuids.HesabhayeSoodoZiani, true),
                    CreateObject (contextGuid, HesabGroupGuids.Daramad, FixString("درآمد ها"), 71 , HesabTypeGuids.HesabhayeSoodoZiani, true),
                    CreateObject (contextGuid, HesabGroupGuids.HesabEntezami, FixString("حسابهای انتظامی"), 91, HesabTypeGuids.HesabHayeEntezami, true),
                    CreateObject (contextGuid, HesabGroupGuids.TarafHesabEntezami, FixString("طرف حساب های انتظامی"), 92, HesabTypeGuids.HesabHayeEntezami, true),
                    CreateObject (contextGuid, HesabGroupGuids.HesabSanati, FixString("حساب های صنعتی"), 93, HesabTypeGuids.HesabHayeEntezami, true),
                    CreateObject (contextGuid, HesabGroupGuids.Other, FixString("سایر حساب ها"), 94, HesabTypeGuids.HesabHayeEntezami, true),
                    //----------------------
                };
            }
            catch (Exception ex)
            {
                // Any failure yields an empty list, so the caller saves no groups at all rather
                // than a partial set.
                Log.Error(ex, "");
                return new List<HesabGroupBusiness>();
            }
        }
        //-------------------------------
        private static HesabGroupBusiness CreateObject(string contextGuid, Guid guid, string Name, int Code, Guid hesabTypeGuid, bool ST)
        {
            try
            {
                // Modified takes DateTime.Now separately for each object, so timestamps may differ
                // slightly between groups built in one run.
                return new HesabGroupBusiness(contextGuid)
                {
                    Guid = guid,
                    Name = Name,
                    Code = Code,
                    Status = ST,
                    TypeGuid = hesabTypeGuid,
                    Modified = DateTime.Now
                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // default here is null, and the list above does not filter out nulls, so a failed
                // creation leaves a null entry in it.
                return default;
            }
        }
    }
}
