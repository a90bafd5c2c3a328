/*
 * Records one sync attempt: its time, sync info, status, connection flag and IP. The short-named
 * properties D, SI, SC and IC read and write the same values as Date, SyncInfo, SyncStatus and
 * IsConected. Writing through either name changes both, and a new log starts in Syncing.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PacketParser.Entities.Synchronization
{
    public class SyncLog
    {
        public DateTime Date { get; set; }
        public SyncInformation SyncInfo { get; set; }
        public SyncStatus SyncStatus { get; set; } = SyncStatus.Syncing;
        public bool IsConected { get; set; }
        public string Ip { get; set; } = "";

        public DateTime D { get => Date; set => Date = value; }
        public SyncInformation SI { get => SyncInfo; set => SyncInfo = value; }

        [DefaultValue(SyncStatus.Syncing)]
        public SyncStatus SC { get => SyncStatus; set => SyncStatus = value; }
        public bool IC { get => IsConected; set => IsConected = value; }
    }
}
