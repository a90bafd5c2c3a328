/*
 * Adapts AbadDetBusiness rows for display binding. The subclass re-exposes the base's Mohit,
 * Masahat, TotalMohit and TotalMasahat as public read-only properties and adds a Description
 * computed by GetDescription on each read. Two static adapters copy a fixed set of fields into a
 * fresh display instance built with the source's ContextGuid. Both adapters return null for null
 * input and also return null after logging any exception thrown while copying.
 */
using EntityCache.Business.OrderDepot;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;

namespace EntityCache.Ui
{
    public class AbadDetBusinessForDisplay : AbadDetBusiness
    {
        /// <summary>
        /// Passes the context Guid to the base constructor and also assigns ContextGuid in this
        /// class.
        /// </summary>
        public AbadDetBusinessForDisplay(string contextGuid) : base(contextGuid) => ContextGuid = contextGuid;

        public string Description => GetDescription();
        /// <summary>
        /// The new modifier hides the base members of the same name, so these getters take effect
        /// only when the object is typed as AbadDetBusinessForDisplay; through an AbadDetBusiness
        /// reference the base members are used.
        /// </summary>
        public new decimal Mohit => base.Mohit;
        public new decimal Masahat => base.Masahat;
        public new decimal TotalMohit => base.TotalMohit;
        public new decimal TotalMasahat => base.TotalMasahat;
        /// <summary>
        /// Copies X, Y, Z, Count, DetailID, Guid, MasterGuid, Modified, shape data and Status; any
        /// field not listed keeps whatever the constructor left in it.
        /// </summary>
        public static AbadDetBusinessForDisplay AdpterForDisplay(AbadDetBusiness Source)
        {
            try
            {
                if (Source == null)
                    return null;
                AbadDetBusinessForDisplay newInstance = new AbadDetBusinessForDisplay(Source.ContextGuid);
                newInstance.X = Source.X;
                newInstance.Y = Source.Y;
                newInstance.Z = Source.Z;
                newInstance.Count = Source.Count;
                newInstance.DetailID = Source.DetailID;
                newInstance.Guid = Source.Guid;
                newInstance.MasterGuid = Source.MasterGuid;
                newInstance.Modified = Source.Modified;
                newInstance.MasterGuid = Source.MasterGuid;
                newInstance.ShapeInformation = Source.ShapeInformation;
                newInstance.ShapeType = Source.ShapeType;
                newInstance.Status = Source.Status;
                return newInstance;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        /// <summary>
        /// Performs the same field copy as AdpterForDisplay; the object it returns is itself an
        /// AbadDetBusinessForDisplay handed back as its base type.
        /// </summary>
        public static AbadDetBusiness AdpterToAbadDet(AbadDetBusinessForDisplay Source)
        {
            try
            {
                if (Source == null)
                    return null;
                AbadDetBusinessForDisplay newInstance = new AbadDetBusinessForDisplay(Source.ContextGuid);
                newInstance.X = Source.X;
                newInstance.Y = Source.Y;
                newInstance.Z = Source.Z;
                newInstance.Count = Source.Count;
                newInstance.DetailID = Source.DetailID;
                newInstance.Guid = Source.Guid;
                newInstance.MasterGuid = Source.MasterGuid;
                newInstance.Modified = Source.Modified;
                newInstance.MasterGuid = Source.MasterGuid;
                newInstance.ShapeInformation = Source.ShapeInformation;
                newInstance.ShapeType = Source.ShapeType;
                newInstance.Status = Source.Status;
                return newInstance;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
    }
}
