/*
 * A person record for attendance, holding identity, contact and login fields, bound to a context
 * by the guid given to its constructor. FullName joins Name and Family, and LatinFullName derives
 * a compact form of it on first read and keeps it in a field. The two static methods find the
 * cache for a given context guid and hand the query to its person repository.
 */
using Newtonsoft.Json;
using PacketParser.Attendance.InterFaces;
using PacketParser.Entities.Interfaces;
using static PacketParser.Text;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Attendance
{
    public class AttPersonBusiness : PacketParser.Entities.Serializable<AttPersonBusiness>, IHasContext, IPerson, IPersonCompact, IHasJustGuid, IHasStatus
    {
        public bool Checked { get; set; }

        public int Id { get; set; }
        public short GroupId { get; set; }
        public short TitleId { get; set; }
        public string FullCode { get; set; }
        public short Type { get; set; }
        public string Name { get; set; }

        public string Family { get; set; }

        /// <summary>
        /// Computed on each read and skipped by Json.NET; for example, Name "Ali" and Family
        /// "Rezaei" give "Ali Rezaei".
        /// </summary>
        [JsonIgnore]
        public string FullName
        {
            get => this.Name + ' ' + Family;
        }

        /// <summary>
        /// Empty means not yet derived. Once filled, later changes to Name or Family do not alter
        /// it unless the setter is used.
        /// </summary>
        private string _latinFullName = "";

        public string LatinFullName
        {
            get
            {
                if (!String.IsNullOrEmpty(_latinFullName)) return _latinFullName;
                else
                {
                    // Runs FullName through Negasht, then removes every hyphen and space.
                    _latinFullName = Negasht(FullName).Replace("-", "").Replace(" ", "");
                    // FullName always contains at least the separating space, so this fallback
                    // keeps the stored value non-empty.
                    if (String.IsNullOrEmpty(_latinFullName)) _latinFullName = FullName;
                    return _latinFullName;
                }
            }
            // Assigning null or an empty string makes the next read derive the value again.
            set => _latinFullName = value;
        }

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

        /// <summary>
        /// Only the context guid is set here; every other property keeps its default until
        /// assigned.
        /// </summary>
        public AttPersonBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public string ContextGuid { get; set; }

        public bool Status { get; set; }

        #region Methods
        /// <summary>
        /// The token and transaction name pass through unchanged, and the repository's task is
        /// returned without awaiting.
        /// </summary>
        public static Task<int> CountInDepartmentAsync(string contextGuid, Guid departmentGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AttPerson.CountInDepartmentAsync(departmentGuid, token, tranName);
        }

        public static Task<AttPersonBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AttPerson.GetAsync(guid, token, tranName);
        }
        #endregion
    }
}
