using System;

namespace IxsaTor.Configuration.GroundControl
{
  /// <summary>
  /// Setting for the general settings
  /// </summary>
  [Serializable]
  public class GeneralConfig : Config
  {
    /// <summary>
    /// The defaults are written to general.xml when loading it fails.
    /// </summary>
    public bool ShowConsole;
    public int UIRefreshRate;

    public static bool DefaultShowConsole = false;
    public static int DefaultUIRefreshRate = 50;
  }
}
