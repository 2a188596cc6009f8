using System;
using System.IO;
using System.Reflection;

namespace Symenex.Reports
{
  class ReportsSettings
  {
    public ReportsSettings()
    {

    }

    /// <summary>
    /// allowed or restricted to switch off the flag "/a" which disables all aadins and the use of the builtin add-ins auch es MathType and Equations2.
    /// This feature is currently restricted.
    /// The flag "/a" can only be switched off if the file "launchwordwithaddins.txt" is present in the executing directory.
    /// </summary>
    /// <returns></returns>
    public bool IsLoadAllAddinsEnabled()
    {
      return EnableAllAddinsFileExists();
    }

    private bool EnableAllAddinsFileExists()
    {
      string path = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath), "launchwordwithaddins.txt");
      return File.Exists(path);
    }
  }
}
