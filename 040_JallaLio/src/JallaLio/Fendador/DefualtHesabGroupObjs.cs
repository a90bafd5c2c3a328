/*
 * Builds the eleven default HesabGroup records for one context. Each record gets a fixed Guid, a
 * name passed through Text.FixString, a two-digit Code and the guid of the HesabType it belongs
 * to. The first digit of the Code follows the type: 11–12 Darayi, 21–22 Bedehi, 31 Sarmaye, 61 and
 * 71 HesabhayeSoodoZiani, 91–94 HesabHayeEntezami. Those type guids are the ones
 * DefualtHesabTypeObjs creates.
 */
using System;
using System.Collections.Generic;
using PacketParser;
using static PacketParser.DefaultsCoding.ParentDefaults;
using Serilog;
using EntityCache.Business.Accounting;

namespace JallaLio.Fendador
{
    public class  DefualtHesabGroupObjs
    {
        /// <summary>
        /// An exception while the list is built is logged and gives an empty list. This list has no
        /// null filter, so an entry whose CreateObject failed stays in it as a null element.
        /// </summary>
        public static List<HesabGroupBusiness> ListAllHesabGroup(string contextGuid)
        {
            try
            {
                // Every entry passes true for ST, so all default groups start with Status set.
                return new List<HesabGroupBusiness>()
                {
                   CreateObject(contextGuid,HesabGroupGuids.DarayiJari,Text.FixString("دارایی های جاری"),11,HesabTypeGuids.Darayi,true),
                CreateObject(contextGuid,HesabGroupGuids.DarayiGheyreJari,Text.FixString("دارایی های غیر جاری"),12,HesabTypeGuids.Darayi,true),
                CreateObject(contextGuid,HesabGroupGuids.BedehiJari,Text.FixString("بدهی های جاری"),21,HesabTypeGuids.Bedehi,true),
                 CreateObject(contextGuid,HesabGroupGuids.BedehiGheyreJari,Text.FixString("بدهی های غیر جاری"),22,HesabTypeGuids.Bedehi,true),
                CreateObject(contextGuid,HesabGroupGuids.HoghooghSahebanSaham,Text.FixString("حقوق صاحبان سهام"),31,HesabTypeGuids.Sarmaye,true),
                CreateObject(contextGuid,HesabGroupGuids.Hazine,Text.FixString("هزینه ها"),61,HesabTypeGuids.HesabhayeSoodoZiani,true),
                CreateObject(contextGuid,HesabGroupGuids.Daramad,Text.FixString("درآمد ها"),71,HesabTypeGuids.HesabhayeSoodoZiani,true),

                CreateObject(contextGuid,HesabGroupGuids.HesabEntezami,Text.FixString("حسابهای انتظامی"),91,HesabTypeGuids.HesabHayeEntezami,true),
                CreateObject(contextGuid,HesabGroupGuids.TarafHesabEntezami,Text.FixString("طرف حساب های انتظامی"),92,HesabTypeGuids.HesabHayeEntezami,true),
                CreateObject(contextGuid,HesabGroupGuids.HesabSanati,Text.FixString("حساب های صنعتی"),93,HesabTypeGuids.HesabHayeEntezami,true),
                CreateObject(contextGuid,HesabGroupGuids.Other,Text.FixString("سایر حساب ها"),94,HesabTypeGuids.HesabHayeEntezami,true)

                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new List<HesabGroupBusiness>();
            }
        }

        /// <summary>
        /// ST becomes Status. Modified is stamped with local DateTime.Now as each object is made,
        /// so entries in one list can differ by a few ticks.
        /// </summary>
        private static HesabGroupBusiness CreateObject(string contextGuid,Guid guid, string Name, int Code, Guid hesabTypeGuid, bool ST)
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
                    Modified = DateTime.Now
                };
            }
            catch (Exception ex)
            {
                // On failure the error is logged and null goes back into the caller's list
                // unchanged.
                Log.Error(ex, "");
                return null;
            }
        }
    }
}
