/*
 * Main dashboard window for ground control. The constructor loads general, serial and controller
 * configuration, binds four point collections to line graphs through per-series x/y mappings, sets
 * the bar ranges and prepares a refresh timer. Connect creates a quadrocopter object and starts
 * the timer only if that object reports it is available; otherwise it runs Disconnect. Each timer
 * tick reads controller inputs, ESC values, angles, PID values and loop time from the shared
 * quadrocopter field. It shows them in labels and bars and appends one timestamped point to each
 * collection, which extends the charts.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;

using IxsaTor.Charts;
using IxsaTor.Quadrocopter;
using IxsaTor.Configuration.GroundControl;
using IxsaTor.Configuration.Quadrocopter;
using IxsaTor.Logging;

namespace IxsaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    /// 
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Rebuilt on every resize and on fullscreen, scaling the main grid against a 1280x1024
        /// reference layout.
        /// </summary>
        private ScaleTransform scaleTransform;
        /// <summary>
        /// Interval comes from the general config's UIRefreshRate; the timer is created here,
        /// started only by a successful Connect and stopped by Disconnect.
        /// </summary>
        private DispatcherTimer refreshTimer;
        /// <summary>
        /// Null until Connect runs, and replaced by a new instance on each Connect; the tick
        /// handler and the ESC and PID button handlers all dereference it.
        /// </summary>
        private Quadrocopter.Quadrocopter quadrocopter;


        #region COLLECTIONS


        /// charts
        public LoopTimePointCollection looptimePointCollection;
        /// <summary>
        /// Each collection is the live data behind one plotter: the constructor wraps it in one
        /// EnumerableDataSource per line, and every tick adds one point, so each line grows on each
        /// tick.
        /// </summary>
        public AnglePointCollection anglePointCollection;
        public InputPointCollection inputPointCollection;
        public PIDPointCollection pidPointCollection;
        #endregion
        #region CONSTRUCTOR
        public MainWindow()
        {
            // The title shows the version number taken from the executing assembly's metadata.
            Title = "IxsaTor v" + Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // The general config is loaded first because its ShowConsole flag decides whether the
            // console opens before logging starts, and its UIRefreshRate is needed later for the
            // timer interval.
            ConfigurationManager.Load(ConfigType.General);
            if (ConfigurationManager.CurrentGeneralConfig.ShowConsole)
            {
                ConsoleManager.Show();
                Log.Info("General config loaded");
            }

            Log.Info("Initializing");
            // InitializeComponent creates the named plotters, date axes, bars and labels, so every
            // chart and bar setup below must come after it.
            InitializeComponent();
            // The serial config supplies the port and baud rate shown in the status text, both
            // here and on every tick.
            ConfigurationManager.Load(ConfigType.Serial);
            ConfigurationManager.Load(ConfigType.Controller);

            #region LOOPTIME
            this.looptimePointCollection = new LoopTimePointCollection();
            // The x mapping turns each point's date into the double the date axis uses, so the
            // horizontal axis shows time.
            var looptimeSource = new EnumerableDataSource<LoopTimePoint>(this.looptimePointCollection);
            looptimeSource.SetXMapping((p) => this.loopTime_dateAxis.ConvertToDouble(p.Date));
            looptimeSource.SetYMapping((p) => p.LoopTime);
            plotter_loopTime.AddLineGraph(looptimeSource, Colors.Green, 2, "LoopTime");
            #endregion

            #region ANGLES
            this.anglePointCollection = new AnglePointCollection();

            // Three data sources read the same collection, each picking one angle component, so a
            // single Add per tick extends all three lines.
            var angleYawsource = new EnumerableDataSource<AnglePoint>(this.anglePointCollection);
            angleYawsource.SetXMapping((p) => this.angle_dateAxis.ConvertToDouble(p.Date));
            angleYawsource.SetYMapping((p) => p.Angle.Yaw);
            plotter_angle.AddLineGraph(angleYawsource, Colors.Red, 1, "Yaw");

            var anglePitchsource = new EnumerableDataSource<AnglePoint>(this.anglePointCollection);
            anglePitchsource.SetXMapping((p) => this.angle_dateAxis.ConvertToDouble(p.Date));
            anglePitchsource.SetYMapping((p) => p.Angle.Pitch);
            plotter_angle.AddLineGraph(anglePitchsource, Colors.Green, 1, "Pitch");

            var angleRollsource = new EnumerableDataSource<AnglePoint>(this.anglePointCollection);
            angleRollsource.SetXMapping((p) => this.angle_dateAxis.ConvertToDouble(p.Date));
            angleRollsource.SetYMapping((p) => p.Angle.Roll);
            plotter_angle.AddLineGraph(angleRollsource, Colors.Blue, 1, "Roll");

            #endregion

            #region INPUTS
            this.inputPointCollection = new InputPointCollection();
            // Four sources over one input collection, one per controller value: speed, yaw, pitch
            // and roll.
            var inputSpeedsource = new EnumerableDataSource<InputPoint>(this.inputPointCollection);
            inputSpeedsource.SetXMapping((p) => this.input_dateAxis.ConvertToDouble(p.Date));
            inputSpeedsource.SetYMapping((p) => p.ControllValues.Speed);
            plotter_input.AddLineGraph(inputSpeedsource, Colors.Yellow, 1, "Speed");


            var inputYawsource = new EnumerableDataSource<InputPoint>(this.inputPointCollection);
            inputYawsource.SetXMapping((p) => this.input_dateAxis.ConvertToDouble(p.Date));
            inputYawsource.SetYMapping((p) => p.ControllValues.Yaw);
            plotter_input.AddLineGraph(inputYawsource, Colors.Red, 1, "Yaw");

            var inputPitchsource = new EnumerableDataSource<InputPoint>(this.inputPointCollection);
            inputPitchsource.SetXMapping((p) => this.input_dateAxis.ConvertToDouble(p.Date));
            inputPitchsource.SetYMapping((p) => p.ControllValues.Pitch);
            plotter_input.AddLineGraph(inputPitchsource, Colors.Green, 1, "Pitch");


            var inputRollsource = new EnumerableDataSource<InputPoint>(this.inputPointCollection);
            inputRollsource.SetXMapping((p) => this.input_dateAxis.ConvertToDouble(p.Date));
            inputRollsource.SetYMapping((p) => p.ControllValues.Roll);
            plotter_input.AddLineGraph(inputRollsource, Colors.Blue, 1, "Roll");
            #endregion

            #region PID
            this.pidPointCollection = new PIDPointCollection();

            var pidYawsource = new EnumerableDataSource<PIDPoint>(this.pidPointCollection);
            pidYawsource.SetXMapping((p) => this.pid_dateAxis.ConvertToDouble(p.Date));
            // PIDValues is read by index as 0 = yaw, 1 = pitch, 2 = roll, matching the labels and
            // bars in the tick handler.
            pidYawsource.SetYMapping((p) => p.PIDValues[0]);
            plotter_pid.AddLineGraph(pidYawsource, Colors.Red, 1, "Yaw");

            var pidPitchsource = new EnumerableDataSource<PIDPoint>(this.pidPointCollection);
            pidPitchsource.SetXMapping((p) => this.pid_dateAxis.ConvertToDouble(p.Date));
            pidPitchsource.SetYMapping((p) => p.PIDValues[1]);
            plotter_pid.AddLineGraph(pidPitchsource, Colors.Green, 1, "Pitch");

            var pidRollsource = new EnumerableDataSource<PIDPoint>(this.pidPointCollection);
            pidRollsource.SetXMapping((p) => this.pid_dateAxis.ConvertToDouble(p.Date));
            pidRollsource.SetYMapping((p) => p.PIDValues[2]);
            plotter_pid.AddLineGraph(pidRollsource, Colors.Blue, 1, "Roll");

            #endregion

            // Angle bars span -π/2 to π/2; a WPF range control coerces a value outside its range
            // to the nearest limit, so larger angles show as a full or empty bar.
            this.pbAngleYaw.Minimum = -Math.PI / 2;
            this.pbAngleYaw.Maximum = Math.PI / 2;
            this.pbAnglePitch.Minimum = -Math.PI / 2;
            this.pbAnglePitch.Maximum = Math.PI / 2;
            this.pbAngleRoll.Minimum = -Math.PI / 2;
            this.pbAngleRoll.Maximum = Math.PI / 2;

            // Speed spans 0 to 2π, while yaw, pitch and roll inputs span -π to π.
            this.pbCtrlSpeed.Minimum = 0;
            this.pbCtrlSpeed.Maximum = 2 * Math.PI;
            this.pbCtrlYaw.Minimum = -Math.PI;
            this.pbCtrlYaw.Maximum = Math.PI;
            this.pbCtrlPitch.Minimum = -Math.PI;
            this.pbCtrlPitch.Maximum = Math.PI;
            this.pbCtrlRoll.Minimum = -Math.PI;
            this.pbCtrlRoll.Maximum = Math.PI;


            tblSerialStatus.Text = String.Format("Serial: {0} Baudrate {1}  Not connected", ConfigurationManager.CurrentSerialConfig.Port, ConfigurationManager.CurrentSerialConfig.Baudrate);

            // A DispatcherTimer raises Tick on the UI thread, so the handler can update controls
            // directly; it is not started until Connect succeeds.
            refreshTimer = new DispatcherTimer();
            refreshTimer.Interval = TimeSpan.FromMilliseconds((double)ConfigurationManager.CurrentGeneralConfig.UIRefreshRate);
            refreshTimer.Tick += new EventHandler(refreshTimer_Tick);

        }




        #endregion


        #region BUTTON EVENTS
        private void btn_connect_Click(object sender, RoutedEventArgs e)
        {
            Connect();
        }

        private void btn_disconnect_Click(object sender, RoutedEventArgs e)
        {
            Disconnect();
        }

        private void btn_enableESCs_Click(object sender, RoutedEventArgs e)
        {
            // The ESC buttons swap enabled states before the call; the quadrocopter field must
            // already be set by Connect.
            this.btn_enableESCs.IsEnabled = false;
            this.btn_disableESCs.IsEnabled = true;
            quadrocopter.EnableESCs();
        }

        private void btn_disableESCs_Click(object sender, RoutedEventArgs e)
        {
            this.btn_enableESCs.IsEnabled = true;
            this.btn_disableESCs.IsEnabled = false;
            quadrocopter.DisableESCs();
        }
        #endregion

        #region CONNECT/DISSCONNECT

        private void Connect()
        {
            // A fresh instance is created on every connect attempt, and Enable must run before
            // IsAvaliable is checked.
            quadrocopter = new Quadrocopter.Quadrocopter();
            quadrocopter.Enable();
            if (quadrocopter.IsAvaliable)
            {
                this.refreshTimer.Start();

                this.btn_connect.IsEnabled = false;
                this.btn_disconnect.IsEnabled = true;
                this.btn_enableESCs.IsEnabled = true;
                this.btn_sendPID.IsEnabled = true;
                this.btn_getPID.IsEnabled = true;

                this.topMenuQuadroConnect.IsEnabled = false;
                this.topMenuQuadroDisconnect.IsEnabled = true;
                this.topMenuQuadroEnableESCs.IsEnabled = true;
                this.topMenuQuadroDisableESCs.IsEnabled = true;

            }
            else
            {
                // The failure path reuses Disconnect, which stops the timer, disables the new
                // instance and resets buttons and status text.
                this.Disconnect();
            }
        }

        private void Disconnect()
        {
            // The timer is stopped first so that no later tick reads from a quadrocopter that has
            // been disabled.
            this.refreshTimer.Stop();
            quadrocopter.controller.stopControlling();
            quadrocopter.Disable();

            // The disable-ESCs button is turned off here as well, which Connect leaves as it was.
            this.btn_connect.IsEnabled = true;
            this.btn_disconnect.IsEnabled = false;
            this.btn_enableESCs.IsEnabled = false;
            this.btn_disableESCs.IsEnabled = false;
            this.btn_sendPID.IsEnabled = false;
            this.btn_getPID.IsEnabled = false;

            this.topMenuQuadroConnect.IsEnabled = true;
            this.topMenuQuadroDisconnect.IsEnabled = false;
            this.topMenuQuadroEnableESCs.IsEnabled = false;
            this.topMenuQuadroDisableESCs.IsEnabled = false;

            tblSerialStatus.Text = String.Format("Serial: {0} Baudrate {1}  Not connected", ConfigurationManager.CurrentSerialConfig.Port, ConfigurationManager.CurrentSerialConfig.Baudrate);
        }

        #endregion

        #region UI UPDATE
        private void refreshTimer_Tick(object sender, EventArgs e)
        {

            #region INPUT
            // Labels show values rounded to six decimal places, while the bars below receive the
            // raw values.
            lbCtrlSpeed.Content = Math.Round(quadrocopter.controller.Values.Speed, 6);
            lbCtrlYaw.Content = Math.Round(quadrocopter.controller.Values.Yaw, 6);
            lbCtrlPitch.Content = Math.Round(quadrocopter.controller.Values.Pitch, 6);
            lbCtrlRoll.Content = Math.Round(quadrocopter.controller.Values.Roll, 6);

            // Any exception from setting the input bars is ignored, so the rest of the tick still
            // runs.
            try
            {
                pbCtrlSpeed.Value = quadrocopter.controller.Values.Speed;
                pbCtrlYaw.Value = quadrocopter.controller.Values.Yaw;
                pbCtrlPitch.Value = quadrocopter.controller.Values.Pitch;
                pbCtrlRoll.Value = quadrocopter.controller.Values.Roll;
            }
            catch (Exception)
            {
            }

            // DateTime.Now is read separately for each point, so the four collections can get
            // slightly different timestamps within one tick.
            var inputPoint = new InputPoint(quadrocopter.controller.Values, DateTime.Now);
            this.inputPointCollection.Add(inputPoint);
            #endregion

            #region ESC
            // Four ESC values are read by index 0 to 3 and shown as they are, without rounding.
            this.lbESC0.Content = this.quadrocopter.ESC[0];
            this.lbESC1.Content = this.quadrocopter.ESC[1];
            this.lbESC2.Content = this.quadrocopter.ESC[2];
            this.lbESC3.Content = this.quadrocopter.ESC[3];
            #endregion

            #region USED ANGLES
            // YPR holds the angles in use; they feed the labels, the bars limited to ±π/2 and the
            // angle chart.
            lbYaw.Content = this.quadrocopter.YPR.Yaw;
            lbPitch.Content = this.quadrocopter.YPR.Pitch;
            lbRoll.Content = this.quadrocopter.YPR.Roll;

            pbAngleYaw.Value = this.quadrocopter.YPR.Yaw;
            pbAnglePitch.Value = this.quadrocopter.YPR.Pitch;
            pbAngleRoll.Value = this.quadrocopter.YPR.Roll;


            var anglePoint = new AnglePoint(quadrocopter.YPR, DateTime.Now);
            this.anglePointCollection.Add(anglePoint);
            #endregion

            #region PID
            lbPIDYaw.Content = quadrocopter.PIDValues[0];
            lbPIDPitch.Content = quadrocopter.PIDValues[1];
            lbPIDRoll.Content = quadrocopter.PIDValues[2];

            pbPIDYaw.Value = quadrocopter.PIDValues[0];
            pbPIDPitch.Value = quadrocopter.PIDValues[1];
            pbPIDRoll.Value = quadrocopter.PIDValues[2];

            var pidPoint = new PIDPoint(quadrocopter.PIDValues, DateTime.Now);
            this.pidPointCollection.Add(pidPoint);
            #endregion

            #region LOOPTIME
            // The loop time is shown in microseconds and in whole milliseconds, truncated; for
            // example, 12500 gives "12500 µs = 12ms".
            lbArduLoopTime.Content = quadrocopter.LoopTime + " µs = " + (int)(quadrocopter.LoopTime / 1000) + "ms";
            var looptimePoint = new LoopTimePoint(quadrocopter.LoopTime, DateTime.Now);
            this.looptimePointCollection.Add(looptimePoint);

            #endregion

            // Each tick rewrites the status line as connected, and Disconnect restores "Not
            // connected".
            tblSerialStatus.Text = String.Format("Serial: {0} Baudrate {1}  connected", ConfigurationManager.CurrentSerialConfig.Port, ConfigurationManager.CurrentSerialConfig.Baudrate);
        }

        #endregion

        #region EXTRA

        private void Menu_PC(object sender, RoutedEventArgs e)
        {
            // Each click opens a new modeless options window.
            OptionsUI optionsWindow = new OptionsUI();
            optionsWindow.Show();

        }

        private void Menu_Quadrocopter(object sender, RoutedEventArgs e)
        {
            QuadroConfigUI optionsWindow = new QuadroConfigUI();
            optionsWindow.Show();
        }


        private void btn_sendPID_Click(object sender, RoutedEventArgs e)
        {
            // Sends the PID parameters held in the static QuadrocopterConfig.pidParameters field.
            quadrocopter.SetPID(QuadrocopterConfig.pidParameters);
        }

        private void btn_getPID_Click(object sender, RoutedEventArgs e)
        {
            quadrocopter.GetPID();
        }



        private void btn_fullscreen_Click(object sender, RoutedEventArgs e)
        {
            WindowStyle = WindowStyle.None;
            WindowState = WindowState.Maximized;
            // The scale factors are window size divided by 1280x1024; for example, 1920x1080 gives
            // 1.5 by about 1.055. Window_SizeChanged recomputes them once the window's size
            // changes.
            scaleTransform = new ScaleTransform(this.ActualWidth / 1280, this.ActualHeight / 1024);
            this.mainGrid.LayoutTransform = scaleTransform;

        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Width and height are scaled independently, so content is stretched whenever the
            // window's aspect ratio differs from 5:4.
            scaleTransform = new ScaleTransform(this.ActualWidth / 1280, this.ActualHeight / 1024);
            this.mainGrid.LayoutTransform = scaleTransform;

        }

        #endregion

    }
}
