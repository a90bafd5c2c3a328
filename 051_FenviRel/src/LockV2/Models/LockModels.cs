using System;
using System.Collections.Generic;

namespace PacketParser.Entities.LockModels
{
    /// <summary>
    /// How ImgCmdSearch matches the enemy key numbers: all of them, by key, or by EC mode.
    /// </summary>
    public enum EnemyKeyNoSearchMode
    {
        All = 0,
        ByKey = 1,
        ByEcMode = 2
    }
}

namespace PacketParser.DepartmentApiModel.LockModels
{
    /// <summary>The request of MagnetronRecognitionOrder: which locker link and station should recognise.</summary>
    public class CanRecognizeModel
    {
        public string LockerLinkName { get; set; }
        public string Station { get; set; }
        public string EnemyKeyNo { get; set; }
    }

    /// <summary>The request of ForceUnLock: who forces which locker open, through which control center.</summary>
    public class ForceUnLockCommand
    {
        public enum ControlCenterType
        {
            Local = 0,
            Remote = 1
        }

        public string UserName { get; set; }
        public string LockerLinkName { get; set; }
        public string Buyfrom { get; set; }
        public string EnemyLockerLinkName { get; set; }
        public string EnemyKeyNo { get; set; }
        public ControlCenterType Center { get; set; }
        public string Reason { get; set; }
    }

    /// <summary>The notice a locker link sends when a cabinet closes.</summary>
    public class CabinetCloseNotifyCommand
    {
        public string LockerLinkName { get; set; }
        public string CabinetNo { get; set; }
        public DateTime ClosedAt { get; set; }
    }

    /// <summary>A client's answer to a message (task) it was sent.</summary>
    public class MessageCallbackCommand
    {
        public string MessageId { get; set; }
        public bool Success { get; set; }
        public string Message { get; set; }
    }

    /// <summary>The data the lock API answers with.</summary>
    public static class ApiDataModels
    {
        /// <summary>A locker link: a connected locker controller at a station.</summary>
        public class LockerLink
        {
            public string Name { get; set; }
            public string Station { get; set; }
            public bool IsOnline { get; set; }
        }

        /// <summary>The caller of a request, as the HTTP context gives it.</summary>
        public class ClientInformation
        {
            public string UserName { get; set; }
            public string IpAddress { get; set; }
        }

        /// <summary>A task sent to a locker link and waiting for its answer.</summary>
        public class LockTask
        {
            public string MessageId { get; set; }
            public string JobOwner { get; set; }
            public string TaskCatalog { get; set; }
            public string LockerLinkName { get; set; }
            public string Station { get; set; }
            public List<string> EnemyKeyNoes { get; set; } = new List<string>();
            public DateTime TargetTime { get; set; }
        }
    }
}
