/*
 * Static API endpoint and admin login values, shared process-wide and reassignable at runtime.
 */
namespace SharedActivation;

public class ApiLoginParamter
{
    public static string ApiUrl = "https://api.vendor.example";
    public static string AdminUser { get; set; } = "<ADMIN_USER>";
    public static string AdminPassword { get; set; } = "<ADMIN_PASSWORD>";
}
