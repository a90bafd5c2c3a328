/*
 * Customer holds one customer's contact details, status and a unique GUID. Its copy constructor
 * takes them from a WebCus one property at a time. Before each step it updates a progress marker,
 * so a failure can be logged with the point it reached. Exceptions from the copy are logged and
 * swallowed, so the object is still built, with the fields already copied. HID, Code, Mob3, Mob4
 * and JustCRM are not copied and keep their defaults.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.Activation
{
    public class Customer
    {
        public Customer()
        {
        }
        /// <summary>
        /// Copy Constructor For Customer
        /// </summary>
        /// <param name="customer">customer Migration</param>
        public Customer(WebCus customer)
        {
            // A null source throws here, before the try block, so this case is never logged and no
            // object is built.
            if (customer == null)
                throw new ArgumentException("Customer is null!!");
            // Holds the marker of the last step started; the catch block writes it into the log
            // entry.
            int sectionErrorDetected = 0;
            try
            {
                #region section 100
                sectionErrorDetected = 100;
                this.FullName = customer.FullName;
                sectionErrorDetected = 1;
                this.Zip = customer.Zip;
                sectionErrorDetected = 2;
                this.Address = customer.Address1;
                sectionErrorDetected = 3;
                this.Tel1 = customer.Tel1;
                sectionErrorDetected = 4;
                this.Tel2 = customer.Tel2;
                sectionErrorDetected = 5;
                this.Fax = customer.Fax;
                sectionErrorDetected = 6;
                this.Mob1 = customer.Mob1;
                sectionErrorDetected = 7;
                this.Mob2 = customer.Mob2;
                sectionErrorDetected = 8;
                this.E_Mail = customer.Email;
                sectionErrorDetected = 9;
                this.Description = customer.Description;
                sectionErrorDetected = 10;
                this.Status = customer.Status;
                sectionErrorDetected = 11;
                this.GUID = customer.Guid;
                sectionErrorDetected = 13;

                #endregion
            }
            catch (Exception e)
            {
                // The log entry holds the marker reached and the source serialized as JSON; the
                // constructor then returns normally.
                WebErrorLog.ErrorLogInstance.StartLog(e, $"Line:{sectionErrorDetected}//customer is null:{customer}//{Json.ToStringJson(customer)}");
            }

        }

        /// <summary>
        /// Starts as true for objects made with the parameterless constructor; the copy constructor
        /// overwrites it with the source's Status.
        /// </summary>
        public bool Status { get; set; } = true;
        public int HID { get; set; }
        public string FullName { get; set; }
        public string Zip { get; set; }
        public string Address { get; set; }
        public string Tel1 { get; set; }
        public string Tel2 { get; set; }        
        public string Fax { get; set; }
        public string Mob1 { get; set; }
        public string Mob2 { get; set; }        
        public string Mob3 { get; set; }
        public string Mob4 { get; set; }
        public string E_Mail { get; set; }
        public string Description { get; set; }
        public bool JustCRM { get; set; }

        /// <summary>
        /// در شبکه باید یکتا باشد.
        ///  این فیلد در دیتا بیس اصلی وب تعیین می گردد.
        /// </summary>
        public long Code { get; set; }
        private Guid _guid;
        public Guid GUID
        {
            get
            {
                // An empty GUID, whether never set or assigned Guid.Empty, is replaced with a new
                // random one on first read and kept, so every later read returns that same value.
                if (_guid == Guid.Empty)
                {
                    _guid = Guid.NewGuid();
                }
                return _guid;
            }
            set { _guid = value; }
        }
    }
}
