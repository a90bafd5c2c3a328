using PayamakDAL.Business;
using PayamakDAL.DAL;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace PayamakDAL.Business
{
    /// <summary>
    /// Holds a batch of contacts bound for one group; the group id is stamped onto each entry as it
    /// is saved.
    /// </summary>
    public class PhoneBookList
    {


        public PhoneBookList(List<PhoneBook> list, bool addDuplicate, short idGroup)
        {
            try
            {
                GroupId = idGroup;
                ListsSmsPhonbooks = list;
                AddDuplicate = addDuplicate;
            }
            catch (Exception e) { PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e); }
        }

        public short GroupId { get; set; }
        public bool AddDuplicate { get; set; }

        public List<PhoneBook> ListsSmsPhonbooks { get; set; }

        public async Task<bool> SaveAsync()
        {
            try
            {
                List<string> numbers = new List<string>();
                foreach (PhoneBook spb in ListsSmsPhonbooks)
                {
                    // The numbers list is never added to, so this check lets every entry through
                    // and duplicates are saved as given.
                    if (!numbers.Contains(spb.Mob1))
                    {
                        // A number written without its leading zero, such as 912..., is stored as
                        // 0912... so it matches numbers saved with the zero.
                        if (spb.Mob1.StartsWith("9"))
                        {
                            spb.Mob1 = "0" + spb.Mob1;
                        }
                        spb.GroupId = GroupId;
                        await spb.SaveAsync();
                    }
                }
                // Any exception thrown by a single save is logged and makes the method return
                // false, leaving earlier entries already saved.
                return true;
            }
            catch (Exception ex) { PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex); return false; }
        }
    }
}
