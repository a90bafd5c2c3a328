/*
 * Defines four row classes, each of which loads a list of records by running a SQL text kept in
 * the project resources against the database chosen by a context GUID. Every class follows the
 * same path: the static GetAllAsync opens a connection, reads each row, and builds one object per
 * row through the constructor, which passes the reader to the private LoadData to copy columns
 * into properties. Errors are logged and swallowed at both levels, so callers get a list rather
 * than an exception. Date and type properties also expose display strings computed on each read.
 */
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace AccountingDal.Fendador
{
	public class clsMoghayerat17
	{
		public Guid Guid { get; set; }

		public System.DateTime DateM { get; set; }
		/// <summary>
		/// Recomputed from DateM on every access; when the DateM column was null, DateM stays
		/// DateTime.MinValue and that value is what gets converted.
		/// </summary>
		public string DateSh => Calendar.MiladiToShamsi(DateM);
		public string Description { get; set; }

		public Guid AsGuid { get; set; }
		public Document AsType { get; set; }
		public string AsTypeForDisplay => Utilities.GetDisplay(AsType);

		public int SanadNo { get; set; }
		public Guid MoeinGuid { get; set; }
		public Guid TafsilGuid { get; set; }
		public string MoeinName { get; set; }
		public string TafsilName { get; set; }

		/// <summary>
		/// Reads only the reader's current row, so the caller must already have advanced it with
		/// Read or ReadAsync.
		/// </summary>
		public clsMoghayerat17(SqlDataReader dr)
		{
			LoadData(dr);
		}

		/// <summary>
		/// If opening, executing or reading fails, the error is logged and the rows collected so
		/// far are returned, so an empty list can mean either no rows or a failure. The token is
		/// passed only to OpenAsync, so cancellation is observed only while connecting.
		/// </summary>
		public static async Task<List<clsMoghayerat17>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default)
		{
			List<clsMoghayerat17> dataList = new List<clsMoghayerat17>();

			try
			{
				using (SqlConnection cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
				{
					using (SqlCommand cmd = new SqlCommand(AccountingDal.Properties.Resources.Moghayerat17, cn))
					{
						await cn.OpenAsync(token);
						SqlDataReader dr = await cmd.ExecuteReaderAsync();

						while (await dr.ReadAsync())
						{
							dataList.Add(new clsMoghayerat17(dr));
						}

						// The reader is closed before the connection on the success path; if an
						// exception skips these lines, the using blocks still dispose the command
						// and connection.
						dr.Close();

						cn.Close();
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}

			return dataList;
		}

		/// <summary>
		/// A column is copied only when it is not DBNull, so a null leaves the property at its
		/// default (Guid.Empty, DateTime.MinValue, 0 or null). The casts are unboxing conversions,
		/// so each column's CLR type must match exactly; for example, SanadNo must arrive as int,
		/// not smallint or bigint. A missing column or mismatched type throws, is logged, and skips
		/// every later assignment, leaving a partly filled object that GetAllAsync still adds to
		/// the list.
		/// </summary>
		private void LoadData(SqlDataReader dr)
		{
			try
			{
				if (dr["Guid"] != System.DBNull.Value)
					this.Guid = (Guid)(dr["Guid"]);

				if (dr["DateM"] != System.DBNull.Value)
					this.DateM = (DateTime)(dr["DateM"]);

				if (dr["Description"] != System.DBNull.Value)
					this.Description = dr["Description"].ToString();

				if (dr["AsGuid"] != System.DBNull.Value)
					this.AsGuid = (Guid)(dr["AsGuid"]);

				// Unboxing straight to Document succeeds only when the column's CLR type is
				// Document's underlying type.
				if (dr["AsType"] != System.DBNull.Value)
					this.AsType = (Document)(dr["AsType"]);

				if (dr["SanadNo"] != System.DBNull.Value)
					this.SanadNo = (int)(dr["SanadNo"]);

				if (dr["MoeinGuid"] != System.DBNull.Value)
					this.MoeinGuid = (Guid)(dr["MoeinGuid"]);

				if (dr["TafsilGuid"] != System.DBNull.Value)
					this.TafsilGuid = (Guid)(dr["TafsilGuid"]);
				if (dr["TafsilName"] != System.DBNull.Value)
					this.TafsilName = dr["TafsilName"].ToString();

				if (dr["MoeinName"] != System.DBNull.Value)
					this.MoeinName = dr["MoeinName"].ToString();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
	}
	public class clsMoghayerat19
	{
		public Guid Guid { get; set; }

		public string Name { get; set; }

		public long Code { get; set; }

		public clsMoghayerat19(SqlDataReader dr)
		{
			LoadData(dr);
		}

		public static async Task<List<clsMoghayerat19>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default)
		{
			List<clsMoghayerat19> dataList = new List<clsMoghayerat19>();

			try
			{
				using (SqlConnection cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
				{
					using (SqlCommand cmd = new SqlCommand(AccountingDal.Properties.Resources.Moghayerat19, cn))
					{
						await cn.OpenAsync(token);
						SqlDataReader dr = await cmd.ExecuteReaderAsync();

						while (await dr.ReadAsync())
						{
							dataList.Add(new clsMoghayerat19(dr));
						}

						dr.Close();

						cn.Close();
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}

			return dataList;
		}

		private void LoadData(SqlDataReader dr)
		{
			try
			{
				if (dr["Guid"] != System.DBNull.Value)
					this.Guid = (Guid)(dr["Guid"]);

				if (dr["Name"] != System.DBNull.Value)
					this.Name = dr["Name"].ToString();

				// Code must arrive as a 64-bit value; an int column throws here and leaves Code at
				// 0.
				if (dr["Code"] != System.DBNull.Value)
					this.Code = (long)(dr["Code"]);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
	}
	public class clsMoghayerat20
	{
		public Guid OrderGuid { get; set; }

		public Document OrderType { get; set; }
		public string OrderTypeForDisplay => Utilities.GetDisplay(OrderType);

		public System.DateTime DateM { get; set; }
		public string DateSh => Calendar.MiladiToShamsi(DateM);

		public int Id2 { get; set; }

		public string ProductName { get; set; }

		public clsMoghayerat20(SqlDataReader dr)
		{
			LoadData(dr);
		}

		public static async Task<List<clsMoghayerat20>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default)
		{
			List<clsMoghayerat20> dataList = new List<clsMoghayerat20>();

			try
			{
				using (SqlConnection cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
				{
					using (SqlCommand cmd = new SqlCommand(AccountingDal.Properties.Resources.Moghayerat20, cn))
					{
						await cn.OpenAsync(token);
						SqlDataReader dr = await cmd.ExecuteReaderAsync();

						while (await dr.ReadAsync())
						{
							dataList.Add(new clsMoghayerat20(dr));
						}

						dr.Close();

						cn.Close();
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}

			return dataList;
		}

		/// <summary>
		/// Column names differ from property names here: Guid fills OrderGuid, FactorType fills
		/// OrderType and Date fills DateM. Renaming a column in the resource query therefore means
		/// changing these strings, not the properties.
		/// </summary>
		private void LoadData(SqlDataReader dr)
		{
			try
			{
				if (dr["Guid"] != System.DBNull.Value)
					this.OrderGuid = (Guid)(dr["Guid"]);

				if (dr["FactorType"] != System.DBNull.Value)
					this.OrderType = (Document)(dr["FactorType"]);

				if (dr["Date"] != System.DBNull.Value)
					this.DateM = (DateTime)(dr["Date"]);

				if (dr["Id2"] != System.DBNull.Value)
					this.Id2 = (int)(dr["Id2"]);

				if (dr["ProductName"] != System.DBNull.Value)
					this.ProductName = dr["ProductName"].ToString();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
	}
	public class clsMoghayerat46
	{
		public Guid AsGuid { get; set; }

		public Document AsType { get; set; }
		public string AsTypeForDisplay => Utilities.GetDisplay(AsType);

		public int Id2 { get; set; }

		public Guid TafsilGuid { get; set; }
		public string TafsilName { get; set; }
		public long TafsilCode { get; set; }

		public string Description { get; set; }

		public System.DateTime DueDateM { get; set; }
		public string DueDateSh => Calendar.MiladiToShamsi(DueDateM);

		public System.DateTime DateM { get; set; }
		public string DateSh => Calendar.MiladiToShamsi(DateM);

		public Guid CashierGuid { get; set; }
		public string CashierName { get; set; }
		public decimal Price { get; set; }

		public clsMoghayerat46(SqlDataReader dr)
		{
			LoadData(dr);
		}

		public static async Task<List<clsMoghayerat46>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default)
		{
			List<clsMoghayerat46> dataList = new List<clsMoghayerat46>();

			try
			{
				using (SqlConnection cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
				{
					using (SqlCommand cmd = new SqlCommand(AccountingDal.Properties.Resources.Moghayerat46, cn))
					{
						await cn.OpenAsync(token);
						SqlDataReader dr = await cmd.ExecuteReaderAsync();

						while (await dr.ReadAsync())
						{
							dataList.Add(new clsMoghayerat46(dr));
						}

						dr.Close();

						cn.Close();
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}

			return dataList;
		}

		/// <summary>
		/// Columns are renamed on load: Guid to AsGuid, Name to TafsilName, Code to TafsilCode,
		/// DateSarResid to DueDateM and UserGuid to CashierGuid. Document is read last, so any
		/// earlier failure leaves AsType at its default.
		/// </summary>
		private void LoadData(SqlDataReader dr)
		{
			try
			{
				if (dr["Guid"] != System.DBNull.Value)
					this.AsGuid = (Guid)(dr["Guid"]);

				if (dr["Id2"] != System.DBNull.Value)
					this.Id2 = (int)(dr["Id2"]);

				if (dr["TafsilGuid"] != System.DBNull.Value)
					this.TafsilGuid = (Guid)(dr["TafsilGuid"]);

				if (dr["Name"] != System.DBNull.Value)
					this.TafsilName = dr["Name"].ToString();


				if (dr["Code"] != System.DBNull.Value)
					this.TafsilCode = (long)(dr["Code"]);

				if (dr["Description"] != System.DBNull.Value)
					this.Description = dr["Description"].ToString();

				if (dr["DateSarResid"] != System.DBNull.Value)
					this.DueDateM = (DateTime)(dr["DateSarResid"]);

				if (dr["DateM"] != System.DBNull.Value)
					this.DateM = (DateTime)(dr["DateM"]);

				if (dr["UserGuid"] != System.DBNull.Value)
					this.CashierGuid = (Guid)(dr["UserGuid"]);

				if (dr["CashierName"] != System.DBNull.Value)
					this.CashierName = dr["CashierName"].ToString();

				if (dr["Price"] != System.DBNull.Value)
					this.Price = (decimal)(dr["Price"]);

				// The boxed value must be exactly int. It is narrowed to short and then converted
				// to Document, so a stored 3 yields (Document)3. Unlike the direct unboxing in
				// clsMoghayerat17, this explicit conversion does not depend on Document's
				// underlying type.
				if (dr["Document"] != System.DBNull.Value)
					this.AsType = (Document)(short)(int)(dr["Document"]);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
	}
}
