/*
 * Event-argument base class whose constructor uses reflection to reset members of the runtime
 * type, so derived result classes start with empty strings, new generic instances or zero instead
 * of nulls. The status text is derived from the numeric status code through Utility.ErrorMessage.
 */
using System;
using System.Reflection;

namespace PacketParser.PosToPc.Belrotor.Classes
{
    public class PosResultBase : System.EventArgs
    {
        /// <summary>
        ///  مفهوم اين وضعیت تراكنش درج /
        ///  Meaning of this transaction situation payment
        /// </summary>
        public string PcPosStatus { get { return Utility.ErrorMessage(PcPosStatusCode); } }

        /// <summary>
        /// كد مربوط به وضعیت تراكنش از سمت كلاینت پرداخت/
        /// Code related to transaction status by client pay
        /// </summary>
        public int PcPosStatusCode { get; set; }

        public PosResultBase()
        {
            try
            {
                // Reflects this.GetType(), so a derived class's own fields are covered, while
                // DeclaredOnly skips inherited ones.
                foreach (FieldInfo pi in this.GetType().GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static))
                {
                    object piVal = pi.GetValue(this);
                    if (piVal == null)
                    {
                        if (pi.FieldType.IsGenericType)
                            piVal = Activator.CreateInstance(pi.FieldType);
                        else
                            piVal = "";
                    }

                    // Numeric values are replaced by "0" and converted back, so an int field
                    // holding 5 becomes 0.
                    if (Utility.IsNumericType(piVal))
                        piVal = "0";

                    pi.SetValue(this, Convert.ChangeType(piVal, pi.FieldType));
                }

                // Inherited public properties such as PcPosStatusCode are included; PcPosStatus
                // has no setter and is filtered out by CanWrite.
                foreach (PropertyInfo pi in this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty))
                {
                    if (pi.CanWrite)
                    {
                        object piVal = pi.GetValue(this, null);
                        if (piVal == null)
                        {
                            if (pi.PropertyType.IsGenericType)
                                piVal = Activator.CreateInstance(pi.PropertyType);
                            else
                                piVal = "";
                        }

                        if (Utility.IsNumericType(piVal))
                            piVal = "0";
                        pi.SetValue(this, Convert.ChangeType(piVal, pi.PropertyType), null);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.LogPcPos(ex);
                // Rethrows after logging, so construction fails rather than yielding a
                // half-initialised object.
                throw;
            }

        }
    }
}
