/*
 * Represents one blacklisted mobile number and its stored fields, loaded by ID through
 * DAL._BlackList and written back with Save or removed with Delete. Save inserts when ID is 0 and
 * updates otherwise. ID is only set by LoadData, so an entry made with the parameterless
 * constructor always inserts. The static STMobExcelAsync checks a number directly against the
 * BlackList table, and GetAsync turns that check into an entry or null. Database errors are logged
 * through WebErrorLog and become false or default values rather than exceptions.
 */
using System;
using System.Data;
using PacketParser;
using PacketParser.Entities;
using System.Data.SqlClient;
using static System.Net.WebRequestMethods;
using System.Threading;
using System.Threading.Tasks;

namespace PayamakDAL.Business
{
    public class Blacklist
    {
        public Blacklist(Int32 id)
        {
            try
            {
                LoadData(id);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public Blacklist()
        {
        }

        public string Mob { get; set; } = "";
        public DateTime DateM { get; set; } = DateTime.Now;
        /// <summary>
        /// Computed from DateM on each read, so it has no setter and follows any change to DateM.
        /// </summary>
        public string DateSH { get { return Calendar.MiladiToShamsi(DateM); } }
        public string Description { get; set; } = "";
        public Int32 ID { get; private set; }

        public string RSTR1 { get; set; } = "";
        public string RSTR2 { get; set; } = "";
        public string RSTR3 { get; set; } = "";

        public string RSTR4 { get; set; } = "";
        public string RInt1 { get; set; } = "";
        public string RInt2 { get; set; } = "";
        public string RInt3 { get; set; } = "";

        public string RInt4 { get; set; } = "";



        public bool Save()
        {
            try
            {
                // Only RSTR1 to RSTR3 are sent. The fourth string slot gets an empty string and
                // the four integer slots get zeros, so RSTR4 and RInt1 to RInt4 never reach the
                // database from this method.
                if (ID == 0)
                {
                    DAL._BlackList bl = new DAL._BlackList();
                    bl.InsertRow(PacketParser.Text.FixString(Mob), DateM, DateSH,
                        PacketParser.Text.FixString(Description), PacketParser.Text.FixString(RSTR1),
                        PacketParser.Text.FixString(RSTR2), PacketParser.Text.FixString(RSTR3),"", 0, 0, 0,0);
                }
                else
                {
                    DAL._BlackList bl = new DAL._BlackList();
                    bl.UpdateRow(ID, PacketParser.Text.FixString(Mob), DateM, DateSH,
                        PacketParser.Text.FixString(Description), PacketParser.Text.FixString(RSTR1),
                        PacketParser.Text.FixString(RSTR2), PacketParser.Text.FixString(RSTR3), "",0, 0, 0,0);
                }
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        public bool Delete()
        {
            try
            {
                DAL._BlackList bl = new DAL._BlackList();
                // On an entry that was never loaded, or was not found, ID is 0 and the delete call
                // is made with 0.
                bl.DeleteRow(this.ID);
                return true;

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }
        private void LoadData(int id)
        {
            try
            {
                DAL._BlackList black = new DAL._BlackList();
                DSSMS dssms = black.SelectRow(id);
                // When no row matches, ID is set to 0 so that a later Save inserts instead of
                // updating.
                if (dssms.BlackList.Rows.Count > 0)
                {
                    ID = id;
                    Mob = dssms.BlackList[0].Mob;
                    DateM = dssms.BlackList[0].DateM;
                    Description = dssms.BlackList[0].Description;
                    // Null RSTR columns keep their empty-string defaults. RSTR1 uses the typed
                    // null check, while RSTR2 and RSTR3 are read by column name.
                    if (!dssms.BlackList[0].IsRSTR1Null())
                    { RSTR1 = dssms.BlackList[0].RSTR1; }
                    if (!dssms.BlackList[0].IsNull("RSTR2"))
                    { RSTR2 = dssms.BlackList[0]["RSTR2"].ToString(); }
                    if (!dssms.BlackList[0].IsNull("RSTR3"))
                    { RSTR3 = dssms.BlackList[0]["RSTR3"].ToString(); }
                }
                else
                {
                    ID = 0;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// The blacklist entry of this number, or null when the number is not in the blacklist (the phone-book
        /// window asks before it adds a number).
        /// </summary>
        public static async Task<Blacklist> GetAsync(string mob)
        {
            // STMobExcelAsync returns true when no row was found, so null means the number is not
            // listed. Its false on a database error also yields a new entry, which carries only
            // Mob and has ID 0.
            return await STMobExcelAsync(mob) ? null : new Blacklist { Mob = mob };
        }

        /// <summary>
        /// Runs the blocking Save on a thread-pool thread so a caller can await it.
        /// </summary>
        public Task<bool> SaveAsync() => Task.Run(() => Save());

        public static async Task<bool> STMobExcelAsync(string num)
        {
            try
            {
                // The number is compared in leading-zero form, so "123" becomes "0123". RSTR2 is
                // matched with a space on each side and RSTR3 with a trailing space.
                if (!num.StartsWith("0"))
                { num = "0" + num; }
                SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                SqlCommand cmd = new SqlCommand("Select ID from BlackList where Mob=@Mob Or RSTR2=@RSTR2 OR RSTR3=@RSTR3 and RSTR1<>'2'", cn);
                cmd.Parameters.AddWithValue("@Mob", num);
                cmd.Parameters.AddWithValue("@RSTR2", " " + num + " ");
                cmd.Parameters.AddWithValue("@RSTR3", num + " ");
            cmd.CommandType = CommandType.Text;

            // The 60-second token bounds only the opening of the connection; the query itself then
            // runs synchronously.
            var  source = new CancellationTokenSource(60000);
                await cn.OpenAsync(source.Token);
                // ExecuteScalar yields null when no row matches, so a number absent from the table
                // gives true.
                Boolean result = cmd.ExecuteScalar() == null;
                cn.Close();
                return result;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }

        }
    }
}
