using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Symenex.Reports.Tests
{
    /// <summary>
    /// Makes new empty temporary folders for the tests. UseNewFolder also points the application-data
    /// folder (APPDATA on Windows, XDG_CONFIG_HOME under Mono) at one, so that tests never touch the
    /// real user's settings.
    /// </summary>
    internal static class TestAppData
    {
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Symenex.Reports.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string UseNewFolder()
        {
            string folder = NewFolder();
            Environment.SetEnvironmentVariable("APPDATA", folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            return folder;
        }
    }
}
