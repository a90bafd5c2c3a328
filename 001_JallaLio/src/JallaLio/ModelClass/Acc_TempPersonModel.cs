/*
 * Declares an empty subclass that adds nothing to AccPersonAddIn.
 */
using PacketParser.BusinessLayer;
using PacketParser.EntityClass;

namespace JallaLio.ModelClass
{
    public  class Acc_TempPersonModel : AccPersonAddIn
    {
           
    }
}
