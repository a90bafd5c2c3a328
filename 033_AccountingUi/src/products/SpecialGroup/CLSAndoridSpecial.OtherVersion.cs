/*
 * Stores and restores a titled list of product Guids as one comma-joined local setting string,
 * looked up by a context Guid and a setting name. Constructors that get a setting name or index
 * load at once through LoadData, which also derives Level from the name. SaveAsync writes back
 * under "Android_Special_" plus Level, so for names of that form a loaded object saves to the key
 * it came from. GetAll probes slots 1 to 5 and keeps only those that hold products.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.Entities.Interfaces;
using PacketParser.BusinessLayer;
using EntityCache.Entities;
using PacketParser.Entities;

namespace AccountingUi.Products.SpecialGroup
{
    public class CLSAndoridSpecial : IHasContext
    {
        string _settingName = "";
        public string Title { get; set; } = "";
        public List<Guid> ListProducts { get; set; } = new List<Guid>();
        /// <summary>
        /// ContextGuid is set before LoadData because the lookup reads it; any error is logged and
        /// leaves the defaults in place.
        /// </summary>
        public CLSAndoridSpecial(string contextGuid, string settingName)
        {
            try
            {
                ContextGuid = contextGuid;
                _settingName=settingName;
                LoadData();
            }
            catch (Exception ex){ Serilog.Log.Error(ex, "");}
        }
        public CLSAndoridSpecial()
        {

        }
        public CLSAndoridSpecial(int index)
        {
            try
            {
                _settingName="Android_Special_"+index.ToString(); 
                LoadData();
            }
            catch (Exception ex){Serilog.Log.Error(ex, "");}
        }
        public short Level { get; set; }
        public async Task<ReturnedSaveFuncInfo> SaveAsync()
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Builds the stored format, Title first and then each Guid after a comma, e.g.
                // "Drinks,guidA,guidB".
                string vals = "";
                vals = Title;
                foreach (Guid item in ListProducts)
                {
                    vals+=","+item.ToString();
                }
                // The key comes from Level, not from _settingName, so Level picks the slot that is
                // written.
                ret.AddReturnedValue(await EntityCache.Business.LocalSettingBusiness.SaveAsync(this.ContextGuid, "Android_Special_" + Level.ToString(), vals, true));
            }catch (Exception ex){ Serilog.Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            return ret;
        }
        public static List<CLSAndoridSpecial> GetAll(string contextGuid)
        {
            List<CLSAndoridSpecial> ret = new List<CLSAndoridSpecial>();
            try
            {
                CLSAndoridSpecial prd = new CLSAndoridSpecial();
                // A slot with no stored value yields an empty ListProducts and is skipped.
                for (int i = 1; i <=5; i++)
                {
                    prd = new CLSAndoridSpecial(contextGuid, "Android_Special_" + i.ToString());
                    if (prd.ListProducts.Count > 0) ret.Add(prd);
                }
            }catch (Exception ex){ Serilog.Log.Error(ex, ""); }
            return ret;
        }
        void LoadData()
        {
            try
            {
                string[] COL = null;
                // Digits are tested in order 1 to 5 and the first one found wins, e.g.
                // "Android_Special_3" gives Level 3; a name with none of them leaves Level at 0.
                if (this._settingName.Contains("1"))
                {
                    this.Level = 1;
                }else if (this._settingName.Contains("2"))
                {
                    this.Level = 2;
                }else if (this._settingName.Contains("3"))
                {
                    this.Level = 3;
                }
                else if (this._settingName.Contains("4"))
                {
                    this.Level = 4;
                }
                else if (this._settingName.Contains("5"))
                {
                    this.Level = 5;
                }
                var vals = EntityCache.Business.LocalSettingBusiness.Get(this.ContextGuid, this._settingName);
                if (!string.IsNullOrEmpty(vals))
                {
                    COL = vals.Split(",".ToCharArray());
                    this.Title = COL[0];
                    // COL[0] is the title and the rest are Guids; a malformed Guid throws, which
                    // is caught below, keeping only the Guids parsed before it.
                    for (int i = 1; i <= COL.Count() - 1; i++)
                    {
                        this.ListProducts.Add(Guid.Parse(COL[i]));
                    }
                }
            }
            catch (Exception ex){ Serilog.Log.Error(ex, "");}
        }
        public string ContextGuid { get; set; }
    }
}
