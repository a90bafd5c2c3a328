/*
 * Adds note-group queries: a name-clash check, a count of child groups, and the list of groups
 * under a parent. Each throws ObjectDisposedException after disposal, and results are mapped with
 * MapFromDatabase under ContextGuid.
 */
using EntityCache.Business.Accounting.Note;
using EntityCache.Entities.Accounting.Note;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting.Note
{
    /// <summary>
    /// The members of the newer INoteGroupRepository contract, over the same NoteGroup table.
    /// </summary>
    public partial class NoteGroupPerstenceRepository
    {
        /// <summary>
        /// Another group (not guid) that already carries the name, or null when the name is free.
        /// </summary>
        public async Task<NoteGroupBusiness> CheckNameAsync(Guid guid, string Name, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // The name is trimmed and a null becomes "", so padded input is compared by its
            // trimmed text.
            var name = Name?.Trim() ?? "";
            // The group's own guid is excluded, so saving a group under its current name is not
            // reported as a clash.
            var row = await AsyncConnection.Table<NoteGroup>().FirstOrDefaultAsync(x => x.Name == name && x.Guid != guid);
            return row == null ? null : await MapFromDatabase.MapAsync(ContextGuid, row, null, tranName, token);
        }

        public Task<int> CountGroupChildsAsync(Guid groupGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // Counts only direct children, not deeper descendants.
            return AsyncConnection.Table<NoteGroup>().Where(x => x.ParentGuid == groupGuid).CountAsync();
        }

        public async Task<List<NoteGroupBusiness>> GetAllAsync(Guid parentGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // Returns only the direct children of parentGuid, in the order SQLite returns them.
            var rows = await AsyncConnection.Table<NoteGroup>().Where(x => x.ParentGuid == parentGuid).ToListAsync();
            return await MapFromDatabase.MapListAsync(ContextGuid, rows, null, tranName, token);
        }
    }
}
