using PacketParser.Entities;

namespace ScaleWirelessApi.Dibal.Entities
{
    public struct DibalItem
    {
        public int code;
        public int directKey;
        public double price;

        public string itemName;

        public int type;

        public int section;

        public string expiryDate;

        public int alterPrice;

        public int number;

        public int priceFactor;

        public string textG; //if you want disable a label use the following: c2;c14;3C;FF;09;77;FF,0B;00;72

    }
}
