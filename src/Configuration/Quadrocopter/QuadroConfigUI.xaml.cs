/*
 * Window for viewing and editing the nine PID gains in the shared QuadrocopterConfig object. The
 * text boxes are filled from that object when the window opens and when Load is pressed. Save
 * checks every box before it writes any gain back.
 */
using System.Windows;
using System;
using System.Windows.Controls;
using IxsaTor.Quadrocopter;

namespace IxsaTor.Configuration.Quadrocopter
{
  /// <summary>
  /// Interaction logic for QuadroConfigUI.xaml
  /// </summary>
  public partial class QuadroConfigUI : Window
  {

    public QuadroConfigUI()
    {
      InitializeComponent();

      LoadConfig();
    }

    /// <summary>
    /// ToString uses the current culture, so the shown text parses back with the same culture on
    /// save.
    /// </summary>
    private void LoadConfig()
    {
      tb_YawP.Text = QuadrocopterConfig.pidParameters.YawPGain.ToString();
      tb_YawI.Text = QuadrocopterConfig.pidParameters.YawIGain.ToString();
      tb_YawD.Text = QuadrocopterConfig.pidParameters.YawDGain.ToString();
      tb_PitchP.Text = QuadrocopterConfig.pidParameters.PitchPGain.ToString();
      tb_PitchI.Text = QuadrocopterConfig.pidParameters.PitchIGain.ToString();
      tb_PitchD.Text = QuadrocopterConfig.pidParameters.PitchDGain.ToString();
      tb_RollP.Text = QuadrocopterConfig.pidParameters.RollPGain.ToString();
      tb_RollI.Text = QuadrocopterConfig.pidParameters.RollIGain.ToString();
      tb_RollD.Text = QuadrocopterConfig.pidParameters.RollDGain.ToString();
      
    }

    /// <summary>
    /// Parses with the current culture, not en-us. Text that is not a number is refused before any
    /// gain is changed. Only the in-memory gains change here.
    /// </summary>
    private void btSavePID_Click(object sender, RoutedEventArgs e)
    {
      double gain;
      // The whole set is checked first, so a bad box leaves all nine gains unchanged.
      foreach (TextBox box in new TextBox[] { tb_YawP, tb_YawI, tb_YawD, tb_PitchP, tb_PitchI, tb_PitchD, tb_RollP, tb_RollI, tb_RollD })
      {
        if (!Double.TryParse(box.Text, out gain))
        {
          MessageBox.Show("Every gain must be a number.");
          return;
        }
      }

      float[] paramYaw = new float[3]{
        (float) Convert.ToDouble(tb_YawP.Text), 
        (float) Convert.ToDouble(tb_YawI.Text), 
        (float) Convert.ToDouble(tb_YawD.Text)};
      float[] paramPitch = new float[3]{
        (float) Convert.ToDouble(tb_PitchP.Text), 
        (float) Convert.ToDouble(tb_PitchI.Text), 
        (float) Convert.ToDouble(tb_PitchD.Text)};
      float[] paramRoll = new float[3]{
        (float) Convert.ToDouble(tb_RollP.Text), 
        (float) Convert.ToDouble(tb_RollI.Text), 
        (float) Convert.ToDouble(tb_RollD.Text)};

      // Each array is in P, I, D order; this does not send anything to the copter.
      QuadrocopterConfig.pidParameters.SetParameters(paramYaw, paramPitch, paramRoll);
    }

    /// <summary>
    /// Discards unsaved edits. It may show different gains if a '$' line from the copter has
    /// replaced the shared object.
    /// </summary>
    private void btLoadPID_Click(object sender, RoutedEventArgs e)
    {
      LoadConfig();
    }
  }
}
