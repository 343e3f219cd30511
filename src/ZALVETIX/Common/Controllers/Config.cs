/*
 * Holds the platform base URL: PLATFORM_HOST when set, otherwise a fixed default.
 */
namespace ZALVETIX.Common.Controllers
{
  public static class Config
  {
    public static readonly string BaseUrl = System.Environment.GetEnvironmentVariable("PLATFORM_HOST") ?? "https://arplatform.example";
  }
}
