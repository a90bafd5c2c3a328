namespace PayamakUi.Classes.Entities
{
    /// <summary>
    /// The country whose calling code an outbox row's local numbers take (each value is that code), so that the
    /// numbers leave in international form.
    /// </summary>
    public enum CountryPhoneCodeType
    {
        Iran = 98
    }
}
