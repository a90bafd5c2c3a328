/*
 * Holds one shared, writable base address for API calls.
 */
namespace SharedActivation
{
    public class ApiLoginParamter
    {
        public ApiLoginParamter()
        {
            
        }

        public static string ApiUrl = @"https://service.example";
    }
}
