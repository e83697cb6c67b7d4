/*
 * Exchanges colon-separated, tag-prefixed text lines with the copter over a serial port. Incoming
 * lines are parsed in the port's receive event into ReadData entries appended to ReadBuffer,
 * except PID gain replies, which replace the shared QuadrocopterConfig gains. Outgoing commands
 * are queued as SendData in WriteQueue. Each queue change triggers a handler that formats and
 * writes every pending item and removes it once written. Until Open succeeds, writes fail, are
 * logged and the items stay queued.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using IxsaTor.Logging;
using IxsaTor.Quadrocopter;

namespace IxsaTor.Communication
{
  internal class SerialWrapper
  {
    /// <summary>
    /// Null until Open constructs it; the handlers dereference it without a check.
    /// </summary>
    SerialPort serial;

    /// <summary>
    /// Filled from the port's receive thread, so CollectionChanged subscribers run on that thread,
    /// not the UI thread.
    /// </summary>
    public ObservableCollection<ReadData> ReadBuffer; 
    /// <summary>
    /// Adding an item sends it at once on the caller's thread through WriteQueue_CollectionChanged.
    /// </summary>
    public ObservableCollection<SendData> WriteQueue;
    
    /// <summary>
    /// Set only when SerialPort.Open returns without throwing; any failure in Open leaves it false.
    /// </summary>
    public bool Opened;

    public SerialWrapper()
    {
      this.ReadBuffer = new ObservableCollection<ReadData>();
      this.WriteQueue = new ObservableCollection<SendData>();
      this.WriteQueue.CollectionChanged += new NotifyCollectionChangedEventHandler(WriteQueue_CollectionChanged);
      this.Opened = false;
    }

    public void Open(string portName, int baudRate)
    {
      try
      {
        this.serial = new SerialPort(portName, baudRate); // Objektinitialisierung
        // The handler is attached before the port opens, so bytes that arrive right after opening
        // are still parsed.
        this.serial.DataReceived += new SerialDataReceivedEventHandler(serial_DataReceived); // Event: Daten wurden empfangen -> dort sollen diese verarbeitet werden
        this.serial.Open(); // Open serial port
        this.Opened = true; // Port is open
      }
      catch (Exception e)
      {
        Log.Error(e.ToString());
        this.Opened = false;
      }
    }

    /// <summary>
    /// Requires a prior Open call; serial stays null when Open could not create the port, as for
    /// an empty port name or a baud rate of 0.
    /// </summary>
    public void Close()
    {
      if (this.serial != null)
        this.serial.Close(); // Close serial port
      this.Opened = false; // Port is closed
    }

    #region Serial communication

    /// <summary>
    /// Reads whole lines while bytes are waiting. Field 0 is the tag and later fields are the
    /// values, split on ':'. For example, "+:12.5:-3:1.2" gives yaw 12.5, pitch -3 and roll 1.2.
    /// Any exception, such as an empty line, too few fields or text that is not a number, ends the
    /// loop for this event. Bytes still waiting are read on the next event.
    /// </summary>
    private void serial_DataReceived(object sender, SerialDataReceivedEventArgs e)
    {
      try
      {
        while (serial.BytesToRead > 0)
        {
          // Blocks until the port's NewLine sequence arrives, so a partial line waits here rather
          // than being parsed.
          string serialLine = this.serial.ReadLine();

          ReadData data;

          // An empty line throws here, and the catch below ends this pass.
          switch (serialLine[0])
          {
            // '+' = YPR value: Logged data
            case '+':
              Angle eulerAngles = new Angle();
              // The en-us culture makes '.' the decimal separator whatever the machine's locale
              // is.
              eulerAngles.Yaw = float.Parse(serialLine.Split(':')[1], CultureInfo.CreateSpecificCulture("en-us"));
              eulerAngles.Pitch = float.Parse(serialLine.Split(':')[2], CultureInfo.CreateSpecificCulture("en-us"));
              eulerAngles.Roll = float.Parse(serialLine.Split(':')[3], CultureInfo.CreateSpecificCulture("en-us"));

              data = new ReadData(ReadDataType.YPR, eulerAngles);
              this.ReadBuffer.Add(data);
              break;

            // ')' = Motor speeds: Logged data
            case ')':
              float[] ESCValues = new float[4];
              ESCValues[0] = (float)Convert.ToDouble(serialLine.Split(':')[1], CultureInfo.CreateSpecificCulture("en-us"));
              ESCValues[1] = (float)Convert.ToDouble(serialLine.Split(':')[2], CultureInfo.CreateSpecificCulture("en-us"));
              ESCValues[2] = (float)Convert.ToDouble(serialLine.Split(':')[3], CultureInfo.CreateSpecificCulture("en-us"));
              ESCValues[3] = (float)Convert.ToDouble(serialLine.Split(':')[4], CultureInfo.CreateSpecificCulture("en-us"));

              data = new ReadData(ReadDataType.ESC, ESCValues);
              this.ReadBuffer.Add(data);
              break;

            // '?' = Loop time: Logged data
            case '?':
              // Parsed with the current culture, which only matters for digit grouping, since the
              // value is an integer.
              ulong loopTimeTicks = UInt64.Parse(serialLine.Split(':')[1]);

              data = new ReadData(ReadDataType.LoopTime, loopTimeTicks);
              this.ReadBuffer.Add(data);
              break;

            // '<' = PID values: Logged data
            case '<':
              float[] PIDValues = new float[3];
              PIDValues[0] = (float)Convert.ToDouble(serialLine.Split(':')[1], CultureInfo.CreateSpecificCulture("en-us"));
              PIDValues[1] = (float)Convert.ToDouble(serialLine.Split(':')[2], CultureInfo.CreateSpecificCulture("en-us"));
              PIDValues[2] = (float)Convert.ToDouble(serialLine.Split(':')[3], CultureInfo.CreateSpecificCulture("en-us"));

              data = new ReadData(ReadDataType.PIDValues, PIDValues);
              this.ReadBuffer.Add(data);
              break;

            // '&' = RC values: Logged data
            case '&':
              // RC echo lines are read and discarded, so they never reach ReadBuffer.
              break;

            // '$' = PID Parameters: Direct command
            case '$':
              Log.Debug(serialLine);

              // Expects ten fields: the tag, then yaw, pitch and roll gains, each in P, I, D
              // order. This is the same order the PIDParameter send writes.
              PIDParameters pidParameters = new PIDParameters();
              pidParameters.YawPGain      = (float)Convert.ToDouble(serialLine.Split(':')[1], CultureInfo.CreateSpecificCulture("en-us"));
              pidParameters.YawIGain      = (float)Convert.ToDouble(serialLine.Split(':')[2], CultureInfo.CreateSpecificCulture("en-us"));
              pidParameters.YawDGain      = (float)Convert.ToDouble(serialLine.Split(':')[3], CultureInfo.CreateSpecificCulture("en-us"));
              pidParameters.PitchPGain    = (float)Convert.ToDouble(serialLine.Split(':')[4], CultureInfo.CreateSpecificCulture("en-us"));
              pidParameters.PitchIGain    = (float)Convert.ToDouble(serialLine.Split(':')[5], CultureInfo.CreateSpecificCulture("en-us"));
              pidParameters.PitchDGain    = (float)Convert.ToDouble(serialLine.Split(':')[6], CultureInfo.CreateSpecificCulture("en-us"));
              pidParameters.RollPGain     = (float)Convert.ToDouble(serialLine.Split(':')[7], CultureInfo.CreateSpecificCulture("en-us"));
              pidParameters.RollIGain     = (float)Convert.ToDouble(serialLine.Split(':')[8], CultureInfo.CreateSpecificCulture("en-us"));
              pidParameters.RollDGain     = (float)Convert.ToDouble(serialLine.Split(':')[9], CultureInfo.CreateSpecificCulture("en-us"));

              // Swaps the shared object, so QuadroConfigUI shows these gains on its next
              // LoadConfig.
              Configuration.Quadrocopter.QuadrocopterConfig.pidParameters = pidParameters;
              break;

            default:
              break;
          }

        }
      }
      catch (Exception exception)
      {
        // Logging only: the line that failed is dropped and is not retried.
        Log.Error(exception.ToString());
      }
    }

    /// <summary>
    /// Runs on every Add and Remove. Remove inside this handler raises the event again, so the
    /// handler re-enters and works through the items left. An item whose write or cast throws is
    /// logged and stays queued until the queue next changes.
    /// </summary>
    private void WriteQueue_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      for (int i = 0; i < this.WriteQueue.Count; i++)
      {
        try
        {
          switch (this.WriteQueue[i].Type)
          {
            case SendDataType.ESCEnable:
              // The cast throws if Data is not the type its Type requires, and the item then stays
              // queued.
              bool enable = (bool)this.WriteQueue[i].Data;

              this.serial.Write("!:");
              if (enable)
                this.serial.Write("1;");
              else
                this.serial.Write("0;");

              break;

            // Writes "#:speed:yaw:pitch:roll;". For example, Speed -5, Yaw 10, Pitch 0 and Roll
            // -20 becomes "#:0:10:0:-20;", because a negative speed is sent as 0.
            case SendDataType.RC:
              ControllValues controllValues = (ControllValues)this.WriteQueue[i].Data;

              this.serial.Write('#'.ToString());
              this.serial.Write(":");
              if(controllValues.Speed >= 0)
              {
                this.serial.Write(String.Concat(controllValues.Speed.ToString(CultureInfo.CreateSpecificCulture("en-us")), ':'));
              }
              else
              {
                this.serial.Write(String.Concat("0", ':'));
              }
              this.serial.Write(String.Concat(controllValues.Yaw.ToString(CultureInfo.CreateSpecificCulture("en-us")), ':'));
              this.serial.Write(String.Concat(controllValues.Pitch.ToString(CultureInfo.CreateSpecificCulture("en-us")), ':'));
              this.serial.Write(controllValues.Roll.ToString(CultureInfo.CreateSpecificCulture("en-us")));
              this.serial.Write(";");

              break;

            case SendDataType.PIDParameter:
              PIDParameters pidParameters = (PIDParameters)this.WriteQueue[i].Data;

              // Writes "$:" and then the nine gains, each followed by ':', then ';'. The gains go
              // in yaw, pitch, roll groups of P, I, D, the order the '$' receive case reads.
              this.serial.Write('$'.ToString());
              this.serial.Write(":");

              // Send yaw params
              this.serial.Write(String.Concat(pidParameters.YawPGain.ToString(CultureInfo.CreateSpecificCulture("en-us")), ':'));
              this.serial.Write(String.Concat(pidParameters.YawIGain.ToString(CultureInfo.CreateSpecificCulture("en-us")), ':'));
              this.serial.Write(String.Concat(pidParameters.YawDGain.ToString(CultureInfo.CreateSpecificCulture("en-us")), ':'));

              // Send pitch params
              this.serial.Write(String.Concat(pidParameters.PitchPGain.ToString(CultureInfo.CreateSpecificCulture("en-us")), ':'));
              this.serial.Write(String.Concat(pidParameters.PitchIGain.ToString(CultureInfo.CreateSpecificCulture("en-us")), ':'));
              this.serial.Write(String.Concat(pidParameters.PitchDGain.ToString(CultureInfo.CreateSpecificCulture("en-us")), ':'));

              // Send roll params
              this.serial.Write(String.Concat(pidParameters.RollPGain.ToString(CultureInfo.CreateSpecificCulture("en-us")), ':'));
              this.serial.Write(String.Concat(pidParameters.RollIGain.ToString(CultureInfo.CreateSpecificCulture("en-us")), ':'));
              this.serial.Write(String.Concat(pidParameters.RollDGain.ToString(CultureInfo.CreateSpecificCulture("en-us")), ':'));

              this.serial.Write(";");

              break;

            case SendDataType.Request:
              this.serial.Write('R'.ToString());
              // Unboxes Data as ReadDataType and sends the character whose code is that enum
              // value, after "R:".
              this.serial.Write(String.Concat(":", ((char)(ReadDataType)this.WriteQueue[i].Data).ToString()));

              break;
          }

          // Reached only when every write for the item succeeded.
          this.WriteQueue.Remove(this.WriteQueue[i]);
        }
        catch (Exception exception)
        {
          Log.Error(exception);
        }
      }
    }
    #endregion
  }
}
