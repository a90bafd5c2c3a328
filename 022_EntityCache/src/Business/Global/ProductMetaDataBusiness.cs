/*
 * Wraps a metadata record for products and turns its string Key into a ProductMetaKey. A numeric
 * key is cast straight to the enum. A known text constant maps to its named member, and any other
 * key falls back to the value 100. The first constructor copies the fields of an existing
 * MetaDataBusiness so that record can be read through this typed view.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;

namespace EntityCache.Business.Global
{
    public class ProductMetaDataBusiness : MetaDataBusiness
    {
        public ProductMetaKey MetaKey
        {
            get
            {
                try
                {
                    // Numeric keys win: a Key of "5" yields (ProductMetaKey)5 without being
                    // checked against any defined member.
                    if (short.TryParse(Key, out short keyInshort))
                        return (ProductMetaKey)keyInshort;
                    else
                        switch (Key)
                        {
                            // Two different constant strings map to TurkishTaxIdShenase, and two
                            // to SeoModel, so either spelling of the key is accepted.
                            case MetaDataConsTurkTaxProductId:
                                return ProductMetaKey.TurkishTaxIdShenase;
                            case MetaDataConsTurkTaxProductId1:
                                return ProductMetaKey.TurkishTaxIdShenase;

                            case MetaDataConsProductGuidList:
                                return ProductMetaKey.ProductGuidList;

                            case MetaDataConsSeoModel:
                                return ProductMetaKey.SeoModel;
                            case MetaDataConsSeoModel1:
                                return ProductMetaKey.SeoModel;

                            case MetaDataConsGoogleProductCategory:
                                return ProductMetaKey.GoogleProductCat;

                            case MetaDataConsScoreList:
                                return ProductMetaKey.ScoreList;

                            case MetaDataConsScoreDefinitonList:
                                return ProductMetaKey.ScoreDefinitonList;

                            case MetaDataConsWordpressIdDirectQuery:
                                return ProductMetaKey.WordpressIdDirectQuery;

                            default:
                                // Unmatched text keys give the value 100 rather than throwing.
                                return (ProductMetaKey)100;
                        }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    // Logs and rethrows, so the caller still sees the exception.
                    throw;
                }
            }
        }

        /// <summary>
        /// Copies EntityGuid, EntityType, Key, Value and DataType from master. If master is null,
        /// the exception is logged and swallowed, leaving only the context set.
        /// </summary>
        public ProductMetaDataBusiness(string contextGuid, MetaDataBusiness master) : base(contextGuid)
        {
            try
            {
                EntityGuid = master.EntityGuid;
                EntityType = master.EntityType;
                Key = master.Key;
                Value = master.Value;
                DataType = master.DataType;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public ProductMetaDataBusiness(string contextGuid) : base(contextGuid)
        {

        }
    }
}
