/*
 * Wraps one save-operation result in a class with a single settable property.
 */
using PacketParser.BusinessLayer;

namespace ScaleService;

public class FendadorResult
{
    public ReturnedSaveFuncInfo Result { get; set; }
}
