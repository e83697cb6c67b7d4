/*
 * Options window that lists the serial ports found on the machine, shows the current serial
 * settings, and writes general or serial settings through ConfigurationManager when the matching
 * save button is clicked. The constructor fills the port list before it loads the stored serial
 * config, so both are ready when the window opens. The save handlers build new config objects from
 * the controls instead of editing the loaded ones. The two fields keep only the last object loaded
 * or saved.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;

namespace IxsaTor.Configuration.GroundControl
{
    /// <summary>
    /// Interaction logic for OptionsUI.xaml
    /// </summary>
    public partial class OptionsUI : Window
    {
        /// <summary>
        /// Holds the last general config saved from this window; each save replaces it with a new
        /// object.
        /// </summary>
        GeneralConfig general;
        SerialConfig serial;

        public OptionsUI()
        {
            InitializeComponent();

            //Add ports to combobox
            String[] ports = SerialPort.GetPortNames();
            foreach (String port in ports)
            {
                this.cbPort.Items.Add(port);
            }

            this.LoadConfig(ConfigType.Serial);
        }

        private void LoadConfig(ConfigType type)
        {
            switch (type)
            {
                case ConfigType.Serial:
                    // Takes the current stored serial config and shows its port, baud rate and
                    // send interval as text in the three controls.
                    this.serial = ConfigurationManager.CurrentSerialConfig;

                    this.cbPort.Text = this.serial.Port;
                    this.cbBaudrate.Text = this.serial.Baudrate.ToString();
                    this.tb_SerialSendInterval.Text = this.serial.SendInterval.ToString();
                    break;
                default:
                    break;
            }
        }

        #region General Settings

        private void btSaveGeneral_Click(object sender, RoutedEventArgs e)
        {
            // The refresh rate is always reset to the default here because the window has no
            // control for it; only the console flag comes from the UI.
            this.general = new GeneralConfig() { UIRefreshRate = GeneralConfig.DefaultUIRefreshRate };

            this.general.ShowConsole = this.cbShowConsole.IsChecked.Value;

            ConfigurationManager.Save(this.general);
        }

        private void btLoadGeneral_Click(object sender, RoutedEventArgs e)
        {
            this.LoadConfig(ConfigType.General);
        }

        #endregion

        #region Serial

        private void btSaveSerial_Click(object sender, RoutedEventArgs e)
        {
            // Non-numeric or empty text in either box is refused, and nothing is saved in that case.
            int baudrate, sendInterval;
            if (!Int32.TryParse(this.cbBaudrate.Text, out baudrate) || !Int32.TryParse(this.tb_SerialSendInterval.Text, out sendInterval))
            {
                MessageBox.Show("Baud rate and send interval must be whole numbers.");
                return;
            }

            // A new SerialConfig is built from the controls, so the port is stored exactly as it
            // is typed or selected.
            this.serial = new SerialConfig();

            this.serial.Port = this.cbPort.Text;
            this.serial.Baudrate = baudrate;
            // Send interval is taken in the same unit as the stored config.
            this.serial.SendInterval = sendInterval;

            ConfigurationManager.Save(this.serial);
        }

        private void btLoadSerial_Click(object sender, RoutedEventArgs e)
        {
            this.LoadConfig(ConfigType.Serial);
        }

        #endregion

        private void btLoadGeneral_Click_1(object sender, RoutedEventArgs e)
        {

        }
    }
}
