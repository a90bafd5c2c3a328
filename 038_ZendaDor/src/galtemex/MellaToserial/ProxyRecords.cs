namespace ZendaDor.galtemex.MellaToserial
{
    /// <summary>A service line of an order (WebOrder.ListKhadamat), as the web service's proxy carries it.</summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://webservice.pelvolor.ir/")]
    public class WebOrderService
    {
    }

    /// <summary>The proxy's base of WebOrder, as of its other records (SerializableOfWebCus, ...).</summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(WebOrder))]
    [System.Xml.Serialization.XmlType(Namespace = "http://webservice.pelvolor.ir/")]
    public class SerializableOfWebOrder
    {
    }

    /// <summary>A tax table of the labour-law parameters (LaborLawParameters.TaxTables), as the proxy carries it.</summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://webservice.pelvolor.ir/")]
    public class WebTaxTable
    {
    }
}
