namespace PacketParser.Entities
{
    /// <summary>
    /// Which form a contact message came from: the contact-us page, an agency or job request, a
    /// complaint, or one of the special forms listed by type in the contact list. The code stores
    /// and filters it by its short value.
    /// </summary>
    public enum TypeContact : short
    {
        ContactUS = 0,
        Namayande = 1,
        Stekhdam = 2,
        Complaint = 3,
        Dep = 4,
        Surplus = 5,
        Payam = 6,
        Healthy = 7,
        drug = 8,
        Hajj = 9
    }
}
