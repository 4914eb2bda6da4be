/*
 * Compile-time constants: a license module id, user PIN, error-reporting and log endpoints, and
 * release and naming strings.
 */
namespace Plugin.Extension
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;
        public const string IikoUserPin = "USER_PIN_PLACEHOLDER";
        public const string SentryDsn = "https://SENTRY_KEY_PLACEHOLDER@sentry.example/49";
        public const string ElkUrl = "https://logs.example";
        /// <summary>
        /// Const values are inlined into callers, so edits need those callers rebuilt.
        /// </summary>
        public const string ReleaseVersion = "0.5.9";
        public const string ReleaseType = "official";
        public const string ProjectName = "iiko-ixtano";
        public const string SourceName = "plugin";
        public const string PluginName = "IxtanoPlugin";
    }
}
