/*
 * Loads the product list templates for the Koli and Riz layouts straight from embedded resources.
 * Nothing is written to disk and there is no catch, so exceptions from Load reach the caller
 * instead of becoming null.
 */
using PacketParser.Entities;
using JallaLio;

namespace PrintV6.SetSti.Products
{
    class CLSProducts
    {
        public static string FolderName { get => "کالاها"; }

        public CLSProducts()
        {
        }

        public class Koli
        {

            public static StiReport GetSTI(StiReport sti)
            {
                sti.Load(Properties.Resources.RPTProducts_Koli_List);
                return sti;
            }
            public Koli()
            {
            }
        }

        public class Riz
        {
            public static StiReport GetSTI(StiReport sti)
            {
                sti.Load(Properties.Resources.RPTProducts_Riz_List);
                return sti;
            }
            public Riz()
            {
            }
        }

    }
}
