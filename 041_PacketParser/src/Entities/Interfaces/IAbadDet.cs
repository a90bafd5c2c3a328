namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// One dimension row of an item line: its shape and shape details, with the record's Guid and
    /// change time. The measures X, Y, Z and Count stay on the classes, which keep them as double
    /// or decimal.
    /// </summary>
    public interface IAbadDet : IHasJustGuid, IHasModified
    {
        Shape ShapeType { get; set; }
        ShapeInfo ShapeInformation { get; set; }
    }
}
