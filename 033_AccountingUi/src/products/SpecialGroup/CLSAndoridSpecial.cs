/*
 * Holds a titled list of product GUIDs stored in local settings under keys "Android_Special_" plus
 * a slot number from 1 to 5. A constructor reads one slot by name, and SaveAsync writes the title
 * and GUIDs back as one comma-separated string under the key built from Level. GetAll reads all
 * five slots and returns those that contain products. Load errors are logged and leave the object
 * partly filled instead of throwing.
 */
using EntityCache.Business;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingUi.Products.SpecialGroup
{
    public class CLSAndoridSpecial : IHasContext
    {
        /// <summary>
        /// Setting key read by LoadData; it stays empty when the parameterless constructor is used.
        /// </summary>
        string _settingName = "";
        public string Title { get;  set; } = "";
        public List<Guid> ListProducts { get;  set; } = new List<Guid>();
        public CLSAndoridSpecial(string contextGuid, string settingName)
        {
            try
            {
                this.ContextGuid = contextGuid;
                this._settingName = settingName;
                LoadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public CLSAndoridSpecial()
        {
        }
        /// <summary>
        /// Builds the key from the index, e.g. 3 gives "Android_Special_3", then loads that slot.
        /// </summary>
        public CLSAndoridSpecial(int index)
        {
            try
            {

                _settingName = "Android_Special_" + index.ToString();
                LoadData();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public short Level { get; set; }
        /// <summary>
        /// The stored value is the title followed by each GUID after a comma, e.g. title "Drinks"
        /// with two products becomes "Drinks,&lt;guid1&gt;,&lt;guid2&gt;"; the key uses Level, not
        /// _settingName. Exceptions are logged and returned inside the result instead of being
        /// thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync()
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {

                string val = "";
                val = Title;
                foreach (var item in ListProducts)
                {
                    val += "," + item;
                }
                ret.AddReturnedValue(await LocalSettingBusiness.SaveAsync(ContextGuid, "Android_Special_" + this.Level.ToString(), val, true));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public static List<CLSAndoridSpecial> GetAll(string contextGuid)
        {
            List<CLSAndoridSpecial> lst = new List<CLSAndoridSpecial>();
            try
            {
                CLSAndoridSpecial cls = new CLSAndoridSpecial();
                // Slots 1 to 5 are read in order, and a slot whose value has no GUIDs after the
                // title is left out.
                for (int i = 1; i <= 5; i++)
                {
                    cls = new CLSAndoridSpecial(contextGuid, "Android_Special_" + i.ToString());
                    if (cls.ListProducts.Count > 0)
                        lst.Add(cls);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return lst;
        }
        private void LoadData()
        {
            try
            {
                string[] arrVals = null;

                // Level comes from the first of the digits 1 to 5 found in the name, tested in
                // order, so a name containing both "1" and "3" gets Level 1; Level stays 0 if no
                // such digit appears.
                if (_settingName.Contains("1"))
                    Level = 1;
                else if (_settingName.Contains("2"))
                    Level = 2;
                else if (_settingName.Contains("3"))
                    Level = 3;
                else if (_settingName.Contains("4"))
                    Level = 4;
                else if (_settingName.Contains("5"))
                    Level = 5;
                string val = LocalSettingBusiness.Get(ContextGuid, _settingName);
                if (!string.IsNullOrEmpty(val))
                {
                    // The first field is the title and every later field must be a GUID;
                    // Guid.Parse throws on a bad field, which is caught below after the earlier
                    // GUIDs were already added.
                    arrVals = val.Split(",".ToCharArray());
                    this.Title = arrVals[0];
                    for (int i = 1; i <= arrVals.Count() - 1; i++)
                    {
                        ListProducts.Add(Guid.Parse(arrVals[i]));
                    }
                }


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public string ContextGuid { get; set; }
    }
}
