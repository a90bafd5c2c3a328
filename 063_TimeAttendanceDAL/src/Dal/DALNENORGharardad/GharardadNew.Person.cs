using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.DALNENORPerson;

namespace TimeAttendanceDAL.Dal.DALNENORGharardad
{
    public partial class GharardadNew
    {
        private Person _clsPerson;

        /// <summary>The contract's person (PersonId), read once from the year's database (the checkout and leave report show its code).</summary>
        public Person ClsPerson =>
            _clsPerson ??= Task.Run(() => Person.GetByPersonIdAsync(ContextGuid, PersonId)).GetAwaiter().GetResult();
    }
}
