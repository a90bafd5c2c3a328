/*
 * Event arguments carrying one received response or an array of inquiry results.
 */
using System;
namespace PcPosClassLibrary
{
    public class DataRecievedArgs : EventArgs
    {
        public RecievedData recievedData { get; set; }
        public RecievedData[] recievedDataInquiry { get; set; }
    }
}
