/*
 * Converts a Person entity into a WebAttPerson by copying its fields one by one. It also fills two
 * values that need asynchronous lookups: the group name and a hashed URL query string built with
 * the context guid. One shared instance is created in the static constructor and exposed through
 * Instance. Lists are mapped by handing this mapper to MapperUtilities, which runs MapAsync for
 * each item.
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
    public partial class PersonMapper : IItemAsyncMapper<Person, WebAttPerson>
    {
        public static PersonMapper Instance { get; }

        static PersonMapper()
        {
            Instance = new PersonMapper();
        }

        public async Task<WebAttPerson> MapAsync(string contextGuid, Person source, WebAttPerson destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result even when a destination object was passed in.
                // That object is left unchanged and null is returned.
                if (source == null)
                {
                    destination = null;
                    return await Task.FromResult(destination);
                }
                // If no destination is supplied, a new object is created. Otherwise the caller's
                // object is filled in place and the same object is returned, so fields not
                // assigned below keep their earlier values.
                if (destination == null)
                    destination= new WebAttPerson();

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
                // The group name comes from an asynchronous call on the source and is stored
                // through SetGroupName rather than through a property. The cancellation token is
                // passed to this lookup and to the query-string call.
                destination.SetGroupName(await source.GetGroupNameAsync(token));
                // The hashed query string is built from the source with the context guid. It runs
                // only after the group name lookup has completed.
                destination.HashedQueryString =await source.GenerateUrlQueryStringAsync(contextGuid,token);
                destination.DepartmentGuid=source.GuidDepartment;
            }
            catch(Exception exception)
            {
                // The exception is logged with an empty message template and then rethrown with
                // its original stack trace. Callers still receive the failure, and no partly
                // filled destination is returned.
                Log.Error(exception,"");
                throw;
            }

            return await Task.FromResult(destination);
        }
        /// <summary>
        /// Delegates to MapperUtilities with the source sequence, context guid, this mapper, the
        /// optional destination list and the transaction name. The value 20 is passed through
        /// unchanged.
        /// </summary>
        public Task<List<WebAttPerson>> MapListAsync(string contextGuid, IEnumerable<Person> source,
            List<WebAttPerson> destination = null, string tranName = "",
            CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this,
            destination, tranName, 20);
    }
}
