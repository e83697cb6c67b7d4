using System.ComponentModel;

namespace IxsaTor.Quadrocopter
{
	public class ControllValues : INotifyPropertyChanged
	{
		private float _speed = 0f;
		public float Speed
		{
			get { return _speed; }
			set
			{
				// Equal assignments raise no event. NaN never equals itself, so assigning NaN
				// raises PropertyChanged on every set.
				if (value != _speed)
				{
					_speed = value;
					PropertyChangedEventArgs e = new PropertyChangedEventArgs("Speed");
					this.OnPropertyChanged(e);
				}
			}
		}

		private float _yaw = 0f;
		public float Yaw
		{
			get { return _yaw; }
			set
			{
				if (value != _yaw)
				{
					_yaw = value;
					PropertyChangedEventArgs e = new PropertyChangedEventArgs("Yaw");
					this.OnPropertyChanged(e);
				}
			}
		}

		private float _pitch = 0f;
		public float Pitch
		{
			get { return _pitch; }
			set
			{
				if (value != _pitch)
				{
					_pitch = value;
					PropertyChangedEventArgs e = new PropertyChangedEventArgs("Pitch");
					this.OnPropertyChanged(e);
				}
			}
		}

		private float _roll;

		public float Roll
		{
			get { return _roll; }
			set
			{
				if (value != _roll)
				{
					_roll = value;
					PropertyChangedEventArgs e = new PropertyChangedEventArgs("Roll");
					this.OnPropertyChanged(e);
				}
			}
		}

		/// <summary>
		/// Copies the delegate first so a handler removed between the null check and the call
		/// cannot cause a NullReferenceException.
		/// </summary>
		protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler;
            handler = this.PropertyChanged;
            if ((handler != null))
            {
                handler(this, e);
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	}
}
