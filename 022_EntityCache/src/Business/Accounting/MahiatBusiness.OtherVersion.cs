/*
 * Wraps ENMahiat values as objects with numeric Id and display Name; GetAllAsync returns a new
 * list of Debit, Credit and Both.
 */
using PacketParser;
using PacketParser.Entities;
using Serilog; 

using System; using System.Collections.Generic; 
using System.Threading.Tasks;


namespace EntityCache.Business.Accounting
{
    public class MahiatBusiness
    {
        public MahiatBusiness(ENMahiat mahiat)
        {
            try
            {
                Id = (short)mahiat;
                Name = mahiat.GetDisplay();
            }
            catch (Exception ex)
            {
                // Failures are only logged, leaving Id or Name at their defaults.
                Log.Error(ex, "");
            }
        }
        public short Id { get; set; }
        public string Name { get; set; }
        public static async Task<List<MahiatBusiness>> GetAllAsync()
        {
            // Runs synchronously despite async; each call builds new instances.
            return new List<MahiatBusiness>() { new MahiatBusiness(ENMahiat.Debit), new MahiatBusiness(ENMahiat.Credit), new MahiatBusiness(ENMahiat.Both) };
        }
    }
}
