/*
 * Builds the default list of links between five Moein codes and Tafsil level guids for one
 * context. Each pair goes through CreateObject, which logs and returns null instead of throwing.
 * The Where filter then drops those nulls, so the result can hold fewer than five relations. An
 * exception while the list itself is built is logged and gives an empty list, so callers never see
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static PacketParser.DefaultsCoding.ParentDefaults;
using Serilog;
using EntityCache.Business.Accounting;

namespace JallaLio.Fendador
{
    public class DefaultMoeinTafsilLevelRelationsObjs
    {
        /// <summary>
        /// The same contextGuid is handed to the constructor of every relation in the list.
        /// </summary>
        internal static List<MoeinTafsilGroupRelationsBusiness> ListAllMoeinTafsilGroupRelationsDefault(string contextGuid)
        {
            try
            {
                return new List<MoeinTafsilGroupRelationsBusiness>() {

                CreateObject(contextGuid,MoeinCoding.CLSMoein9, TafsilLevelGuids.PersonsAndCompany),
                CreateObject(contextGuid,MoeinCoding.CLSMoein11, TafsilLevelGuids.Hazineha),
                CreateObject(contextGuid,MoeinCoding.CLSMoein3, TafsilLevelGuids.Bardashts),
                CreateObject(contextGuid,MoeinCoding.CLSMoein7, TafsilLevelGuids.Sandooghs),
                CreateObject(contextGuid,MoeinCoding.CLSMoein4, TafsilLevelGuids.Banks)

                }.Where(p => p != null).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new List<MoeinTafsilGroupRelationsBusiness>();
            }
        }

        /// <summary>
        /// Any exception from the constructor or the property setters is logged with an empty
        /// message and turned into null, which the caller's filter removes.
        /// </summary>
        private static MoeinTafsilGroupRelationsBusiness CreateObject(string contextGuid,Guid moeinGuid, Guid guidLevel)
        {
            try
            {
                return new MoeinTafsilGroupRelationsBusiness(contextGuid) { MoeinGuid = moeinGuid, TafsilGroupGuid = guidLevel };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
    }
}
