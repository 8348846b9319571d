/*
 * Holds compile-time values for the plugin: the licence module id used by the entry point's
 * attribute, and the project name, source, version and release type that tag log events and Sentry
 * reports.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;

        public const string SentryDsn = "https://SENTRY_PUBLIC_KEY@sentry.example/15";
        
        public const string ElkUrl = "https://logs.elk.example";

        public const string ReleaseVersion = "10.10.7";
        public const string ReleaseType = "dev";
        public const string ProjectName = "iiko-sailplay";
        public const string SourceName = "plugin";

        public const string PluginName = "Plugin.SailPlayPlugin";
    }
}
