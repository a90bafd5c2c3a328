/*
 * Represents a customer metadata entry built on MetaDataBusiness and adds a typed MetaKey view
 * over the string Key. The setter stores keys as the numeric value of a CustomerMetaKey. The
 * getter also accepts a fixed set of Persian text labels and maps them to keys, so both forms read
 * back as the same enum.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Serilog;
using System;

namespace EntityCache.Business.Global
{
    public class CustomerMetaDataBusiness : MetaDataBusiness
    {

        /// <summary>
        /// Copies entity guid, entity type, key, value and data type from an existing metadata
        /// record into a new instance bound to the given context. If copying throws, for example
        /// when master is null, the error is only logged, and the object keeps whatever fields were
        /// assigned before the failure.
        /// </summary>
        public CustomerMetaDataBusiness(string contextGuid, MetaDataBusiness master) : base(contextGuid)
        {
            try
            {
                this.EntityGuid = master.EntityGuid;
                this.EntityType = master.EntityType;
                this.Key = master.Key;
                this.Value = master.Value;
                this.DataType = master.DataType;
            }
            catch (Exception ext)
            {
                Log.Error(ext, "");
            }
        }

        public CustomerMetaDataBusiness(string contextGuid) : base(contextGuid)
        {
        }

        public CustomerMetaKey MetaKey
        {
            get
            {
                try
                {
                    // Numeric keys take priority: any text that parses as Int16 is cast directly,
                    // so "3" yields (CustomerMetaKey)3 even if no member has that value.
                    if (Int16.TryParse(this.Key, out var key))
                        return (CustomerMetaKey)key;
                    // Non-numeric keys are matched exactly against the labels below; a null Key
                    // also reaches this switch and falls to the default.
                    switch (this.Key)
                    {
                        case "نحوه آشنایی":
                            return CustomerMetaKey.legalMpComeAsHear;
                        case "شماره حساب 1":
                            return CustomerMetaKey.bankAccountNumber1;
                        case "شماره حساب 2":
                            return CustomerMetaKey.bankAccountNumber2;
                        case "شماره کارت 1":
                            return CustomerMetaKey.bankCardNumber1;
                        case "شماره کارت 2":
                            return CustomerMetaKey.bankCardNumber2;
                        case "آدرس 1":
                            return CustomerMetaKey.address1;
                        case "آدرس 2":
                            return CustomerMetaKey.address2;
                        case "آدرس ذخیره سازی آهنگ زنگ":
                            return CustomerMetaKey.ringToneLocation;
                        case "آدرس سایت":
                            return CustomerMetaKey.webSite;
                        case "تاریخ تولد":
                            return CustomerMetaKey.birthDate;
                        case "تاریخ اعتبار":
                            return CustomerMetaKey.expireDate;
                        case "تاریخ 3":
                            return CustomerMetaKey.date3;
                        case "تاریخ 4":
                            return CustomerMetaKey.date4;
                        case "تاریخ 5":
                            return CustomerMetaKey.date5;
                        case "دوره ویزیت":
                            return CustomerMetaKey.VisitPeriod;
                        case "اطلاعات بانکی":
                            return CustomerMetaKey.bankInfo;
                        // Any unrecognised label yields UnDefined instead of throwing.
                        default:
                            return CustomerMetaKey.UnDefined;
                    }
                }
                catch (Exception ext)
                {
                    Log.Error(ext, "");
                    throw;
                }
            }
            set
            {
                // Always writes the numeric form. For example, setting bankInfo stores its Int16
                // value as text, which the TryParse branch of the getter reads back.
                this.Key = ((Int16)value).ToString();
            }
        }

    }
}
