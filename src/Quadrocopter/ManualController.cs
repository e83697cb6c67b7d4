/*
 * Polls the first joystick on a timer and turns its R, Z, Y and X axes into speed, yaw, pitch and
 * roll in ControllValues. Capabilities are read once in the constructor, so the axis maxima stay
 * fixed for the life of the object. The poll interval comes from the controller config, and
 * polling runs only between startControlling and stopControlling.
 */
using System.Timers;
using IxsaTor.Joystick;
using Joy = IxsaTor.Joystick.Joystick;

namespace IxsaTor.Quadrocopter
{
    
    internal class ManualController : Controller
    {
        private Timer ctrlTimer;
        private JoystickCapabilities jc;
        private JoystickState js;


        public ManualController()
        {
            this.Values = new ControllValues();

            jc = Joy.GetJoystickCapabilities(JoystickIndex.JOYSTICK1);

            this.ctrlTimer = new Timer();
            this.ctrlTimer.Elapsed += this.ctrlTimer_Elapsed;
            this.ctrlTimer.Interval = Configuration.GroundControl.ConfigurationManager.CurrentControllerConfig.intervalTime; //Config
        }

        void ctrlTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.js = Joy.GetState(JoystickIndex.JOYSTICK1);

            // Each axis maps 0..max to -π..π, and speed adds π to get 0..2π. For example, an axis
            // at half of its maximum gives a yaw of 0 and a speed of π.
            this.Values.Speed = (float)(((float)this.js.PositionAxisR * 2 / jc.MaxAxisR - 1) * System.Math.PI) + (float)System.Math.PI;
            this.Values.Yaw = (float)(((float)this.js.PositionAxisZ * 2 / jc.MaxAxisZ - 1) * System.Math.PI);
            this.Values.Pitch = (float)(((float)this.js.PositionAxisY * 2 / jc.MaxAxisY - 1) * System.Math.PI);
            this.Values.Roll = (float)(((float)this.js.PositionAxisX * 2 / jc.MaxAxisX - 1) * System.Math.PI);

            // A zero maximum with a zero position gives 0/0, which is NaN, and such values are set
            // to 0. The string forms are compared because NaN never equals itself.
            if (this.Values.Speed.ToString() == float.NaN.ToString()) //Kontrolle ob NaN
                this.Values.Speed = 0;
            if (this.Values.Yaw.ToString() == float.NaN.ToString())
                this.Values.Yaw = 0;
            if (this.Values.Pitch.ToString() == float.NaN.ToString())
                this.Values.Pitch = 0;
            if (this.Values.Roll.ToString() == float.NaN.ToString())
                this.Values.Roll = 0;
        }

        public override void startControlling()
        {
            this.ctrlTimer.Enabled = true;
        }
        public override void stopControlling()
        {
            this.ctrlTimer.Enabled = false;
        }   
    }
}
