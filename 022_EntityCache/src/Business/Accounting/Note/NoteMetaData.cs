/*
 * Holds a settable list of CheckListModel items for a note, with no other logic.
 */
using EntityCache.Models;
using System.Collections.Generic;

namespace EntityCache.Business.Accounting.Note
{
    public class NoteMetaData
    {
        public List<CheckListModel> CheckList { get; set; }

    }
}
