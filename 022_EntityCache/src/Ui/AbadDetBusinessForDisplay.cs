/*
 * Wraps AbadDetBusiness for display by re-exposing Mohit, Masahat and their totals as read-only
 * properties and adding a computed Description. Two static adapters copy a fixed set of fields
 * between the base type and this type. Both adapters return null for null input or when copying
 * throws, after logging.
 */
using EntityCache.Business.OrderDepot;
using PacketParser.Entities;
using Serilog;
using System;
using System.Xml.Serialization;

namespace EntityCache.Ui
{
    public class AbadDetBusinessForDisplay : AbadDetBusiness
    {
        public AbadDetBusinessForDisplay(string contextGuid) : base(contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region property

        /// <summary>
        /// Computed through the inherited GetDescription on every read and never stored.
        /// </summary>
        public string Description => GetDescription();
        /// <summary>
        /// The new modifier hides the base members. A caller holding the object as AbadDetBusiness
        /// reads the base member, which gives the same value because these getters forward to base.
        /// </summary>
        public new decimal Mohit=> base.Mohit;
        public new decimal Masahat => base.Masahat;
        public new decimal TotalMohit => base.TotalMohit;
        public new decimal TotalMasahat => base.TotalMasahat;

        #endregion


        #region Method

        /// <summary>
        /// Builds a fresh display record with the same ContextGuid and copies the listed fields
        /// from Source. Any field not listed keeps its default.
        /// </summary>
        public static AbadDetBusinessForDisplay AdpterForDisplay(AbadDetBusiness Source)
        {
            try
            {
                if (Source is null)
                {
                    return null;
                }

                AbadDetBusinessForDisplay record = new AbadDetBusinessForDisplay(Source.ContextGuid);

                record.X = Source.X;
                record.Y = Source.Y;
                record.Z = Source.Z;
                record.Count = Source.Count;
                record.DetailID = Source.DetailID;
                record.Guid = Source.Guid;
                record.MasterGuid = Source.MasterGuid;
                record.Modified = Source.Modified;
                record.MasterGuid = Source.MasterGuid;
                record.ShapeInformation = Source.ShapeInformation;
                record.ShapeType = Source.ShapeType;
                record.Status = Source.Status;

                return record;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        /// <summary>
        /// Copies the same field set back, but the object built is still an
        /// AbadDetBusinessForDisplay, returned through its base type.
        /// </summary>
        public static AbadDetBusiness AdpterToAbadDet(AbadDetBusinessForDisplay Source)
        {
            try
            {
                if (Source is null)
                {
                    return null;
                }

                AbadDetBusinessForDisplay record = new AbadDetBusinessForDisplay(Source.ContextGuid);

                record.X = Source.X;
                record.Y = Source.Y;
                record.Z = Source.Z;
                record.Count = Source.Count;
                record.DetailID = Source.DetailID;
                record.Guid = Source.Guid;
                record.MasterGuid = Source.MasterGuid;
                record.Modified = Source.Modified;
                record.MasterGuid = Source.MasterGuid;
                record.ShapeInformation = Source.ShapeInformation;
                record.ShapeType = Source.ShapeType;
                record.Status = Source.Status;

                return record;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        #endregion

    }
}
