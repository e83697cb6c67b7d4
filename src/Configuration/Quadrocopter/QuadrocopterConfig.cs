/*
 * Process-wide PID gains, shown in the config window and replaced by copter replies.
 */
using IxsaTor.Quadrocopter;

namespace IxsaTor.Configuration.Quadrocopter
{
  static class QuadrocopterConfig
  {
    public static PIDParameters pidParameters = new PIDParameters();
  }
}
