/*
 * Groups flat per-finger enrollment records into one EnrollData per run of consecutive records
 * that share a device number and an enroll number, and flattens such groups back into a single
 * list. Grouping looks only at adjacent records, so records for one person that are not next to
 * each other form separate groups. Both methods log exceptions and return whatever they have built
 * so far.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;

namespace TimeAttendanceDevices
{
    public class EnrollData
    {
        public int PersonId { get; set; }
        public int EnrollNo { get; set; }
        public short DeviceId { get; set; }
        public short DeviceNo { get; set; }
        public List<EnrollDataDet> FingerDatas { get; set; } = new List<EnrollDataDet>();
        public static List<EnrollData> ConvertEnrollDatas(List<EnrollDataDet> pEnrollDataDets)
        {
            List<EnrollData> enrollDatas = new List<EnrollData>();

            EnrollData enrollData = new EnrollData();
            try
            {
                foreach (EnrollDataDet item in pEnrollDataDets)
                {
                    if(enrollData.DeviceNo !=item.DeviceNo || enrollData.EnrollNo != item.EnrollNo)
                    {
                        // The initial object serves as the first group. A new object is created
                        // only once the current one holds a nonzero EnrollNo.
                        if (enrollData.EnrollNo != 0) enrollData = new EnrollData();

                        enrollData.DeviceNo = item.DeviceNo;
                        enrollData.EnrollNo = item.EnrollNo;

                        enrollDatas.Add(enrollData);
                    }

                    // Every record joins the current group. For input (device 1, enroll 5), (1,
                    // 5), (1, 7), this gives two groups holding 2 records and 1 record.
                    enrollData.FingerDatas.Add(item);
                }

            }
            catch(Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
            return enrollDatas;
        }
        /// <summary>
        /// Concatenates each group's FingerDatas in list order. The result holds the same record
        /// objects, not copies.
        /// </summary>
        public static List<EnrollDataDet> ConvertEnrollDataToDets(List<EnrollData> pEnrollDatas)
        {
            List<EnrollDataDet> enrollDataDets= new List<EnrollDataDet>();
            try
            {
                foreach (EnrollData item in pEnrollDatas)
                {
                    foreach (EnrollDataDet item2 in item.FingerDatas)
                    {
                        enrollDataDets.Add(item2);
                    }
                }

            }catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
            return enrollDataDets;
        }
    }
    /// <summary>
    /// EnrollData has no initializer, so it is null until a caller assigns it.
    /// </summary>
    public class EnrollDataDet
    {
        public short DeviceNo { get; set; }
        public int EnrollNo { get; set; } = 0;
        public int apnBackupNumbar { get; set; } = 0;
        public int MachinPrivilage { get; set; } = 0;
        public int Enabled { get; set; } = 0;
        public int Password { get; set; } = 0;
        public List<Byte> EnrollData { get; set; }
    }

}
