/*
 * Empty serializable base for the general, serial and controller settings classes.
 */
using System;

namespace IxsaTor.Configuration.GroundControl
{
  [Serializable]
  public class Config
  {
  }
}
