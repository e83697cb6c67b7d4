/*
 * Holds four flight control inputs (Speed, Yaw, Pitch and Roll) as floats that start at zero, and
 * raises PropertyChanged with the property's name only when a setter gets a value different from
 * the stored one, so setting an unchanged value notifies no one.
 */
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
				if (value != _speed)
				{
					_speed = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Speed"));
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
					this.OnPropertyChanged(new PropertyChangedEventArgs("Yaw"));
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
					this.OnPropertyChanged(new PropertyChangedEventArgs("Pitch"));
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
					this.OnPropertyChanged(new PropertyChangedEventArgs("Roll"));
				}
			}
		}

		/// <summary>
		/// Copies the event delegate to a local before the null check, so a handler removed by
		/// another thread between the check and the call cannot cause a null invocation.
		/// </summary>
		protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
	}
}
