/*
 * Decides whether a local customer needs to be pushed to WooCommerce and copies the chosen fields
 * onto a WooCommerce v3 customer. The constructor builds a CRC32 fingerprint from the fields the
 * settings enable. HasChanges compares that fingerprint and the picture checksums with the values
 * stored from the last sync, so a caller can skip unchanged customers. Proccess then applies
 * email, family, name and password to the target customer, writing one line per decision into the
 * caller's StringBuilder log.
 */
using Force.Crc32;
using PacketParser;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SharedWpApi.ChangeProcess
{
    public class WooSyncCustomerProcess
    {

        /// <summary>
        /// Values that feed the fingerprint, in a fixed order: code, description, email, family,
        /// name, password, username, each added only when its setting is on.
        /// </summary>
        public List<string> Fileds { get; private set; } = new List<string>();

        /// <summary>
        /// Every value except the password is lower-cased, so an edit that only changes case leaves
        /// the fingerprint unchanged, while any password edit alters it; a null email counts as
        /// empty.
        /// </summary>
        public WooSyncCustomerProcess(WebCus Cus, long oldCrcFields, long oldCrcPicFace, long oldCrcPicSign, PacketParser.Entities.WordPress.WooSyncCustomerSettings settings)
        {
            Settings = settings;
            OldCrcFields = oldCrcFields;
            OldCrcPicFace = oldCrcPicFace;
            OldCrcPicSign = oldCrcPicSign;
            if (settings.ChangeCode)
                Fileds.Add(Cus.LongCode.ToString().ToLower());
            if (settings.ChangeDescription)
                Fileds.Add(Cus.Description.ToLower());
            if (settings.ChangeEmail)
                Fileds.Add((Cus.Email ?? "").ToLower());
            if (settings.ChangeFamily)
                Fileds.Add(Cus.Family.ToLower());
            if (settings.ChangeName)
                Fileds.Add(Cus.Name.ToLower());
            if (settings.ChangePassword)
                Fileds.Add(Cus.Password);
            if (settings.ChangeUsername)
                Fileds.Add(Cus.User.ToLower());

            var allFilds = string.Join(",", Fileds);
            CrcFields = Crc32Algorithm.Compute(Encoding.UTF8.GetBytes(allFilds));


        }

        public long CrcFields { get; private set; }
        public long CrcPicFace { get; private set; }
        public long CrcPicSign { get; private set; }
        public PacketParser.Entities.WordPress.WooSyncCustomerSettings Settings { get; }

        private long OldCrcFields { get; set; }
        private long OldCrcPicFace { get; set; }
        private long OldCrcPicSign { get; set; }

        /// <summary>
        /// True when the field fingerprint differs from the stored one, or when a picture setting
        /// is on and its checksum is above zero and differs from the stored one; a zero picture
        /// checksum never counts as a change.
        /// </summary>
        public bool HasChanges => CrcFields != OldCrcFields || (Settings.ChangePicFace && CrcPicFace > 0 && CrcPicFace != OldCrcPicFace) || (Settings.ChangePicSign && CrcPicSign > 0 && CrcPicSign != OldCrcPicSign);
        /// <summary>
        /// Mutates and returns the same customer object; crcPicFace and crcPicSign are not read
        /// here. On an exception the message goes into sb, the error is logged with the progress
        /// marker and the customer JSON, and the customer is still returned with whatever changed
        /// before the failure.
        /// </summary>
        internal WooCommerceNET.WooCommerce.v3.Customer Proccess(WooCommerceNET.WooCommerce.v3.Customer customer, WebCus item, StringBuilder sb, long crcPicFace, long crcPicSign)
        {
            // Progress marker set between steps so the error log shows how far processing got.
            var line = 0;
            try
            {
                // For an existing customer (id above zero), an empty local email clears the remote
                // one; otherwise the email is copied only when it differs ignoring case.
                if (customer.id > 0 && Settings.ChangeEmail && string.IsNullOrEmpty(item.Email))
                {
                    line = 5;
                    sb.AppendLine("CustomerEmail set to null!!");
                    customer.email = null;
                }
                else if (Settings.ChangeEmail && (item.Email ?? "").ToLower() != (customer.email ?? "").ToLower())
                {
                    line = 10;
                    sb.AppendLine($"CustomerEmail set to {item.Email}");
                    customer.email = item.Email;
                }
                else
                {
                    line = 15;
                    sb.AppendLine("CustomerEmail has not change!");
                }
                line = 20;
                // The billing email follows the same rules as the account email, compared against
                // its own current value.
                if (customer.id > 0 && Settings.ChangeEmail && string.IsNullOrEmpty(item.Email))
                {
                    line = 25;
                    sb.AppendLine("BillingEmail set to null!!");
                    customer.billing.email = null;
                }
                else if (Settings.ChangeEmail && (item.Email ?? "").ToLower() != (customer.billing.email ?? "").ToLower())
                {
                    line = 30;
                    sb.AppendLine($"BillingEmail set to {item.Email}");
                    customer.billing.email = item.Email;
                }
                else
                {
                    line = 35;
                    sb.AppendLine("BillingEmail has not change!");
                }
                line = 40;
                // Missing collections are created before the name and password steps write into
                // them.
                if (customer.meta_data == null)
                    customer.meta_data = new List<WooCommerceNET.WooCommerce.v2.CustomerMeta>();
                if (customer.billing == null)
                    customer.billing = new WooCommerceNET.WooCommerce.v3.CustomerBilling();
                if (customer.shipping == null)
                    customer.shipping = new WooCommerceNET.WooCommerce.v3.CustomerShipping();
                line = 45;

                if (Settings.ChangeFamily)
                {
                    line = 50;
                    customer.billing.last_name = item.Family;
                    customer.shipping.last_name = item.Family;
                    customer.last_name = item.Family;
                }
                if (Settings.ChangeName)
                {
                    line = 55;
                    customer.billing.first_name = item.Name;
                    customer.shipping.first_name = item.Name;
                    customer.first_name = item.Name;
                }
                line = 60;
                sb.AppendLine($"password processing!");
                // The password is sent only when enabled and non-empty, so an empty local password
                // leaves the remote one alone.
                if (Settings.ChangePassword && !string.IsNullOrEmpty(item.Password))
                {
                    line = 650;
                    WooCommerceNET.WooCommerce.v2.CustomerMeta hashPass = null;
                    try
                    {
                        line = 651;
                        // The key is matched ignoring case. SingleOrDefault throws when the key
                        // appears more than once; the catch then keeps the first entry, drops
                        // every other entry with that key and re-adds the kept one, leaving
                        // exactly one.
                        hashPass = customer.meta_data?.SingleOrDefault(p => p.key.ToLower() == "hashedPassword".ToLower());
                    }
                    catch (System.Exception exp)
                    {
                        hashPass = customer.meta_data?.FirstOrDefault(p => p.key.ToLower() == "hashedPassword".ToLower());
                        customer.meta_data = customer.meta_data.Where(p => p.key.ToLower() != "hashedPassword".ToLower()).ToList();
                        customer.meta_data.Add(hashPass);
                        line = 652;
                        Serilog.Log.Error(exp, "");
                    }
                    line = 653;
                    // The GetSafePassword value stored in meta data by an earlier run lets an
                    // unchanged password be skipped instead of resent on every sync.
                    if (hashPass != null && hashPass.value.ToString() == item.GetSafePassword())
                    {
                        line = 70;
                        sb.AppendLine($"🔐🔑#Password has not been changed! because hashed as same as before!");
                    }
                    else
                    {
                        line = 75;
                        // A new meta entry is added when none exists; either way its value is
                        // refreshed and the plain password is set on the customer.
                        if (hashPass == null)
                        {
                            line = 80;
                            hashPass = new WooCommerceNET.WooCommerce.v2.CustomerMeta
                            {
                                value = item.GetSafePassword(),
                                key = "hashedPassword"
                            };
                            line = 85;
                            customer.meta_data.Add(hashPass);

                        }

                        line = 90;
                        hashPass.value = item.GetSafePassword();
                        customer.password = item.Password;
                        sb.AppendLine($"🔐🔑#Password changed!");
                    }
                    line = 95;
                }
                else
                {
                    sb.AppendLine($"🔐🔑change #password is disable");
                }
                line = 100;
                return customer;


            }
            catch (System.Exception exp)
            {
                sb.AppendLine($"ErrorOnProcess:{exp.Message}");
                Serilog.Log.Error(exp, $"Line:{line}\r\n" +
                    $"sb:{sb}\r\n" +
                    $"Cus:{customer.ToStringJson()}");
                return customer;
            }
        }
    }
}
