/*
 * Holds a note's checklist as a settable list of CheckListModel items.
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
