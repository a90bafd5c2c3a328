/*
 * Declares members beyond IRepository for NoteGroupBusiness records. They cover CheckNameAsync by
 * a Guid and a name, an int count of child groups for a group Guid, and a List by parent Guid,
 * each taking a CancellationToken and a tranName.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Note;

namespace EntityCache.Core.Repository.Accounting.Note
{
    public interface INoteGroupRepository : IRepository<NoteGroupBusiness>
    {
        Task<NoteGroupBusiness> CheckNameAsync(Guid guid,string Name,CancellationToken token, string tranName);
        Task<int> CountGroupChildsAsync(Guid groupGuid,CancellationToken token, string tranName);
        Task<List<NoteGroupBusiness>> GetAllAsync(Guid parentGuid,CancellationToken token, string tranName);
    }
}
