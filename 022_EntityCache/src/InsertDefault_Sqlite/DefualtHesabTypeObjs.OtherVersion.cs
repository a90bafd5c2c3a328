/*
 * Builds the five default account types for a context, each with a fixed Guid from
 * ParentDefaults.HesabTypeGuids and a name passed through FixString. CreateObject returns null
 * when construction fails, and those nulls are filtered out, so the list can hold fewer than five
 * entries. A failure while building the list returns an empty one.
 */
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using static PacketParser.Text;
//------------------------
namespace EntityCache.InsertDefault_Sqlite
{
    //---------------------------
    //---------------------------
    public class DefualtHesabTypeObjs
    {
        //---------------------------------
        public static List<Business.Accounting.HesabTypeBusiness> ListAllHesabTypeDefault(string contextGuid)
        {
            try
            {
                // Entries follow the order Darayi, Bedehi, Sarmaye, HesabhayeSoodoZiani,
                // HesabHayeEntezami.
                return new List<Business.Accounting.HesabTypeBusiness>
                {
                    CreateObject(ParentDefaults.HesabTypeGuids.Darayi,FixString("دارایی"),contextGuid) , CreateObject(ParentDefaults.HesabTypeGuids.Bedehi,FixString("بدهی"),contextGuid),
                    CreateObject(ParentDefaults.HesabTypeGuids.Sarmaye,FixString("سرمایه"),contextGuid), CreateObject(ParentDefaults.HesabTypeGuids.HesabhayeSoodoZiani,FixString("حساب های سود و زیان"),contextGuid),
                    CreateObject(ParentDefaults.HesabTypeGuids.HesabHayeEntezami,FixString("حساب های انتظامی"),contextGuid)
                }.Where(p => p != null).ToList();
            }
            catch (Exception ex)
            {
                // An empty list means the seeding step saves no types.
                Log.Error(ex, "");
                return new List<Business.Accounting.HesabTypeBusiness>();
            }
        }
        //---------------------------
        private static Business.Accounting.HesabTypeBusiness CreateObject(Guid guid, string Name, string contextGuid)
        {
            try
            {
                // Only Guid and Name are set; every other property keeps whatever the constructor
                // gives it.
                var obj = new Business.Accounting.HesabTypeBusiness(contextGuid);
                obj.Guid = guid;
                obj.Name = Name;
                return obj;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
        //---------------------------------
    }
}
