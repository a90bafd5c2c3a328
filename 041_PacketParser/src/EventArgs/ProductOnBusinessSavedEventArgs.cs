namespace PacketParser.EventArgs
{
    /// <summary>
    /// Raised by a product business object (its OnProductSaved event) once the product has been
    /// saved; the saved product is the sender.
    /// </summary>
    public class ProductOnBusinessSavedEventArgs : System.EventArgs
    {
    }
}
