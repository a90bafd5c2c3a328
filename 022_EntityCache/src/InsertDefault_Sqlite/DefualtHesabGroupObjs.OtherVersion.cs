/*
 * Builds the default set of eleven hesab groups for a given context. Each group gets a fixed Guid,
 * a name passed through FixString, a two-digit code and a hesab type Guid. Each group is built by
 * CreateObject, and any exception is logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using EntityCache.Business.Accounting;
using PacketParser;
using static PacketParser.DefaultsCoding.ParentDefaults;

namespace EntityCache.InsertDefault_Sqlite
{
    public class DefualtHesabGroupObjs
    {
        /// <summary>
        /// The first digit of each code follows its type. 11 and 12 are Darayi, 21 and 22 are
        /// Bedehi, 31 is Sarmaye, 61 and 71 are HesabhayeSoodoZiani, and 91 to 94 are
        /// HesabHayeEntezami. Every group is created with status true.
        /// </summary>
        public static List<HesabGroupBusiness> ListAllHesabGroup(string contextGuid)
        {
            try
            {
              
                return new List<HesabGroupBusiness>() {
                    CreateObject (contextGuid,HesabGroupGuids.DarayiJari,"دارایی های جاری".FixString(),11,HesabTypeGuids.Darayi,true),
                        CreateObject (contextGuid,HesabGroupGuids.DarayiGheyreJari,"دارایی های غیر جاری".FixString(),12,HesabTypeGuids.Darayi,true),
                        CreateObject (contextGuid,HesabGroupGuids.BedehiJari,"بدهی های جاری".FixString(),21,HesabTypeGuids.Bedehi,true),
                        CreateObject (contextGuid,HesabGroupGuids.BedehiGheyreJari,"بدهی های غیر جاری".FixString(),22,HesabTypeGuids.Bedehi,true),
                        CreateObject (contextGuid,HesabGroupGuids.HoghooghSahebanSaham,"حقوق صاحبان سهام".FixString(),31,HesabTypeGuids.Sarmaye,true),
                        CreateObject (contextGuid,HesabGroupGuids.Hazine,"هزینه ها".FixString(),61,HesabTypeGuids.HesabhayeSoodoZiani,true),
                        CreateObject (contextGuid,HesabGroupGuids.Daramad,"درآمد ها".FixString(),71,HesabTypeGuids.HesabhayeSoodoZiani,true),
                        CreateObject (contextGuid,HesabGroupGuids.HesabEntezami,"حسابهای انتظامی".FixString(),91,HesabTypeGuids.HesabHayeEntezami,true),
                        CreateObject (contextGuid,HesabGroupGuids.TarafHesabEntezami,"طرف حساب های انتظامی".FixString(),92,HesabTypeGuids.HesabHayeEntezami,true),
                        CreateObject (contextGuid,HesabGroupGuids.HesabSanati,"حساب های صنعتی".FixString(),93,HesabTypeGuids.HesabHayeEntezami,true),
                        CreateObject (contextGuid,HesabGroupGuids.Other,"سایر حساب ها".FixString(),94,HesabTypeGuids.HesabHayeEntezami,true),
                    };

            }
            catch (Exception exp)
            {
                // Logs with an empty message template and returns an empty list, so callers never
                // receive null from this method.
                Serilog.Log.Error(exp, "");
                return new List<HesabGroupBusiness>();
            }
        }

        /// <summary>
        /// Modified is set to local DateTime.Now at build time, so each call stamps its own time.
        /// If construction throws, this returns null, and that null entry ends up in the caller's
        /// list instead of reaching its catch block.
        /// </summary>
        private static HesabGroupBusiness CreateObject(string contextGuid,Guid guid,string Name,int Code,Guid hesabTypeGuid,bool ST)
        {
            try
            {

                return new HesabGroupBusiness(contextGuid)
                {
                    Guid = guid,
                    Name = Name,
                    Code = Code,
                    Status = ST,
                    TypeGuid = hesabTypeGuid,
                    Modified=DateTime.Now
                };

            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                // Returns null, not an object, when construction fails.
                return null;
            }
        }
    }
}
