// Stand-in for the terminals' real-time log server ActiveX control (AxRealSvrOcxTcpLib.AxRealSvrOcxTcp, a device's
// vendor code, not served): only the members the code calls. It opens no port: the terminals are
// ATTENDANCE_DEVICE_FILE (AttendanceDeviceFile). With none set, OpenNetwork answers 0 (no device). With one, it
// succeeds (1) and hands each `log` record of the file to OnReceiveGLogData, as a terminal pushing its punches would;
// the replies the code sends go into the file as `reply;<client>;<reply>`.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace AxRealSvrOcxTcpLib
{
    public class AxRealSvrOcxTcp : Control, ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }

        public event _DRealSvrOcxTcpEvents_OnReceiveGLogDataEventHandler OnReceiveGLogData;
        public event _DRealSvrOcxTcpEvents_OnReceiveGLogDataExtendEventHandler OnReceiveGLogDataExtend;
        public event _DRealSvrOcxTcpEvents_OnReceiveGLogTextAndImageEventHandler OnReceiveGLogTextAndImage;
        public event _DRealSvrOcxTcpEvents_OnReceiveGLogTextEventHandler OnReceiveGLogText;
        public event _DRealSvrOcxTcpEvents_OnReceiveGLogTextOnDoorOpenEventHandler OnReceiveGLogTextOnDoorOpen;

        public void BeginInit() { }

        public void EndInit() { }

        /// <summary>1 when the terminals answer; each punch of the device file then arrives as OnReceiveGLogData.</summary>
        public int OpenNetwork(int port)
        {
            if (!AttendanceDeviceFile.Connected) return 0;
            foreach (var log in AttendanceDeviceFile.Read("log"))
            {
                var e = new _DRealSvrOcxTcpEvents_OnReceiveGLogDataEvent
                {
                    anSEnrollNumber = int.Parse(log[0], CultureInfo.InvariantCulture),
                    anLogDate = DateTime.ParseExact(log[1], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                    anInOutMode = log.Length > 2 ? int.Parse(log[2], CultureInfo.InvariantCulture) : 0,
                    anVerifyMode = log.Length > 3 ? int.Parse(log[3], CultureInfo.InvariantCulture) : 0,
                    anDeviceID = 1,
                    astrSerialNo = "",
                    astrDeviceIP = "127.0.0.1",
                    anDevicePort = port
                };
                OnReceiveGLogData?.Invoke(this, e);
            }
            return 1;
        }

        public int CloseNetwork(int port) => 1;

        /// <summary>0 when the reply reached the terminal (one line of the file).</summary>
        public int SendResponse(string clientIp, int clientPort, string response) =>
            AttendanceDeviceFile.Write("reply", false, clientIp + ":" + clientPort, response.Replace("\r", "").Replace("\n", "")) ? 0 : 1;

        public int SendRtLogResponseV3(string clientIp, int clientPort, string response) =>
            SendResponse(clientIp, clientPort, response);
    }

    public delegate void _DRealSvrOcxTcpEvents_OnReceiveGLogDataEventHandler(object sender, _DRealSvrOcxTcpEvents_OnReceiveGLogDataEvent e);
    public delegate void _DRealSvrOcxTcpEvents_OnReceiveGLogDataExtendEventHandler(object sender, _DRealSvrOcxTcpEvents_OnReceiveGLogDataExtendEvent e);
    public delegate void _DRealSvrOcxTcpEvents_OnReceiveGLogTextAndImageEventHandler(object sender, _DRealSvrOcxTcpEvents_OnReceiveGLogTextAndImageEvent e);
    public delegate void _DRealSvrOcxTcpEvents_OnReceiveGLogTextEventHandler(object sender, _DRealSvrOcxTcpEvents_OnReceiveGLogTextEvent e);
    public delegate void _DRealSvrOcxTcpEvents_OnReceiveGLogTextOnDoorOpenEventHandler(object sender, _DRealSvrOcxTcpEvents_OnReceiveGLogTextOnDoorOpenEvent e);

    /// <summary>A punch in the terminal's binary protocol.</summary>
    public class _DRealSvrOcxTcpEvents_OnReceiveGLogDataEvent
    {
        public int anSEnrollNumber;
        public int anDeviceID;
        public int anInOutMode;
        public int anVerifyMode;
        public DateTime anLogDate;
        public string astrSerialNo;
        public string astrDeviceIP;
        public int anDevicePort;
    }

    public class _DRealSvrOcxTcpEvents_OnReceiveGLogDataExtendEvent
    {
    }

    /// <summary>A punch as the terminal's JSON text; the client is the terminal's address.</summary>
    public class _DRealSvrOcxTcpEvents_OnReceiveGLogTextEvent
    {
        public string astrLogText;
        public string astrClientIP;
        public int anClientPort;
    }

    public class _DRealSvrOcxTcpEvents_OnReceiveGLogTextAndImageEvent : _DRealSvrOcxTcpEvents_OnReceiveGLogTextEvent
    {
    }

    public class _DRealSvrOcxTcpEvents_OnReceiveGLogTextOnDoorOpenEvent : _DRealSvrOcxTcpEvents_OnReceiveGLogTextEvent
    {
    }
}
