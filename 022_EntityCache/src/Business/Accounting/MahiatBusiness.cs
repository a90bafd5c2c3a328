/*
 * Turns ENMahiat values into id-and-name items; GetAllAsync builds a list of three, and the
 * constructor fills each one.
 */
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class MahiatBusiness
    {
        public MahiatBusiness(ENMahiat mahiat)
        {
            // If the cast or GetDisplay throws, the error is logged and any field not yet set
            // keeps its default (Id 0, Name null).
            try
            {

                this.Id = (short)mahiat;
                this.Name = mahiat.GetDisplay();
            }
            catch (System.Exception ex)
            {

                Log.Error(ex, "");
            }
        }
        public short Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Has no await, so it completes synchronously, with items in the order Kala, Khadamat,
        /// Jense_Sarmayei.
        /// </summary>
        public async static Task<List<MahiatBusiness>> GetAllAsync()
        {
            List<MahiatBusiness> businesses = new List<MahiatBusiness>();
            businesses.Add(new MahiatBusiness(ENMahiat.Kala));
            businesses.Add(new MahiatBusiness(ENMahiat.Khadamat));
            businesses.Add(new MahiatBusiness(ENMahiat.Jense_Sarmayei));
            return businesses;
        }
    }
}
