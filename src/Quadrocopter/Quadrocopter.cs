/*
 * Keeps the ground-side view of the quadrocopter. It opens the serial link, starts a manual
 * joystick controller, and queues outgoing packets for motor enable, PID parameters, PID requests
 * and steering values. Incoming readings arrive through the serial read buffer and are copied into
 * the attitude, motor, loop-time and PID fields, whose public setters always throw. Enable must
 * run before any of the send methods, because they all use the serial wrapper that Enable creates.
 * Steering packets are queued only while IsAvaliable is true, and Enable sets it only when the
 * port reports open.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using IxsaTor.Configuration.GroundControl;
using IxsaTor.Configuration.Quadrocopter;
using IxsaTor.Communication;

namespace IxsaTor.Quadrocopter
{
    /// <summary>
    /// Yaw, pitch and roll triple; the data of a YPR reading must be a boxed Angle, because it is
    /// unboxed directly to this type.
    /// </summary>
    public struct Angle
    {
        public Angle(float yaw, float pitch, float roll)
        {
            this.Yaw = yaw;
            this.Pitch = pitch;
            this.Roll = roll;
        }

        public float Yaw;
        public float Pitch;
        public float Roll;
    }

    class Quadrocopter
    {

        private Angle _ypr = new Angle();
        public Angle YPR
        {
            get { return _ypr; }
            set { throw new InvalidOperationException(); }
        }

        private float[] _esc = new float[4];
        /// <summary>
        /// Returns the internal array itself; each ESC reading replaces the array, so a reference
        /// taken earlier keeps the older values.
        /// </summary>
        public float[] ESC
        {
            get { return _esc; }
            set { throw new InvalidOperationException(); }
        }

        private UInt64 _looptime = 0;
        public UInt64 LoopTime
        {
            get { return this._looptime; }
            set { throw new InvalidOperationException(); }
        }

        private float[] _pidvalues = new float[3];
        public float[] PIDValues
        {
            get { return this._pidvalues; }
            set { throw new InvalidOperationException(); }
        }

        public Controller controller;

        //Verbindung
        public Boolean IsAvaliable;
        private SerialWrapper serial;

        public Quadrocopter()
        {
            this.IsAvaliable = false;
            

        }

        /// <summary>
        /// Verbindung wird geprüft, der COM-Port geöffnet und kommuniation freigegeben.
        /// </summary>
        public void Enable()
        {
            this.serial = new SerialWrapper();

            //Config
            this.serial.Open(ConfigurationManager.CurrentSerialConfig.Port, ConfigurationManager.CurrentSerialConfig.Baudrate);
            this.serial.ReadBuffer.CollectionChanged += this.ReadBuffer_CollectionChanged;
            //Config

            this.controller = new ManualController();
            // The controller starts before this object subscribes to its value changes, so changes
            // raised before the subscription are not handled.
            this.controller.startControlling();
            this.controller.Values.PropertyChanged += this.Values_PropertyChanged;

            if (serial.Opened)
            {
                this.IsAvaliable = true;
            }
            // Subscribing to the shared PID parameters makes any edit resend the full set; GetPID
            // then asks the device for its current values.
            QuadrocopterConfig.pidParameters.PropertyChanged += this.pidParameters_PropertyChanged;
            this.GetPID();
        }
        /// <summary>
        /// Beendet die Verbindung zum Quadrocopter.
        /// </summary>
        public void Disable()
        {
            this.DisableESCs();
            this.serial.Close();
            this.IsAvaliable = false;
            QuadrocopterConfig.pidParameters.PropertyChanged -= this.pidParameters_PropertyChanged;
        }
        public void EnableESCs()
        {
            this.serial.WriteQueue.Add(new SendData(SendDataType.ESCEnable, true));
        }
        public void DisableESCs()
        {
            this.serial.WriteQueue.Add(new SendData(SendDataType.ESCEnable, false));
        }
        public void SetPID(PIDParameters parameters)
        {
            // Each set of parameters is followed by a request for the device's PID values.
            this.serial.WriteQueue.Add(new SendData(SendDataType.PIDParameter, parameters));
            this.GetPID();
        }
        public void GetPID()
        {
            this.serial.WriteQueue.Add(new SendData(SendDataType.Request, ReadDataType.PIDParameter));
        }
        //Send Packet due to Change of Controller Values (i.e. steering quad)
        private void Values_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.IsAvaliable)
            {
                this.serial.WriteQueue.Add(new SendData(SendDataType.RC, this.controller.Values));
            }
        }
        //Send Pakege when Parameters changed
        private void pidParameters_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.SetPID(QuadrocopterConfig.pidParameters); //Whenever something is changed just resend everything
        }
        //Read from Buffer
        private void ReadBuffer_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (ReadData newItem in e.NewItems)
                {
                    // Data is cast according to Type, so a payload that does not match its type
                    // throws InvalidCastException; unknown types are skipped.
                    switch (newItem.Type)
                    {
                        case ReadDataType.YPR:
                            this._ypr = (Angle)newItem.Data;
                            break;
                        case ReadDataType.ESC:
                            this._esc = (float[])newItem.Data;
                            break;
                        case ReadDataType.LoopTime:
                            this._looptime = (UInt64)newItem.Data;
                            break;
                        case ReadDataType.PIDValues:
                            this._pidvalues = (float[])newItem.Data;
                            break;
                        default:
                            break;
                    }
                    // Every item seen here is removed from the read buffer after handling, whether
                    // its type is known or not, so readings do not pile up there.
                    this.serial.ReadBuffer.Remove(newItem);
                }
            }
        }
    }
}
