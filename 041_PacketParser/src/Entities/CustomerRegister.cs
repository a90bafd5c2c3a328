/*
 * Holds one customer registration (identity, contact, the sent and received verification codes,
 * connection data, department and source) and copies it through the async item mapper. MapAsync
 * copies one instance field by field. MapListAsync passes this instance as the item mapper to
 * MapperUtilities.MapListAsync, together with the value 20.
 */
using PacketParser.Mapping;

namespace PacketParser.Entities
{
    public class CustomerRegister : IItemAsyncMapper<CustomerRegister, CustomerRegister>
    {
        public System.Guid Guid { get; set; }

        public string UserName { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// شماره تلفن همراه
        /// </summary>
        public long Mobile { get; set; }

        /// <summary>
        /// کد تایید ارسال شده
        /// </summary>
        public string SentVerificationCode { get; set; }

        /// <summary>
        /// کد تایید دریافتی
        /// </summary>
        public string ReciveVerificationCode { get; set; }

        /// <summary>
        /// آی پی تلفن همراه
        /// </summary>
        public string Ip { get; set; }

        /// <summary>
        /// آیدی مربوط با کدینگ دست دوم اسوگر
        /// </summary>
        public string ConnectionGuid { get; set; }

        public short DepId { get; set; }

        public ENSource Source
        {
            get;
            set;
        }

        /// <summary>
        /// Copies every property from source onto destination. If no destination is given, a new
        /// one is created, so a passed-in object is filled in place and also returned. contextGuid,
        /// tranName and token are not read here. If anything in the try block throws, the exception
        /// goes to WebErrorLog, and destination is returned as far as it was filled, with no
        /// rethrow.
        /// </summary>
        public async System.Threading.Tasks.Task<CustomerRegister> MapAsync(string contextGuid, CustomerRegister source, CustomerRegister destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                bool isNull = source == null;
                if (isNull)
                {
                    // A null source always yields null, even when the caller supplied a
                    // destination, and that destination is left untouched.
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new CustomerRegister {};
                }

                // The copy covers each declared property one by one. A property added to the class
                // must also be added here, or it will keep its default value after mapping.
                destination.Guid = source.Guid;
                destination.UserName = source.UserName;
                destination.Email = source.Email;
                destination.Mobile = source.Mobile;
                destination.SentVerificationCode = source.SentVerificationCode;
                destination.ReciveVerificationCode = source.ReciveVerificationCode;
                destination.Ip = source.Ip;
                destination.ConnectionGuid = source.ConnectionGuid;
                destination.DepId = source.DepId;
                destination.Source = source.Source;

            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;

        }

        public System.Threading.Tasks.Task<System.Collections.Generic.List<CustomerRegister>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<CustomerRegister> source, System.Collections.Generic.List<CustomerRegister> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            // The list overload reuses this instance as the per-item mapper, so each element goes
            // through the same copy rules as MapAsync.
            return MapperUtilities.MapListAsync<CustomerRegister, CustomerRegister>(source, contextGuid, this as IItemAsyncMapper<CustomerRegister, CustomerRegister>, destination, tranName, 20);
        }
    }
}
