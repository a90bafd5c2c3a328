/*
 * Loads application settings kept as name/value rows in SQL Server and copies them into a shared
 * AccGlobalSettings object. CopyProperty is the main entry point: it fills discounts, product
 * technical-info labels, per-user barcode layouts, customer contact labels, company details and
 * product lists through the typed getters GetStringvalue, GetBoolvalue and GetDecimalValue. All of
 * those getters go through RetriveFromDataBase, which opens a new connection for each key. After
 * that, it resolves accounting codes to GUIDs. FillReadyDescsAsync separately loads description
 * texts from the Desc table, and GetALL_ByModified builds instances from rows through the reader
 * constructor. Nearly every method catches and logs exceptions, then returns a fallback, so
 * callers get defaults, null or partly filled settings rather than exceptions.
 */
using JallaLio.AssistanceClasses;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace SolraTix
{
    /// <summary>
    /// Holds one settings row as a Name/Val pair and also hosts the static helpers that read
    /// individual settings by key and map them onto AccGlobalSettings.
    /// </summary>
    public class ClsApplicationSetting
    {
        /// <summary>
        /// Filled by LoadData from the reader's Name column; it stays null when that branch is not
        /// taken.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Raw setting text as stored in the Val column; typed getters elsewhere parse such text
        /// into bool, decimal or short.
        /// </summary>
        public string Val { get; set; }

		/// <summary>
		/// Adds one ReadyDes entry per row of the Desc table, keyed by the Section column cast to
		/// DescSection. It mutates the passed Seting in place and returns nothing. Any failure is
		/// logged and swallowed, which can leave ReadyDes partly filled.
		/// </summary>
		public static async Task FillReadyDescsAsync(PacketParser.Settings.Accounting.AccGlobalSettings Seting, string connectionString)
		{
			// Each method in this class creates a JaegerMonitor in a using declaration, so it is
			// disposed when the method exits, on both the normal and the exception path.
			using var monitor = new JaegerMonitor();
			try
			{
				// Asks for table information about Desc first, so that reading an absent table
				// does not raise an SQL error.
				var tableVersions = await SqlServerTableInformation.GetAllAsync(connectionString, new string[] { "Desc" });
				// Covers both a null result and an empty one; in either case ReadyDes is left
				// untouched.
				if (tableVersions?.Any() != true)
				{
					return;
				}

				// From here on the read is synchronous even though the method is async; only the
				// table check above is awaited.
				using var connection = new System.Data.SqlClient.SqlConnection(connectionString);
				using var cmdReturn = new System.Data.SqlClient.SqlCommand("Select * from [Desc]", connection);
				cmdReturn.CommandType = System.Data.CommandType.Text;
				connection.Open();
				using var reader = cmdReturn.ExecuteReader();
				while (reader.Read())
				{
					// The unboxing cast to short succeeds only when the column's runtime type is
					// exactly Int16 (smallint). Any other integer type throws
					// InvalidCastException, which is caught below after earlier rows were already
					// added.
					Seting.ReadyDes.Add((DescSection)(short)reader["Section"], reader["Description"].ToString());
				}
				reader.Close();
				connection.Close();

			}
			catch (Exception ex)
			{
				// Logged with an empty message template; the exception object carries the detail.
				Log.Error(ex, "");
			}

		}
		/// <summary>
		/// Builds an instance from the reader's current row. Exceptions from LoadData are logged
		/// there, rethrown, then logged again here and swallowed. A bad row therefore still
		/// produces an object, with Name and/or Val left null.
		/// </summary>
		public ClsApplicationSetting(System.Data.SqlClient.SqlDataReader dr)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // The reader must already be positioned on a row by the caller's Read(); this
                // constructor does not advance it.
                LoadData(dr);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Copies Name and Val from the current row. Each assignment runs only when its DBNull test
        /// passes, so a NULL column leaves the property at null instead of the text of DBNull.
        /// </summary>
        void LoadData(System.Data.SqlClient.SqlDataReader dr)
        {
            using var monitor = new JaegerMonitor();
            try
            {

                // Both guards test the Val column, so Name is assigned only when Val is not NULL.
                if (dr["Val"] != DBNull.Value)
                {
                    Name = dr["Name"].ToString();
                }
                if (dr["Val"] != DBNull.Value)
                {
                    Val = dr["Val"].ToString();
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rethrows after logging so that the calling constructor decides how to handle the
                // failure.
                throw;
            }

        }
        /// <summary>
        /// Runs the stored procedure Sp_AppSettingGetAllByModified with the given timestamp and
        /// wraps each returned row in a ClsApplicationSetting. It returns an empty list when no
        /// rows come back and null on any exception, so callers must handle both cases.
        /// </summary>
        public static List<ClsApplicationSetting> GetALL_ByModified(DateTime modified, string connectionString)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                List<ClsApplicationSetting> mylist = new List<ClsApplicationSetting>();
                using (System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(connectionString))
                {
                    using (System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand("Sp_AppSettingGetAllByModified", myConnection)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    })
                    {
                        // The timestamp is passed unchanged as @Modified; which rows match is
                        // decided inside the stored procedure.
                        myCommand.Parameters.AddWithValue("@Modified", modified);
                        myConnection.Open();
                        using var reader = myCommand.ExecuteReader();
                        while (reader.Read())
                        {
                            // Each row goes through the reader constructor, which never throws, so
                            // one malformed row yields an entry with null fields rather than
                            // aborting the list.
                            mylist.Add(new ClsApplicationSetting(reader));

                        }
                        reader.Close();
                        myConnection.Close();
                        return mylist;
                    }
                }


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }

        }
        /// <summary>
        /// Projects this row into a WebApplicationSetting, stamping Modified with the local
        /// DateTime.Now rather than any stored time. Returns null if construction fails.
        /// </summary>
        private WebApplicationSetting toWebAppsettings()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                return new WebApplicationSetting()
                {
                    Name = Name,
                    Val = Val,
                    Modified = DateTime.Now,
                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }

        }


        /// <summary>
        /// Fills setting section by section: price discounts, technical-info names, barcodes,
        /// customer labels, company info and product lists, then GUID resolution. Every value costs
        /// one database round trip because each getter opens its own connection. One outer try
        /// wraps everything, so an exception escaping any step skips all later sections, though the
        /// getters themselves rarely throw.
        /// </summary>
        public static void CopyProperty(PacketParser.Settings.Accounting.AccGlobalSettings setting, string connectionString)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                #region PRICE
                // Missing or unparsable keys fall back to 0. The decimal result is then narrowed
                // to float, which can lose precision for values with many significant digits.
                setting.Products.Sell_Discount_1 = (float)GetDecimalValue("Sell_Discount_001", 0, connectionString);
                setting.Products.Sell_Discount_2 = (float)GetDecimalValue("Sell_Discount_002", 0, connectionString);
                setting.Products.Sell_Discount_3 = (float)GetDecimalValue("Sell_Discount_003", 0, connectionString);
                setting.Products.Sell_Discount_4 = (float)GetDecimalValue("Sell_Discount_004", 0, connectionString);
                setting.Products.Sell_Discount_5 = (float)GetDecimalValue("Sell_Discount_005", 0, connectionString);
                setting.Products.Sell_Discount_6 = (float)GetDecimalValue("Sell_Discount_006", 0, connectionString);
                setting.Products.Sell_Discount_7 = (float)GetDecimalValue("Sell_Discount_007", 0, connectionString);
                setting.Products.Sell_Discount_8 = (float)GetDecimalValue("Sell_Discount_008", 0, connectionString);
                #endregion
                #region Product_TechnicalInfo

                // A missing or blank key yields an empty label.
                setting.Products.TechnicalInfo1Name = GetStringvalue("PRD32_1_Name", "", connectionString);
                setting.Products.TechnicalInfo2Name = GetStringvalue("PRD32_2_Name", "", connectionString);
                setting.Products.TechnicalInfo3Name = GetStringvalue("PRD32_3_Name", "", connectionString);
                setting.Products.TechnicalInfo4Name = GetStringvalue("PRD32_4_Name", "", connectionString);
                setting.Products.TechnicalInfo5Name = GetStringvalue("PRD32_5_Name", "", connectionString);
                setting.Products.TechnicalInfo6Name = GetStringvalue("PRD32_6_Name", "", connectionString);
                setting.Products.TechnicalInfo7Name = GetStringvalue("PRD32_7_Name", "", connectionString);
                setting.Products.TechnicalInfo8Name = GetStringvalue("PRD32_8_Name", "", connectionString);
                #endregion
                #region Barcode

                // Barcode layouts depend on the list of user ids, so they are built in a separate
                // method that first queries the User table.
                CopyBarCode(setting, connectionString);
                #endregion
                #region Custom

                // These customer labels default to fixed non-empty texts, so a missing row still
                // gives each field a caption. GetStringvalue also returns the default when the
                // stored value is only punctuation or whitespace.
                setting.Customers.HomeTell = GetStringvalue("Cust1", "تلفن منزل", connectionString);
                setting.Customers.WorkTell = GetStringvalue("Cust2", "تلفن محل کار", connectionString);
                setting.Customers.Mob1 = GetStringvalue("Cust3", "همراه 1", connectionString);
                setting.Customers.Mob2 = GetStringvalue("Cust4", "همراه 2", connectionString);
                setting.Customers.HomeAddress = GetStringvalue("Cust5", "آدرس منزل", connectionString);
                setting.Customers.WorkAddress = GetStringvalue("Cust6", "محل کار", connectionString);
                setting.Customers.Fax = GetStringvalue("Cust7", "فکس", connectionString);
                setting.Customers.Tell1 = GetStringvalue("Cust_Ertebat_1", "تلفن 1", connectionString);
                setting.Customers.Tell2 = GetStringvalue("Cust_Ertebat_2", "تلفن 2", connectionString);
                setting.Customers.Tell3 = GetStringvalue("Cust_Ertebat_3", "تلفن 3", connectionString);
                setting.Customers.Tell4 = GetStringvalue("Cust_Ertebat_4", "تلفن 4", connectionString);
                setting.Customers.Tell5 = GetStringvalue("Cust_Ertebat_5", "تلفن 5", connectionString);
                setting.Customers.Tell6 = GetStringvalue("Cust_Ertebat_6", "تلفن 6", connectionString);
                setting.Customers.Tell7 = GetStringvalue("Cust_Ertebat_7", "تلفن 7", connectionString);
                setting.Customers.Tell8 = GetStringvalue("Cust_Ertebat_8", "تلفن 8", connectionString);
                setting.Customers.Tell9 = GetStringvalue("Cust_Ertebat_9", "تلفن 9", connectionString);
                setting.Customers.Tell10 = GetStringvalue("Cust_Ertebat_10", "تلفن 10", connectionString);
                #endregion
                #region CompanyInfo

                setting.CompanyInfo.Fax = GetStringvalue("CompanyFax", "", connectionString);
                setting.CompanyInfo.Address = GetStringvalue("CompanyAdd", "", connectionString);
                setting.CompanyInfo.WebSite = GetStringvalue("CompanySite", "", connectionString);
                setting.CompanyInfo.Telephone = GetStringvalue("CompanyTel", "", connectionString);
                setting.CompanyInfo.Mobile = GetStringvalue("CompanyMob", "", connectionString);
                setting.CompanyInfo.CompanyTitle = GetStringvalue("CompanyTitle", "", connectionString);
                setting.CompanyInfo.CompanyZip = GetStringvalue("CompanyZip", "", connectionString);
                setting.CompanyInfo.CompanyEmail = GetStringvalue("CompanyEmail", "", connectionString);
                setting.CompanyInfo.Web_Pages_About = GetStringvalue("Web_Pages_About", "", connectionString);
                setting.CompanyInfo.Web_Pages_ContactUS = GetStringvalue("Web_Pages_ContactUS", "", connectionString);
                // Coordinates use the same decimal-to-float path as the discounts, so a missing
                // key puts the point at 0,0.
                setting.CompanyInfo.Latitude = (float)GetDecimalValue("Latitude", 0, connectionString);
                setting.CompanyInfo.Longitude = (float)GetDecimalValue("Longitude", 0, connectionString);
                setting.CompanyInfo.CompanyInfo = GetStringvalue("CompanyInfo", "", connectionString);

                #endregion
                #region Android
                // getPrdListForAndroid returns five entries, or an empty list when it fails.
                setting.Products.CustomListPrdForAndroid = getPrdListForAndroid(connectionString);
                // Assigns the same list instance to both properties, so a later change through
                // either one is seen through the other.
                setting.Products.CustomList = setting.Products.CustomListPrdForAndroid;
                #endregion
                // Runs last and works only on codes already present in setting.CodeSetting, which
                // CopyProperty itself does not read from the database.
                FixCodingGuids(setting, connectionString);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// For each coding section (buy-back, sell-back, buy, cheque received, cheque paid, sell),
        /// it turns every stored Moein and Tafsil code into a GUID and writes it into the matching
        /// *Guid property on the same object. Both kinds of code go through
        /// HesabTreeHelper.GetTafsilGuid. One shared try means a failure in an early section leaves
        /// all later sections unresolved.
        /// </summary>
        private static void FixCodingGuids(PacketParser.Settings.Accounting.AccGlobalSettings setting, string connectionString)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                #region BuyBack

                // Holding the section in a local variable writes through to setting.CodeSetting
                // only if BackBuyCoding is a reference type, which the in-place updates here rely
                // on.
                PacketParser.Settings.Accounting.AccCoding.BackBuyCodingSettings backBuySetting = setting.CodeSetting.BackBuyCoding;

                backBuySetting.Credit_MoeinGuid_Avarez = HesabTreeHelper.GetTafsilGuid(backBuySetting.Credit_Moein_Avarez, connectionString);
                backBuySetting.Credit_MoeinGuid_Keraye = HesabTreeHelper.GetTafsilGuid(backBuySetting.Credit_Moein_Keraye, connectionString);
                backBuySetting.Credit_MoeinGuid_Product = HesabTreeHelper.GetTafsilGuid(backBuySetting.Credit_Moein_Product, connectionString);
                backBuySetting.Credit_MoeinGuid_Tax = HesabTreeHelper.GetTafsilGuid(backBuySetting.Credit_Moein_Tax, connectionString);

                backBuySetting.Credit_TafsilGuid_Avarez = HesabTreeHelper.GetTafsilGuid(backBuySetting.Credit_Tafsil_Avarez, connectionString);
                backBuySetting.Credit_TafsilGuid_Keraye = HesabTreeHelper.GetTafsilGuid(backBuySetting.Credit_Tafsil_Keraye, connectionString);
                backBuySetting.Credit_TafsilGuid_Product = HesabTreeHelper.GetTafsilGuid(backBuySetting.Credit_Tafsil_Product, connectionString);
                backBuySetting.Credit_TafsilGuid_Tax = HesabTreeHelper.GetTafsilGuid(backBuySetting.Credit_Tafsil_Tax, connectionString);

                backBuySetting.Debit_MoeinGuid_Discount = HesabTreeHelper.GetTafsilGuid(backBuySetting.Debit_Moein_Discount, connectionString);
                backBuySetting.Debit_TafsilGuid_Discount = HesabTreeHelper.GetTafsilGuid(backBuySetting.Debit_Tafsil_Discount, connectionString);

                #endregion

                #region SellBack

                PacketParser.Settings.Accounting.AccCoding.BackSellCodingSettings backSellSetting = setting.CodeSetting.BackSellCoding;

                backSellSetting.Debit_MoeinGuid_Product = HesabTreeHelper.GetTafsilGuid(backSellSetting.Debit_Moein_Product, connectionString);
                backSellSetting.Debit_TafsilGuid_Product = HesabTreeHelper.GetTafsilGuid(backSellSetting.Debit_Tafsil_Product, connectionString);

                backSellSetting.Credit_MoeinGuid_Discount = HesabTreeHelper.GetTafsilGuid(backSellSetting.Credit_Moein_Discount, connectionString);
                backSellSetting.Credit_TafsilGuid_Discount = HesabTreeHelper.GetTafsilGuid(backSellSetting.Credit_Tafsil_Discount, connectionString);

                backSellSetting.Debit_MoeinGuid_Tax = HesabTreeHelper.GetTafsilGuid(backSellSetting.Debit_Moein_Tax, connectionString);
                backSellSetting.Debit_TafsilGuid_Tax = HesabTreeHelper.GetTafsilGuid(backSellSetting.Debit_Tafsil_Tax, connectionString);

                backSellSetting.Debit_MoeinGuid_Avarez = HesabTreeHelper.GetTafsilGuid(backSellSetting.Debit_Moein_Avarez, connectionString);
                backSellSetting.Debit_TafsilGuid_Avarez = HesabTreeHelper.GetTafsilGuid(backSellSetting.Debit_Tafsil_Avarez, connectionString);
				#endregion

				#region Buy

				// The buy section resolves product, discount, freight-named (Keraye), tax and
				// Avarez pairs; the sell sections below resolve fewer pairs.
				PacketParser.Settings.Accounting.AccCoding.BuyCodingSettings BuySetting = setting.CodeSetting.BuyCoding;

				BuySetting.Debit_MoeinGuid_Product = HesabTreeHelper.GetTafsilGuid(BuySetting.Debit_Moein_Product, connectionString);
				BuySetting.Debit_TafsilGuid_Product = HesabTreeHelper.GetTafsilGuid(BuySetting.Debit_Tafsil_Product, connectionString);

				BuySetting.Credit_MoeinGuid_Discount = HesabTreeHelper.GetTafsilGuid(BuySetting.Credit_Moein_Discount, connectionString);
				BuySetting.Credit_TafsilGuid_Discount = HesabTreeHelper.GetTafsilGuid(BuySetting.Credit_Tafsil_Discount, connectionString);

				BuySetting.Debit_MoeinGuid_Keraye = HesabTreeHelper.GetTafsilGuid(BuySetting.Debit_Moein_Keraye, connectionString);
				BuySetting.Debit_TafsilGuid_Keraye = HesabTreeHelper.GetTafsilGuid(BuySetting.Debit_Tafsil_Keraye, connectionString);

				BuySetting.Debit_MoeinGuid_Tax = HesabTreeHelper.GetTafsilGuid(BuySetting.Debit_Moein_Tax, connectionString);
				BuySetting.Debit_TafsilGuid_Tax = HesabTreeHelper.GetTafsilGuid(BuySetting.Debit_Tafsil_Tax, connectionString);

				BuySetting.Debit_MoeinGuid_Avarez = HesabTreeHelper.GetTafsilGuid(BuySetting.Debit_Moein_Avarez, connectionString);
				BuySetting.Debit_TafsilGuid_Avarez = HesabTreeHelper.GetTafsilGuid(BuySetting.Debit_Tafsil_Avarez, connectionString);
				#endregion

				#region CheckM

				// The cheque sections each resolve a single debit pair.
				PacketParser.Settings.Accounting.AccCoding.CheckMCodingSettings CheckMSetting = setting.CodeSetting.CheckMCoding;

				CheckMSetting.Debit_MoeinGuid_Reception = HesabTreeHelper.GetTafsilGuid(CheckMSetting.Debit_Moein_Reception, connectionString);
				CheckMSetting.Debit_TafsilGuid_Reception = HesabTreeHelper.GetTafsilGuid(CheckMSetting.Debit_Tafsil_Reception, connectionString);
				#endregion

				#region CheckSh

				PacketParser.Settings.Accounting.AccCoding.CheckSHCodingSettings CheckSHSetting = setting.CodeSetting.CheckSHCoding;

				CheckSHSetting.Debit_MoeinGuid_Pardakht = HesabTreeHelper.GetTafsilGuid(CheckSHSetting.Debit_Moein_Pardakht, connectionString);
				CheckSHSetting.Debit_TafsilGuid_Pardakht = HesabTreeHelper.GetTafsilGuid(CheckSHSetting.Debit_Tafsil_Pardakht, connectionString);
				#endregion

				#region Sell

				PacketParser.Settings.Accounting.AccCoding.SellCodingSettings SellSetting = setting.CodeSetting.SellCoding;

				SellSetting.Credit_MoeinGuid_Product = HesabTreeHelper.GetTafsilGuid(SellSetting.Credit_Moein_Product, connectionString);
				SellSetting.Credit_TafsilGuid_Product = HesabTreeHelper.GetTafsilGuid(SellSetting.Credit_Tafsil_Product, connectionString);

				SellSetting.Debit_MoeinGuid_Discount = HesabTreeHelper.GetTafsilGuid(SellSetting.Debit_Moein_Discount, connectionString);
				SellSetting.Debit_TafsilGuid_Discount = HesabTreeHelper.GetTafsilGuid(SellSetting.Debit_Tafsil_Discount, connectionString);

				SellSetting.Credit_MoeinGuid_Tax = HesabTreeHelper.GetTafsilGuid(SellSetting.Credit_Moein_Tax, connectionString);
				SellSetting.Credit_TafsilGuid_Tax = HesabTreeHelper.GetTafsilGuid(SellSetting.Credit_Tafsil_Tax, connectionString);

				SellSetting.Credit_MoeinGuid_Avarez = HesabTreeHelper.GetTafsilGuid(SellSetting.Credit_Moein_Avarez, connectionString);
				SellSetting.Credit_TafsilGuid_Avarez = HesabTreeHelper.GetTafsilGuid(SellSetting.Credit_Tafsil_Avarez, connectionString);
				#endregion

			}
			catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Builds offline and total barcode layouts for every user id and up to three types per
        /// user, reading several keys for each combination. The settings lists are replaced only
        /// when at least one layout was found, so an empty result keeps whatever layouts
        /// retSettings already had.
        /// </summary>
        static void CopyBarCode(PacketParser.Settings.Accounting.AccGlobalSettings retSettings, string connectionString)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // If the user query fails, this is null and the foreach below throws. That
                // exception is caught at the end of this method, leaving barcode settings
                // unchanged.
                List<short> userIds = ExtractUserIds(connectionString);
                #region barcode
                List<OffLineBarCodes> _OffLineBarcodes = new List<OffLineBarCodes>();
                List<TotalBarcodes> _TotalBarcodes = new List<TotalBarcodes>();
                foreach (short id in userIds)
                    for (int type = 1; type <= 3; type++)
                    {
                        var offline = new OffLineBarCodes();
                        // Keys are built by plain concatenation: type 1 for user 12 gives BBT112.
                        // Because type is a single digit placed before the id, each (type, id)
                        // pair maps to a distinct key.
                        offline.Status = GetBoolvalue("BBT" + type + id, false, connectionString);
                        offline.Format = GetStringvalue("Barcode_Format" + type + id, "", connectionString);


                        // A combination counts only when it has a format. The status flag alone
                        // does not add an entry, and the multiplier and control-character keys are
                        // read only in this case.
                        if (!string.IsNullOrEmpty(offline.Format))
                        {
                            string zaribRial_txt = GetStringvalue("Barcode_Vahed" + type + id, "", connectionString);
                            string zaribVazn_txt = GetStringvalue("Barcode_Vazn" + type + id, "", connectionString);
                            offline.ControlChar = GetStringvalue("Barcode_Ctrl" + type + id, "", connectionString);
                            if (!string.IsNullOrEmpty(zaribRial_txt))
                            {
                                // Parsed with the current culture. A malformed number throws,
                                // which aborts barcode loading for every remaining user, not just
                                // this entry.
                                offline.ZaribRial = double.Parse(zaribRial_txt);
                            }
                            if (!string.IsNullOrEmpty(zaribVazn_txt))
                            {
                                offline.ZaribVazn = double.Parse(zaribVazn_txt);
                            }
                            _OffLineBarcodes.Add(offline);
                        }
                    }

                foreach (short id in userIds)
                    for (int type = 1; type <= 3; type++)
                    {
                        var offline = new TotalBarcodes();
                        // Total barcodes use the BBBT prefix. Status uses BBBT plus type plus id,
                        // and the other fields put a suffix between type and id, for example
                        // BBBT2_Format7 for type 2 and user 7.
                        offline.Status = GetBoolvalue("BBBT" + type + id, false, connectionString);
                        offline.Format = GetStringvalue("BBBT" + type + "_Format" + id, "", connectionString);
                        if (!string.IsNullOrEmpty(offline.Format))
                        {
                            string ZaribRial = GetStringvalue("BBBT" + type + "_Price" + id, "", connectionString);
                            offline.ControlChar = GetStringvalue("BBBT" + type + "_Ctrl" + id, "", connectionString);
                            if (!string.IsNullOrEmpty(ZaribRial))
                            {
                                offline.ZaribRial = double.Parse(ZaribRial);
                            }
                            _TotalBarcodes.Add(offline);
                        }
                    }
                // Only non-empty lists replace the current settings.
                if (_OffLineBarcodes?.Count > 0)
                {
                    retSettings.Products.BarcodeSettings.OffLineBarcodes = _OffLineBarcodes;
                }
                if (_TotalBarcodes?.Count > 0)
                {
                    retSettings.Products.BarcodeSettings.TotalBarcodes = _TotalBarcodes;
                }


                #endregion
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }


        /// <summary>
        /// Reads every Id from the User table into a list of shorts, returning null on failure. The
        /// cast requires the Id column to be smallint; any other type throws and leads to the null
        /// result.
        /// </summary>
        private static List<short> ExtractUserIds(string connectionString)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var ret = new List<short>();
                using (var conn = new System.Data.SqlClient.SqlConnection(connectionString))
                {
                    using (System.Data.SqlClient.SqlCommand cmdReturn = new System.Data.SqlClient.SqlCommand("Select Id from [User]", conn))
                    {
                        cmdReturn.CommandType = System.Data.CommandType.Text;
                        conn.Open();
                        using System.Data.SqlClient.SqlDataReader reader = cmdReturn.ExecuteReader();
                        while (reader.Read())
                        {
                            ret.Add((short)reader["Id"]);
                        }
                        reader.Close();
                        conn.Close();
                        return ret;
                    }


                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }

        }


        /// <summary>
        /// Builds exactly five special product lists, one per Android_Special_1 to
        /// Android_Special_5 key, with Level 1 to 5 in the same order. Since getPrdForAndroid
        /// catches its own errors, an exception here is unlikely, but one would yield an empty list
        /// instead of five entries.
        /// </summary>
        public static List<ProductsSpecialSettings> getPrdListForAndroid(string connectionString)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var Lists = new List<ProductsSpecialSettings>();
                Lists.Add(getPrdForAndroid("Android_Special_1", 1, connectionString));
                Lists.Add(getPrdForAndroid("Android_Special_2", 2, connectionString));
                Lists.Add(getPrdForAndroid("Android_Special_3", 3, connectionString));
                Lists.Add(getPrdForAndroid("Android_Special_4", 4, connectionString));
                Lists.Add(getPrdForAndroid("Android_Special_5", 5, connectionString));

                return Lists;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new List<ProductsSpecialSettings>();
            }
        }
        /// <summary>
        /// Parses a comma-separated setting whose first item is the list name and whose remaining
        /// items are integer product ids. For example, "Offers,5,9" gives ListName Offers, ids [5,
        /// 9] and the GUIDs found for those ids. A blank value returns a fresh object with Level
        /// unset, and any parse or lookup failure discards partial work and returns a fresh object.
        /// </summary>
        private static ProductsSpecialSettings getPrdForAndroid(string KeyName, short Level, string connectionString)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var ret = new ProductsSpecialSettings();
                string listTxt = GetStringvalue(KeyName, "", connectionString);
                if (!string.IsNullOrEmpty(listTxt))
                {
                    // Split always returns at least one element for a non-empty string, so the
                    // length check below always passes and codes[0] is always present.
                    string[] codes = listTxt.Split(",".ToCharArray());
                    if (codes.Length > 0)
                    {
                        List<int> ids = new List<int>();
                        List<Guid> guids = new List<Guid>();

                        ret.ListName = codes[0];
                        for (int i = 1; i < codes.Length; i++)
                        {
                            ids.Add(int.Parse(codes[i]));
                            // Each id is parsed a second time and looked up with its own database
                            // call, so guids stays aligned index-by-index with ids.
                            guids.Add((clsProduct.GetGuidById(int.Parse(codes[i]), connectionString)));
                        }
                        ret.ProductsGuids = guids;
                        ret.ProductsIds = ids;
                    }
                    // Level is set only for keys that had a value, which lets callers tell
                    // configured lists from empty placeholders.
                    ret.Level = Level;
                }
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

                return new ProductsSpecialSettings();
            }
        }

        /// <summary>
        /// Returns the stored text unchanged when it contains at least one listed character.
        /// Otherwise, that is when it is missing, empty, or made only of characters outside that
        /// set such as spaces or punctuation, it returns Default. It returns an empty string, not
        /// Default, if an exception occurs.
        /// </summary>
        public static string GetStringvalue(string Key, string Default, string connectionString)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var ret = RetriveFromDataBase(Key, connectionString);
                // The character set covers ASCII digits, Latin letters and Persian letters;
                // KeepCharacters is applied only for the emptiness test, and the original ret is
                // what gets returned.
                return (string.IsNullOrEmpty(ret?.KeepCharacters("1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZآئبپتثحخدذرزژسشصضطظعغفقکگلمنوهیءا")) ? Default : ret);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return "";
            }

        }
        /// <summary>
        /// An empty stored value returns def. Otherwise bool.Parse accepts only True or False,
        /// ignoring case and surrounding whitespace, and any other text is logged and mapped to
        /// def.
        /// </summary>
        public static bool GetBoolvalue(string Key, bool def, string connectionString)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                string val = RetriveFromDataBase(Key, connectionString);
                if (val != "")
                {
                    return bool.Parse(val);
                }
                return def;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return def;
            }

        }
        /// <summary>
        /// Same pattern as GetBoolvalue, but parse failures return def silently without logging.
        /// decimal.Parse uses the current culture, so the decimal separator depends on the process
        /// settings.
        /// </summary>
        public static decimal GetDecimalValue(string Key, decimal def, string connectionString)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                string val = RetriveFromDataBase(Key, connectionString);
                if (val != "")
                {
                    return decimal.Parse(val);
                }
                return def;
            }
            catch
            {
                return def;
            }

        }
        /// <summary>
        /// Same as GetDecimalValue for short: empty, malformed or out-of-range values (beyond
        /// -32768 to 32767) return def without logging.
        /// </summary>
        public static short GetShortValue(string Key, short def, string connectionString)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                string val = RetriveFromDataBase(Key, connectionString);
                if (val != "")
                {
                    return short.Parse(val);
                }
                return def;
            }
            catch
            {
                return def;
            }
        }
        /// <summary>
        /// Reads the Val for one setting name, returning an empty string when no row matches or on
        /// any error. Every typed getter relies on this, so "missing" and "failed" look the same to
        /// them.
        /// </summary>
        private static string RetriveFromDataBase(string Name, string connectionString)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                string val = "";
                // The key is lower-cased and trimmed before the lookup, so BBT112 and bbt112 query
                // the same row. Rows stored with upper-case names then match only under a
                // case-insensitive collation.
                Name = Name.ToLower().Trim();
                using (var conn = new System.Data.SqlClient.SqlConnection(connectionString))
                {
                    using (System.Data.SqlClient.SqlCommand cmdReturn = new System.Data.SqlClient.SqlCommand("select val from ApllicationSettings where name=@Name", conn))
                    {
                        cmdReturn.Parameters.AddWithValue("@Name", Name);

                        cmdReturn.CommandType = System.Data.CommandType.Text;
                        conn.Open();
                        using System.Data.SqlClient.SqlDataReader reader = cmdReturn.ExecuteReader();
                        // Only the first matching row is read; duplicates under the same name are
                        // ignored.
                        if (reader.Read())
                        {
                            // GetString throws on a NULL val. That exception is caught below and
                            // turned into an empty string, so the caller falls back to its
                            // default.
                            val = reader.GetString(0);
                        }
                        reader.Close();
                        conn.Close();
                        return val;
                    }
                }


            }
            catch (Exception ex)
            {
                // Logged here, so the typed getters above see only the empty string and apply
                // their defaults.
                Log.Error(ex, "");
                return "";
            }
        }

    }
}
