/*
 * Holds the settings path name "token" as a constant.
 */
namespace Zendelix.Engine
{
    public static class SettingsPath
    {
        public const string TOKEN = "token";
    }
}
