/*
 * Holds the API base URL in one static, reassignable field.
 */
namespace SharedActivation
{
    public class ApiLoginParamter
    {
        public static string ApiUrl = "https://api.example";
    }
}
