/*
 * Paged request that adds a HesabType field and an optional Tafsillevel Guid.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.DepartmentApiModel.RequestModel
{
    public class TafsilRequestModel:BaseRequestModel
    {
        public HesabType TypeHesab;
        public Guid? Tafsillevel { get; set; }
    }
}
