using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PayamakDAL.Business
{
    /// <summary>
    /// A node of the SMS program's box tree (BoxTree table: inbox, outbox, sent, drafts and their sub-boxes), read
    /// through DAL._BoxTree. GetAll fails when no box is read: the tree asks for the boxes again while it has none.
    /// </summary>
    public class BoxTree
    {
        public int ID { get; set; }
        public int ParentID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public bool ST { get; set; }
        public string Description { get; set; }

        public static Task<List<BoxTree>> GetAll()
        {
            return Task.Run(() =>
            {
                var ret = new List<BoxTree>();
                var table = new DAL._BoxTree().SelectAll().BoxTree;
                // The SMS database's setup fills the root boxes; no row means it was not reached (its error is logged).
                if (table.Count == 0)
                    throw new InvalidOperationException("The SMS database's box tree has no rows.");
                for (var i = 0; i < table.Count; i++)
                    ret.Add(new BoxTree { ID = table[i].ID, ParentID = table[i].ParentID, Code = table[i].Code, Name = table[i].Name, ST = table[i].ST, Description = table[i].Description });
                return ret;
            });
        }
    }
}
