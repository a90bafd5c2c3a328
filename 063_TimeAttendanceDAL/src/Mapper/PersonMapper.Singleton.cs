/*
 * Copies a Person entity into a WebAttPerson view object field by field. It then fills in two
 * values that need awaited lookups on the source: its group name and a query string built for the
 * given context. A static constructor creates one shared instance, and list mapping hands each
 * element to a shared utility with this instance as the per-item mapper. Failures are logged and
 * then rethrown, so callers still see them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORPerson;

namespace TimeAttendanceDAL.Mapper
{
    public partial class PersonMapper
    {
        #region Singleton
        public PersonMapper()
        {
        }
        /// <summary>
        /// Runs once, before the type is first used, so Instance is set before any caller can reach
        /// it.
        /// </summary>
        static PersonMapper()
        {
            Instance = new PersonMapper();
        }
        #endregion
        /// <summary>
        /// Fills destination when one is supplied, otherwise a new object, so a caller can refresh
        /// an existing view object in place; the returned reference is that same object.
        /// </summary>
        public async Task<WebAttPerson> MapAsync(string contextGuid, Person source, WebAttPerson destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields null even when a destination was passed in, and the passed
                // object is left as it was.
                if (source == null)
                {
                    destination = null;
                    return await Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new WebAttPerson();

                destination.Id = source.Id;
                destination.Name = source.Name;
                destination.Family = source.Family;
                destination.DateMBirthday = source.DateMBirthday;
                destination.MTavalod = source.MTavalod;
                destination.FatherName = source.FatherName;
                destination.Mob1 = source.Mob1;
                destination.Mob2 = source.Mob2;
                destination.Address = source.Address;
                destination.CodeMeli = source.CodeMeli;
                destination.FullName = source.FullName;
                destination.Guid = source.Guid;
                destination.UserName = source.UserName;
                destination.HashPassword = source.HashPassword;
                destination.CodeMoein = source.CodeMoein;
                destination.CodeTafsil = source.CodeTafsil;
                destination.Address = source.Address;
                destination.DateMStartWork = source.DateMStartWork;
                destination.Jensiat = source.Jensiat;
                destination.Hid = source.Hid;
                destination.TitleId = source.TitleId;
                destination.GroupId = source.GroupId;
                destination.FullCode = source.FullCode;
                destination.Type = source.Type;
                destination.ZipCode = source.ZipCode;
                destination.Tel1 = source.Tel1;
                destination.Tel2 = source.Tel2;
                destination.St = source.St;
                destination.HType = source.HType;
                destination.PicPath = source.PicPath;
                destination.Description = source.Description;
                destination.SodorSh = source.SodorSh;
                destination.NoBimeh = source.NoBimeh;
                destination.DateMFinishW = source.DateMFinishW;
                destination.EisarId = source.EisarId;
                destination.Shsh = source.Shsh;
                destination.SerialSh = source.SerialSh;
                destination.MadrakTahsili = source.MadrakTahsili;

                // These two awaits run one after the other after the plain copies, so if either
                // throws, destination is left partly filled and the exception leaves through the
                // catch below.
                destination.SetGroupName(await source.GetGroupNameAsync(token));
                destination.HashedQueryString = await source.GenerateUrlQueryStringAsync(contextGuid, token);

                // DepartmentGuid is filled from the source's GuidDepartment, the one copy here
                // whose property names differ.
                destination.DepartmentGuid = source.GuidDepartment;
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message and then rethrown with a bare
                // throw, which keeps its original stack trace.
                Log.Error(ex, "");
                throw;
            }
            return await Task.FromResult(destination);
        }
        public Task<List<WebAttPerson>> MapListAsync(string contextGuid, IEnumerable<Person> source, List<WebAttPerson> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The list work is delegated to MapperUtilities, with this instance cast to the
            // item-mapper interface to map each element.
            return MapperUtilities.MapListAsync<Person, WebAttPerson>(source, contextGuid, (IItemAsyncMapper<Person, WebAttPerson>)this, destination, tranName, 20);
        }
    }
}
