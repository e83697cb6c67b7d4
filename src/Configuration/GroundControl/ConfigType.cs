namespace IxsaTor.Configuration.GroundControl
{
  /// <summary>
  /// Selects which of the three XML configs to load.
  /// </summary>
  public enum ConfigType
  {
    General,
    Serial,
    Controller
  }
}
