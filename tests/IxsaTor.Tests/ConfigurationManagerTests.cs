/*
 * Checks that ConfigurationManager writes default configs where a file is missing or cannot be
 * read, and that saved configs load back unchanged. Each test runs in its own new working folder,
 * so the only config files in it are those the test writes.
 */
using System.IO;
using IxsaTor.Configuration.GroundControl;
using Xunit;

namespace IxsaTor.Tests
{
  public class ConfigurationManagerTests : WorkingFolder
  {
    /// <summary>
    /// The current configs are static and shared by all tests, so they are cleared first; each
    /// assertion then sees what Load set, not a value left by an earlier test.
    /// </summary>
    private static void LoadAll()
    {
      ConfigurationManager.CurrentGeneralConfig = null;
      ConfigurationManager.CurrentSerialConfig = null;
      ConfigurationManager.CurrentControllerConfig = null;
      ConfigurationManager.Load(ConfigType.General);
      ConfigurationManager.Load(ConfigType.Serial);
      ConfigurationManager.Load(ConfigType.Controller);
    }

    [Fact]
    public void Load_writes_the_defaults_where_a_file_is_missing_or_unreadable()
    {
      // serial.xml covers the unreadable case; no general or controller file exists yet, which
      // covers the missing case.
      File.WriteAllText("serial.xml", "not xml");

      LoadAll();
      // The second load reads the files that the first one wrote.
      LoadAll();

      Assert.False(ConfigurationManager.CurrentGeneralConfig.ShowConsole);
      Assert.Equal(50, ConfigurationManager.CurrentGeneralConfig.UIRefreshRate);
      Assert.Equal("COM1", ConfigurationManager.CurrentSerialConfig.Port);
      Assert.Equal(9600, ConfigurationManager.CurrentSerialConfig.Baudrate);
      Assert.Equal(200, ConfigurationManager.CurrentSerialConfig.SendInterval);
      Assert.Equal(10, ConfigurationManager.CurrentControllerConfig.intervalTime);
    }

    [Fact]
    public void A_saved_config_loads_back_with_its_values()
    {
      // Every value differs from the defaults checked in the first test, so a pass cannot come
      // from defaults being loaded.
      ConfigurationManager.Save(new GeneralConfig() { ShowConsole = true, UIRefreshRate = 20 });
      ConfigurationManager.Save(new SerialConfig() { Port = "/dev/ttyUSB0", Baudrate = 115200, SendInterval = 30 });
      ConfigurationManager.Save(new ControllerConfig() { intervalTime = 40 });

      // LoadAll clears the current configs first, so the values asserted below come from the files
      // that Save wrote.
      LoadAll();

      Assert.True(ConfigurationManager.CurrentGeneralConfig.ShowConsole);
      Assert.Equal(20, ConfigurationManager.CurrentGeneralConfig.UIRefreshRate);
      Assert.Equal("/dev/ttyUSB0", ConfigurationManager.CurrentSerialConfig.Port);
      Assert.Equal(115200, ConfigurationManager.CurrentSerialConfig.Baudrate);
      Assert.Equal(30, ConfigurationManager.CurrentSerialConfig.SendInterval);
      Assert.Equal(40, ConfigurationManager.CurrentControllerConfig.intervalTime);
    }
  }
}
