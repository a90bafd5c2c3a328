/*
 * Loads the detail rows reported by sp_Acc_ViewSanadDetailCover_GetAllInvalidatedRelations and
 * turns each into a ViewSanadDetailCoverBusiness tied to the repository's ContextGuid. The results
 * come back sorted by AsTypeDocument. The public read gets a context for the given transaction
 * name, runs the parameterless procedure and hands every row to LoadData. Its finally block
 * disposes the context only when no transaction name was passed. Errors in either method are
 * logged through Serilog and rethrown unchanged.
 */
using JallaLio.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Sanad;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Sanad;
using PacketParser;
using EntityCache.Core;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories.Accounting.Sanad
{
    internal class ViewSanadDetailCoverPersistenceRepository : ViewSanadDetailCoverBasePersistenceRepository
    {
        public ViewSanadDetailCoverPersistenceRepository(ContextHolder db) : base(db) { }
        #region Public

        #region Get

        /// <summary>
        /// Passes null as the parameter list because the procedure takes no inputs. All rows are
        /// read into a list before sorting, so the reader is finished before the caller enumerates
        /// the result. OrderBy is stable and deferred: the sort runs on each enumeration, and rows
        /// with AsTypeDocument values 2, 1, 2 come back as 1, 2, 2, with the two rows valued 2 kept
        /// in the procedure's order.
        /// </summary>
        public async override Task<IEnumerable<ViewSanadDetailCoverBusiness>> GetAllInvalidRelationsAsync(CancellationToken token, string tranName)
        {
            var c = await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllInvalidRelationsAsync));
            try
            {
                var lstSanadHead = new List<ViewSanadDetailCoverBusiness>();
                var dr = await c.ExecuteReaderAsync(@"sp_Acc_ViewSanadDetailCover_GetAllInvalidatedRelations", null, tranName, token, CommandType.StoredProcedure, 30, nameof(GetAllInvalidRelationsAsync));
                while (await dr.ReadAsync())
                {
                    lstSanadHead.Add(LoadData(dr));
                }
                dr.Close();
                // Rows whose AsTypeDocument column was DBNull keep the property's default value
                // and sort as that value.
                return lstSanadHead?.OrderBy(q => q.AsTypeDocument);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            finally
            {
                // A non-empty tranName leaves the context open for the transaction's owner; only a
                // context taken outside a transaction is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync(nameof(GetAllInvalidRelationsAsync));
            }

        }
        #endregion

        #endregion

        #region Private

        /// <summary>
        /// Copies each column into the matching property, skipping DBNull so the property keeps the
        /// value set by the constructor. Every access is by column name, so the result set must
        /// contain all of these columns; a missing one makes the indexer throw, and the catch logs
        /// and rethrows that exception.
        /// </summary>
        private ViewSanadDetailCoverBusiness LoadData(DbDataReader dr)
        {
            try
            {
                // The new instance is bound to ContextGuid, which this class does not declare and
                // takes from its base.
                var instance = new ViewSanadDetailCoverBusiness(ContextGuid);
                if (dr["Guid"] != DBNull.Value)
                {
                    instance.Guid = (Guid)dr["Guid"];
                }
                if (dr["DebitMoeinGuid"] != DBNull.Value)
                {
                    instance.DebitMoeinGuid = (Guid)dr["DebitMoeinGuid"];
                }
                if (dr["DebitTafsilGuid"] != DBNull.Value)
                {
                    instance.DebitTafsilGuid = (Guid)dr["DebitTafsilGuid"];
                }

                if (dr["Date"] != DBNull.Value)
                {
                    instance.Date = (DateTime)dr["Date"];
                }

                if (dr["AsGuid"] != DBNull.Value)
                {
                    instance.AsGuid = (Guid)dr["AsGuid"];
                }

                // AsType and AsTypeDocument are unboxed straight to DocumentDet and Document. This
                // works only when each column value's type matches the enum's underlying type, and
                // a number with no defined member is still accepted.
                if (dr["AsType"] != DBNull.Value)
                {
                    instance.AsType = (DocumentDet)dr["AsType"];
                }

                if (dr["Debit"] != DBNull.Value)
                {
                    instance.Debit = (decimal)dr["Debit"];
                }

                if (dr["Credit"] != DBNull.Value)
                {
                    instance.Credit = (decimal)dr["Credit"];
                }

                if (dr["CashierGuid"] != DBNull.Value)
                {
                    instance.CashierGuid = (Guid)dr["CashierGuid"];
                }

                // SanadNo and Id2 are unboxed to int, so they must come back as int columns; a
                // bigint or smallint value throws InvalidCastException.
                if (dr["SanadNo"] != DBNull.Value)
                {
                    instance.SanadNo = (int)dr["SanadNo"];
                }

                if (dr["SanadSt"] != DBNull.Value)
                {
                    instance.SanadSt = (PacketParser.Entities.SanadSt)dr["SanadSt"];
                }

                if (dr["Id2"] != DBNull.Value)
                {
                    instance.Id2 = (int)dr["Id2"];
                }

                if (dr["CreditMoeinGuid"] != DBNull.Value)
                {
                    instance.CreditMoeinGuid = (Guid)dr["CreditMoeinGuid"];
                }

                if (dr["CreditTafsilGuid"] != DBNull.Value)
                {
                    instance.CreditTafsilGuid = (Guid)dr["CreditTafsilGuid"];
                }

                // Quantities, prices, the R-prefixed amounts and the Decimal* values are unboxed
                // to decimal. A float column would throw InvalidCastException instead of
                // converting.
                if (dr["Qt"] != DBNull.Value)
                {
                    instance.Qt = (decimal)dr["Qt"];
                }

                if (dr["Price"] != DBNull.Value)
                {
                    instance.Price = (decimal)dr["Price"];
                }

                if (dr["Qt2"] != DBNull.Value)
                {
                    instance.Qt2 = (decimal)dr["Qt2"];
                }

                if (dr["RDiscount"] != DBNull.Value)
                {
                    instance.RDiscount = (decimal)dr["RDiscount"];
                }

                if (dr["RBazaryab"] != DBNull.Value)
                {
                    instance.RBazaryab = (decimal)dr["RBazaryab"];
                }
                // Text columns use ToString rather than a cast, so they convert whatever the
                // column type is without throwing.
                if (dr["Serial"] != DBNull.Value)
                {
                    instance.Serial = dr["Serial"].ToString();
                }
                if (dr["SanadDesc"] != DBNull.Value)
                {
                    instance.SanadDesc = dr["SanadDesc"].ToString();
                }
                if (dr["RDesc"] != DBNull.Value)
                {
                    instance.RDesc = dr["RDesc"].ToString();
                }

                if (dr["ProductGuid"] != DBNull.Value)
                {
                    instance.ProductGuid = (Guid)dr["ProductGuid"];
                }

                if (dr["DepotGuid"] != DBNull.Value)
                {
                    instance.DepotGuid = (Guid)dr["DepotGuid"];
                }

                if (dr["VahedGuid"] != DBNull.Value)
                {
                    instance.VahedGuid = (Guid)dr["VahedGuid"];
                }

                if (dr["DateMoaser"] != DBNull.Value)
                {
                    instance.DateMoaser = (DateTime)dr["DateMoaser"];
                }

                if (dr["DecimalGuid"] != DBNull.Value)
                {
                    instance.DecimalGuid = (Guid)dr["DecimalGuid"];
                }

                if (dr["DecimalQt"] != DBNull.Value)
                {
                    instance.DecimalQt = (decimal)dr["DecimalQt"];
                }

                if (dr["DecimalPrice"] != DBNull.Value)
                {
                    instance.DecimalPrice = (decimal)dr["DecimalPrice"];
                }
                if (dr["DetailGuid"] != DBNull.Value)
                {
                    instance.DetailGuid = (Guid)dr["DetailGuid"];
                }
                if (dr["Modified"] != DBNull.Value)
                {
                    instance.Modified = (DateTime)dr["Modified"];
                }
                if (dr["AsTypeDocument"] != DBNull.Value)
                {
                    instance.AsTypeDocument = (Document)dr["AsTypeDocument"];
                }

                // TafsilGuid2 through TafsilGuid4 are read independently; any of them may be
                // DBNull in a row without affecting the others.
                if (dr["TafsilGuid2"] != DBNull.Value)
                {
                    instance.TafsilGuid2 = (Guid)dr["TafsilGuid2"];
                }

                if (dr["TafsilGuid3"] != DBNull.Value)
                {
                    instance.TafsilGuid3 = (Guid)dr["TafsilGuid3"];
                }

                if (dr["TafsilGuid4"] != DBNull.Value)
                {
                    instance.TafsilGuid4 = (Guid)dr["TafsilGuid4"];
                }

                return instance;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }


        }
        #endregion
    }
}
