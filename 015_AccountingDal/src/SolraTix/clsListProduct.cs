using EntityCache;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SolraTix
{
    /// <summary>
    /// Moves saved product lists and their detail rows from the ListProduct tables into the
    /// accounting store, once users and products have moved (as clsListTafsil does for customer
    /// lists).
    /// </summary>
    public class clsListProduct
    {
        public static Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system, string connectionString, TransferSqquestAggregator transferwaiter, TransferSettings sett)
            // Detail rows point at product guids and lists at user guids.
            => clsV5Transfer.SaveStepAsync(transferwaiter, transferwaiter.ProductList, sett.ProductList, ok => sett.ProductList = ok, true,
                "کالاهای انتخابی", "لیست", async () =>
                {
                    var d = await list_Server_DataAsync(new CancellationToken(), connectionString);
                    var business = await PrdSelectedMapper.Instance.MapListAsync(contextGuid, d);
                    return (await PrdSelectedBusiness.SaveRangeAsync(system, business, false,
                        percentCompleted: transferwaiter.ProductList.PercentageAction), business?.Count);
                }, Task.WhenAll(transferwaiter.User.TaskStatus.Task, transferwaiter.Product.TaskStatus.Task),
                "درحال انتظار کالاهای انتخابی برای کاربران و کالاها");

        /// <summary>
        /// Returns null when the ListProduct table is missing and rethrows other errors; lists
        /// without detail rows are dropped.
        /// </summary>
        public static async Task<List<WebPrdSelected>> list_Server_DataAsync(CancellationToken token, string connectionString)
        {
            // Counter used only to name untitled lists.
            short cnt = 1;
            var lists = await clsV5Transfer.ReadTableAsync(token, connectionString, "ListProduct", "Select * From ListProduct",
                dr => LoadData(dr, connectionString, cnt++));
            return lists?.Where(q => q.DetList != null && q.DetList.Count > 0).ToList();
        }

        private static WebPrdSelected LoadData(SqlDataReader dr, string connectionString, short index)
        {
            WebPrdSelected sur = new WebPrdSelected();
            try
            {
                sur.Status = true;
                // A fresh guid is made per run, and detail rows are tied to it as their MasterGuid.
                sur.Guid = Guid.NewGuid();
                sur.Modified = DateTime.Now;
                if (dr["Description"] != DBNull.Value)
                    sur.Description = dr["Description"].ToString();
                if (dr["Code"] != DBNull.Value)
                    sur.Code = dr["Code"].ToString();
                if (dr["Title"] != DBNull.Value)
                    sur.Title = dr["Title"].ToString();
                if (string.IsNullOrEmpty(sur.Title))
                    sur.Title = $"لیست انتخابی_{index}";
                if (dr["Type"] != DBNull.Value)
                    sur.Type = (short?)dr["Type"];

                sur.DetList = list_Server_Details(connectionString, sur.Guid, (int)dr["ID"]);
                // When the source user has no guid the top user is used, so every list has an
                // owner.
                sur.UserGuid = clsUserACC.GetGuid((short)dr["UID"], connectionString);
                if (sur.UserGuid == Guid.Empty)
                    sur.UserGuid = clsUserACC.GetTopGuid(connectionString);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return sur;
        }

        /// <summary>
        /// The rows of one list; the inner join on Products drops rows whose product is gone.
        /// </summary>
        private static List<WebPrdSelectedDetList> list_Server_Details(string connectionString, Guid masterGuid, int id)
        {
            var lists = new List<WebPrdSelectedDetList>();
            try
            {
                using var conn = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand("Select ListProduct_Details.*,Products.Guid as PrdGuid From ListProduct_Details inner join Products on Products.ID=ListProduct_Details.PrdID where ListID=@id", conn);
                cmd.Parameters.AddWithValue("@id", id);
                conn.Open();
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    lists.Add(new WebPrdSelectedDetList
                    {
                        Status = true,
                        Guid = Guid.NewGuid(),
                        PrdGuid = (Guid)dr["PrdGuid"],
                        MasterGuid = masterGuid,
                        Modified = DateTime.Now,
                        Description = dr["Description"].ToString()
                    });
                }
                dr.Close();
                conn.Close();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return lists;
        }
    }
}
