/*
 * Loads one per-number status row (Count, Failed, Success, Unknown counters) through the DAL, lets
 * callers change the counters, and writes them back with an insert or an update. The public Mob
 * property is also the existence marker. It stays empty until a row is found or inserted, and Save
 * branches on it. The requested number is kept separately so an insert can still use it when no
 * row existed.
 */
using System;
using PacketParser.Entities;
using PayamakDAL.DAL;

// ReSharper disable once CheckNamespace
namespace PayamakDAL.Business
{
    public class MobStatuse
    {
        public string Mob { get; private set; } = "";

        /// <summary>
        /// Number passed to the loading constructor. It is kept even when no row is found, and Save
        /// inserts under it.
        /// </summary>
        private string _requestedMob = "";

        public MobStatuse()
        {
        }

        public MobStatuse(string mob) => LoadDData(mob);

        public short Count { get; set; }

        public short Failed { get; set; }

        public short Success { get; set; }

        public short Unknown { get; set; }

        private void LoadDData(string mob)
        {
            try
            {
                // Recorded before the select, so a later Save can still insert when SelectRow
                // finds nothing or throws.
                _requestedMob = mob ?? "";
                DSSMS ds = DAL.MobStatuse.SelectRow(mob);
                if (ds.MobStatuse.Rows.Count >= 1)
                {
                    Mob = ds.MobStatuse[0].Mob;
                    Count = ds.MobStatuse[0].Count;
                    Failed = ds.MobStatuse[0].Failed;
                    Success = ds.MobStatuse[0].Success;
                    Unknown = ds.MobStatuse[0].UnKnown;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public bool Save()
        {
            try
            {
                if (Mob == "")
                {
                    DAL.MobStatuse.InsertRow(_requestedMob, Count, Failed, Success, Unknown);
                    // Setting Mob after the insert makes a second Save call update the row instead
                    // of inserting it again.
                    Mob = _requestedMob;
                }
                else
                {
                    DAL.MobStatuse.UpdateRow(Mob, Count, Failed, Success, Unknown);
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
                DAL.MobStatuse.DeleteRow(Mob);
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }
    }
}
