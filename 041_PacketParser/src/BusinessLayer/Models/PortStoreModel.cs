/*
 * Defines a fixed catalog of named port entries and exposes it through GetAll. Each entry is
 * tagged with an EnPortType of Service, PcPoss or Scale. The constructor is private, so GetAll's
 * list is the only source of instances. Name, Port and Type cannot change after creation, and
 * TypeForDisplay translates the type's display text each time it is read.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models
{
    public class PortStoreModel
    {
        public string Name { get; private set; }
        public int Port { get; private set; }
        public EnPortType Type { get; private set; }
        public string TypeForDisplay { get { return Utilities.GetTranslate(Utilities.GetDisplay(Type)); } }

        private PortStoreModel(string name, int port, EnPortType type)
        {
            Name = name;
            Port = port;
            Type = type;
        }

        /// <summary>
        /// Expression-bodied, so it returns 7593 on every read. GetAll uses it for the attendance
        /// API entry, which keeps that entry and this default from drifting apart.
        /// </summary>
        public static int DefaultPortAttendanceApi => 7593;

        public static List<PortStoreModel> GetAll()
        {
            try
            {
                // A new list and new instances are built on every call, so callers may sort or
                // remove items without affecting later calls. Port values are not unique: 1362
                // appears on two PcPoss entries, so find an entry by name and type rather than by
                // port alone.
                return
                    new List<PortStoreModel>
                        {
                            new PortStoreModel("کالر آیدی", 7599, EnPortType.Service),
                            new PortStoreModel("ایزابل", 7598, EnPortType.Service),
                            new PortStoreModel("سرویس مانیتور SQL", 7597, EnPortType.Service),
                            new PortStoreModel("سرویس قفل", 7596, EnPortType.Service),
                            new PortStoreModel("پیامک", 7595, EnPortType.Service),
                            new PortStoreModel("سرویس ارتباط با دستگاه های حضور و غیاب", 7594, EnPortType.Service),
                            new PortStoreModel("سرویس ارتباط با API های حضور و غیاب", DefaultPortAttendanceApi, EnPortType.Service),
                            new PortStoreModel("ترازو", 7401, EnPortType.Service),
                            new PortStoreModel("تجارت الکترونیک پارسیان", 1362, EnPortType.PcPoss),
                            new PortStoreModel("فناپ", 7000, EnPortType.PcPoss),
                            new PortStoreModel("پرداخت نوین", 1362, EnPortType.PcPoss),
                            new PortStoreModel("سامان کیش TCP", 1197, EnPortType.PcPoss),
                            new PortStoreModel("مبنا کارت", 1, EnPortType.PcPoss),
                            new PortStoreModel("آسان پرداخت", 17000, EnPortType.PcPoss),
                            new PortStoreModel("به پرداخت TCP Version3", 1024, EnPortType.PcPoss),

                            new PortStoreModel("سداد (BlueBird)", 8888, EnPortType.PcPoss),
                            new PortStoreModel("رادین", 8080, EnPortType.Scale),
                            new PortStoreModel("کارین Wifi دو فلش", 6005, EnPortType.Scale),
                            new PortStoreModel("تکین Serial", 115200, EnPortType.Scale),
                            new PortStoreModel("رادین Serial", 9600, EnPortType.Scale)
                        };
            }
            catch (Exception ex)
            {
                // The exception is logged under the method name, then rethrown with throw to keep
                // the stack trace.
                WebErrorLog.Instance.StartLog(ex, "", "GetAll");
                throw;
            }

        }
    }
}
