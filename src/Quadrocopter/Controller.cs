/*
 * Base for sources of steering values that can be started and stopped.
 */
namespace IxsaTor.Quadrocopter
{
    internal abstract class Controller
    {
        public ControllValues Values;

        public abstract void startControlling();
        public abstract void stopControlling();
    }
}
