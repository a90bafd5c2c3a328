using System.Web.Services;
using System.Web.Services.Protocols;
using PacketParser;

namespace ZendaDor.galtemex.MellaToserial
{
    /// <summary>
    /// The client of the vendor's web service that the records of this folder travel on (SOAP over the framework's
    /// System.Web.Services). The service is outside: its address is the suite's API address setting
    /// (PACKETPARSER_API_URL, HttpHelpers.ApiUrl); where nothing answers, a call throws as an unreachable service does.
    /// </summary>
    [WebServiceBinding(Name = "MellaToSerialSoap", Namespace = "http://webservice.pelvolor.ir/")]
    public class MellaToSerial : SoapHttpClientProtocol
    {
        public MellaToSerial()
        {
            Url = HttpHelpers.ApiUrl + "MellaToSerial.asmx";
        }

        /// <summary>The newest published file of a program.</summary>
        [SoapDocumentMethod("http://webservice.pelvolor.ir/File_LastVersions", RequestNamespace = "http://webservice.pelvolor.ir/",
            ResponseNamespace = "http://webservice.pelvolor.ir/", Use = System.Web.Services.Description.SoapBindingUse.Literal,
            ParameterStyle = SoapParameterStyle.Wrapped)]
        public WebFileManagement File_LastVersions(ENSource source)
        {
            return (WebFileManagement)Invoke("File_LastVersions", new object[] { source })[0];
        }
    }
}
