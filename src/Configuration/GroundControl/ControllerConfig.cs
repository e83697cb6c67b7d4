/*
 * Controller timing setting; the static default is used only when controller.xml cannot be loaded.
 */
using System;

namespace IxsaTor.Configuration.GroundControl
{
  [Serializable]
  public class ControllerConfig : Config
  {
    public int intervalTime;

    public static int DefaultIntervalTime = 10;
  }
}
