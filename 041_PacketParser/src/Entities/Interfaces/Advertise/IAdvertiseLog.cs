using System;
using System.Collections.Generic;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// One advertisement sent to an advertising site (AdvType): its text, place, category, the SIM
    /// card number it was sent from, its address (URL) once published and its status there.
    /// </summary>
    public interface IAdvertiseLog : IHasJustGuid, IHasModified
    {
        string Title { get; set; }
        string Content { get; set; }
        long SimCardNumber { get; set; }
        string State { get; set; }
        string City { get; set; }
        string Region { get; set; }
        decimal Price { get; set; }
        string Category { get; set; }
        string SubCategory1 { get; set; }
        string SubCategory2 { get; set; }
        string URL { get; set; }
        string IP { get; set; }
        string UpdateDesc { get; set; }
        int VisitCount { get; set; }
        List<string> ImagesPathList { get; set; }
        string DateSh { get; set; }
        DateTime DateM { get; set; }
        string Adv { get; set; }
        Guid? MasterVisitorGuid { get; set; }
        Guid? SlaveVisitorGuid { get; set; }
        AdvStatusCode StatusCode { get; set; }
        AdvertiseType AdvType { get; set; }
        DateTime? LastUpdate { get; set; }
    }
}
