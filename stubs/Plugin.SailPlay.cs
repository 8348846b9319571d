// A plain stand-in for the loyalty integration that EntryPoint starts. That integration is not in
// this source, so the stand-in opens no subscriptions and does nothing.
using System;
using System.Collections.Generic;

namespace Plugin.SailPlay
{
    public static class PluginContext
    {
        public static void Initialize()
        {
        }
    }

    public static class Main
    {
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType,
            string releaseVersion)
        {
        }

        public static void Stop()
        {
        }
    }
}
