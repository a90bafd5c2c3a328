/*
 * Names a product list with a level, product ids and product GUIDs. PIDs/ProductsIds,
 * PGs/ProductsGuids, LN/ListName and Lev/Level are pairs that share one storage, and list getters
 * return copies, with null staying null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PacketParser.Settings.Accounting
{
   public class ProductsSpecialSettings
   {
      public string ListName { get; set; } = "";
      private List<int> productsIds;
      /// <summary>
      /// Setting either PIDs or ProductsIds replaces the list that both of them read.
      /// </summary>
      public List<int> PIDs
      {
         get { return productsIds?.ToList(); }
         set
         {
            productsIds = value;
         }
      }
      public List<int> ProductsIds
      {
         get { return productsIds?.ToList(); }
         set
         {
            productsIds = value;
         }
      }
      private List<Guid> productsGuids;
      public List<Guid> ProductsGuids { get => productsGuids?.ToList(); set => productsGuids = value; }
      public List<Guid> PGs { get => productsGuids?.ToList(); set => productsGuids = value; }
      public string LN { get => ListName; set => ListName = value; }
      public int Level {get;set;}
      public int Lev {get=>Level;set=>Level=value;}
   }
}
