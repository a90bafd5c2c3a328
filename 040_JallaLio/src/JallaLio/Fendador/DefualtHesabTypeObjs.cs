/*
 * Builds the five default HesabType records for one context. Each record gets a fixed Guid and a
 * name passed through Text.FixString, and HesabGroup entries point to it through TypeGuid.
 * CreateObject turns a failed construction into a logged null, and the Where filter removes it. An
 * exception while the list is built gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PacketParser;
using static PacketParser.DefaultsCoding.ParentDefaults;
using Serilog;
using EntityCache.Business.Accounting;

namespace JallaLio.Fendador
{
    public  class DefualtHesabTypeObjs
    {
        public static List<HesabTypeBusiness> ListAllHesabTypeDefault(string contextGuid)
        {
            try
            {
                return new List<HesabTypeBusiness>() {

                CreateObject(HesabTypeGuids.Darayi,Text.FixString("دارایی"),contextGuid),
                CreateObject(HesabTypeGuids.Bedehi,Text.FixString("بدهی"),contextGuid),
                CreateObject(HesabTypeGuids.Sarmaye,Text.FixString("سرمایه"),contextGuid),
                CreateObject(HesabTypeGuids.HesabhayeSoodoZiani,Text.FixString("حساب های سود و زیان"),contextGuid),
                CreateObject(HesabTypeGuids.HesabHayeEntezami,Text.FixString("حساب های انتظامی"),contextGuid)

                }.Where(p => p != null).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new List<HesabTypeBusiness>();
            }
        }

        /// <summary>
        /// Unlike the other CreateObject helpers, this one takes contextGuid last. It sets only
        /// Guid and Name, leaving every other property at whatever the constructor gives.
        /// </summary>
        private static HesabTypeBusiness CreateObject(Guid guid, string Name,string contextGuid)
        {
            try
            {
                return new HesabTypeBusiness(contextGuid)
                {
                 
                    Guid = guid,
                  Name = Name,

                };
            }
            catch (Exception ex)
            {
                // Logged with an empty message. The null returned here is dropped by the list
                // filter above.
                Log.Error(ex, "");
                return null;
            }
        }
    }
}
