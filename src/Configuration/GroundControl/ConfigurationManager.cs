/*
 * Keeps the ground station's general, serial and controller settings as XML files in the working
 * directory, and mirrors them in static Current fields. Save sets the Current field and then
 * writes the file. Load reads the file into the Current field. If the file is missing or
 * unreadable, Load logs the error and saves defaults, which writes a fresh file and leaves the
 * defaults in Current. A Current field stays null until Load or Save has run for its type.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using IxsaTor.Logging;

namespace IxsaTor.Configuration.GroundControl
{
  static class ConfigurationManager
  {
    /// <summary>
    /// Read by the rest of the program. These fields change only through Save and Load here.
    /// </summary>
    public static GeneralConfig CurrentGeneralConfig;
    public static SerialConfig CurrentSerialConfig;
    public static ControllerConfig CurrentControllerConfig;

    /// <summary>
    /// Shared by every call rather than local, so a failed call can leave an earlier stream in
    /// these fields.
    /// </summary>
    static TextWriter writeStream;
    static FileStream readStream;

    public static void Save(GeneralConfig config)
    {
      try
      {
        Log.Info("Saving general config");
        // Set before the file write, so the in-memory value changes even if writing fails.
        CurrentGeneralConfig = config;

        XmlSerializer serializer = new XmlSerializer(typeof(GeneralConfig));
        // A relative path, so the file goes in the process's current directory. Any existing file
        // is overwritten.
        writeStream = new StreamWriter("general.xml");
        serializer.Serialize(writeStream, config);

        writeStream.Close();
      }
      catch (Exception exception)
      {
        Log.Error(exception.ToString());
      }
    }

    public static void Save(SerialConfig config)
    {
      try
      {
        Log.Info("Saving serial config");
        CurrentSerialConfig = config;

        XmlSerializer serializer = new XmlSerializer(typeof(SerialConfig));
        writeStream = new StreamWriter("serial.xml");
        serializer.Serialize(writeStream, config);

        writeStream.Close();
      }
      catch (Exception exception)
      {
        Log.Error(exception.ToString());
      }
    }

    public static void Save(ControllerConfig config)
    {
      try
      {
        Log.Info("Saving controller config");
        CurrentControllerConfig = config;

        XmlSerializer serializer = new XmlSerializer(typeof(ControllerConfig));
        writeStream = new StreamWriter("controller.xml");
        serializer.Serialize(writeStream, config);

        writeStream.Close();
      }
      catch (Exception exception)
      {
        Log.Error(exception.ToString());
      }
    }

    /// <summary>
    /// Unknown ConfigType values do nothing and leave the Current fields as they are.
    /// </summary>
    public static void Load(ConfigType type)
    {
      switch (type)
      {
        case ConfigType.General:
          try
          {
            Log.Info("Loading general config");
            XmlSerializer serializer = new XmlSerializer(typeof(GeneralConfig));
            // FileMode.Open throws if general.xml does not exist, which sends the first run to the
            // defaults branch.
            readStream = new FileStream("general.xml", FileMode.Open, FileAccess.Read, FileShare.Read);
            GeneralConfig generalConfig = (GeneralConfig)serializer.Deserialize(readStream);

            CurrentGeneralConfig = generalConfig;

            readStream.Close();
          }
          catch (Exception exception)
          {
            Log.Error(exception.ToString());
            // May still refer to an earlier, already closed stream when the open failed; closing
            // it again has no effect.
            if (readStream != null)
              readStream.Close();
            // Save sets CurrentGeneralConfig, so after a failed load the defaults are in use and
            // on disk.
            Save(new GeneralConfig()
            {
              ShowConsole = GeneralConfig.DefaultShowConsole,
              UIRefreshRate = GeneralConfig.DefaultUIRefreshRate,
            });
          }

          break;

        case ConfigType.Serial:
          try
          {
            Log.Info("Loading serial config");
            XmlSerializer serializer = new XmlSerializer(typeof(SerialConfig));
            readStream = new FileStream("serial.xml", FileMode.Open, FileAccess.Read, FileShare.Read);
            SerialConfig serialConfig = (SerialConfig)serializer.Deserialize(readStream);

            CurrentSerialConfig = serialConfig;

            readStream.Close();
          }
          catch (Exception exception)
          {
            Log.Error(exception.ToString());
            if (readStream != null)
              readStream.Close();
            Save(new SerialConfig()
            {
              Baudrate = SerialConfig.DefaultBaudrate,
              Port = SerialConfig.DefaultPort,
              SendInterval = SerialConfig.DefaultSendInterval,
            });
          }

          break;

        case ConfigType.Controller:
          try
          {
            Log.Info("Loading controller config");
            XmlSerializer serializer = new XmlSerializer(typeof(ControllerConfig));
            readStream = new FileStream("controller.xml", FileMode.Open, FileAccess.Read, FileShare.Read);
            ControllerConfig controllerConfig = (ControllerConfig)serializer.Deserialize(readStream);

            CurrentControllerConfig = controllerConfig;

            readStream.Close();
          }
          catch (Exception exception)
          {
            Log.Error(exception.ToString());
            if (readStream != null)
              readStream.Close();
            // Only intervalTime exists to default; static fields are not written by XmlSerializer.
            Save(new ControllerConfig()
            {
              intervalTime = ControllerConfig.DefaultIntervalTime,
            });
          }

          break;
      }
    }
  }
}
