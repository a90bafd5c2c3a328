/*
 * Builds the two default hotel product groups for one context. ListAllGroupsDefault passes fixed
 * Guids, names and descriptions to CreateObject, which fills a PrdGroupBusiness marked New with
 * type Service and returns null on failure, so the list filters that group out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;

namespace JallaLio.Fendador;
public class HotelPrdGroupsDefultObjs
{


    public static List<PrdGroupBusiness> ListAllGroupsDefault(string contextGuid)
    {

        try
        {
            // Guids are hard-coded, so every call yields the same keys. The first group has an
            // empty description.
            return (new List<PrdGroupBusiness> {
                CreateObject(contextGuid,new Guid("4853fbf3-ec73-4299-b45d-01bfe1e6c64b"),"سوئیت اداری  Office Suite",""),
                CreateObject(contextGuid,new Guid("7c91e824-0af1-4907-8279-ffab05ecd27c"),"اتاق یک نفره"," اتاق یک نفره که معادل انگلیسی کلمه سینگل است و فقط یک تخت دارد")

            }.Where(p => p != null).ToList());
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            return new List<PrdGroupBusiness> { };
        }



    }

    private static PrdGroupBusiness CreateObject(string contextGuid, Guid guid, string name, string desc)
    {
        try
        {
            return new PrdGroupBusiness(contextGuid)
            {
                Guid = guid,
                Name =  name,
                Status=true,
                Modified=DateTime.Now,
                Description=desc,
                ChangeStatus=EntityChangeSt.New,
                Code=0,
                ContextGuid= contextGuid,
                FullCode=0,
                Level=0,
                ParentGuid=Guid.Empty,
                Special=false,
                TechInfoData=new PrdGroupTechnicalInformations().ToString(false),
                Type=EnProductType.Service
            };
        }
        catch (Exception ex)
        {
            // A group that fails is logged and skipped, so the result can hold one group or none.
            Log.Error(ex,"");
            return null;
        }
    }

}
