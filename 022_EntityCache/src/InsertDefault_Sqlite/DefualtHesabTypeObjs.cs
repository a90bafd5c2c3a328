/*
 * Produces the five default account types for the given context, with fixed Guids from
 * HesabTypeGuids and names run through the FixString extension. Objects that fail come back as
 * null and are removed by the Where filter. An exception while building the list gives an empty
 * list after logging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityCache.Business.Accounting;
using PacketParser;
using static PacketParser.DefaultsCoding.ParentDefaults;

namespace EntityCache.InsertDefault_Sqlite
{
    public class DefualtHesabTypeObjs
    {
        public static List<HesabTypeBusiness> ListAllHesabTypeDefault(string contextGuid)
        {
            try
            {
                return (new List<HesabTypeBusiness>() {
                   CreateObject(HesabTypeGuids.Darayi,"دارایی".FixString(),contextGuid),
                        CreateObject(HesabTypeGuids.Bedehi,"بدهی".FixString(),contextGuid),
                        CreateObject(HesabTypeGuids.Sarmaye,"سرمایه".FixString(),contextGuid),
                        CreateObject(HesabTypeGuids.HesabhayeSoodoZiani,"حساب های سود و زیان".FixString(),contextGuid),
                        CreateObject(HesabTypeGuids.HesabHayeEntezami,"حساب های انتظامی".FixString(),contextGuid),
                }).Where(p => p != null).ToList();
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                return new List<HesabTypeBusiness>();
            }
        }

        private static HesabTypeBusiness CreateObject(Guid guid,string Name,string contextGuid)
        {
            try
            {

                // The object initializer sets only Guid and Name, after the constructor has
                // received contextGuid.
                return new HesabTypeBusiness(contextGuid)
                {
                    Guid = guid,
                    Name = Name
                };

            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                // null tells the caller's Where filter to drop this entry.
                return null;
            }
        }
    }
}
