/*
 * Holds one attendance person record as a flat set of settable properties tagged with a cache
 * context, plus a static count of people in a department. The count does not use an instance: it
 * passes its context GUID to ClsCache.GetCache and asks that cache's AttPerson repository, so the
 * context string alone decides which cache is queried.
 */
using EntityCache.Core;
using PacketParser.Attendance.InterFaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;

namespace EntityCache.Business.Attendance
{
    public class AttPersonBusiness : Serializable<AttPersonBusiness>, IHasContext, IPerson, IHasJustGuid, IHasStatus
    {
        public string ContextGuid { get; set; }
        public bool Checked { get; set; }
        public int Id { get; set; }
        public short GroupId { get; set; }
        public short TitleId { get; set; }
        public string FullCode { get; set; }
        public short Type { get; set; }
        public string Name { get; set; }
        public string Family { get; set; }
        public string FatherName { get; set; }
        public DateTime DateMStartWork { get; set; }
        public DateTime DateMBirthday { get; set; }
        public string CodeMeli { get; set; }
        public long CodeTafsil { get; set; }
        public string ZipCode { get; set; }
        public string Mob1 { get; set; }
        public string Mob2 { get; set; }
        public string Tel1 { get; set; }
        public string Tel2 { get; set; }
        public string Address { get; set; }
        public bool St { get; set; }
        public int Hid { get; set; }
        public short HType { get; set; }
        public string PicPath { get; set; }
        public string Description { get; set; }
        public string SodorSh { get; set; }
        public string NoBimeh { get; set; }
        public long CodeMoein { get; set; }
        public string MTavalod { get; set; }
        public DateTime DateMFinishW { get; set; }
        public short EisarId { get; set; }
        public string Shsh { get; set; }
        public string SerialSh { get; set; }
        public short Jensiat { get; set; }
        public string MadrakTahsili { get; set; }
        public bool Check { get; set; }
        public string UserName { get; set; }
        public byte[] HashPassword { get; set; }
        public Guid Guid { get; set; }
        public bool Status { get; set; }

        /// <summary>
        /// Only ContextGuid is assigned here; every other property keeps its type default (0,
        /// false, null, DateTime.MinValue, Guid.Empty) until a caller or loader sets it.
        /// </summary>
        public AttPersonBusiness(string contextGuid)
        {
           ContextGuid = contextGuid; 
        }
        /// <summary>
        /// Static, so callers need only the context string and department GUID; the department
        /// GUID, token and tranName go through unchanged to the AttPerson repository of the
        /// selected cache, and the awaited count is returned as is.
        /// </summary>
        public static async System.Threading.Tasks.Task<int> CountInDepartmentAsync(string contextGuid, System.Guid departmentGuid, System.Threading.CancellationToken token = default, string tranName="")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.AttPerson.CountInDepartmentAsync(departmentGuid, token, tranName);
        }
    }
}
