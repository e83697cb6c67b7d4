/*
 * Serial port settings kept in serial.xml. XmlSerializer skips the static defaults, which are used
 * when loading fails.
 */
using System;

namespace IxsaTor.Configuration.GroundControl
{
  [Serializable]
  public class SerialConfig : Config
  {
    public string Port;
    public int Baudrate;
    public int SendInterval;

    public static string DefaultPort = "COM1";
    public static int DefaultBaudrate = 9600;
    public static int DefaultSendInterval = 200;
  }
}
