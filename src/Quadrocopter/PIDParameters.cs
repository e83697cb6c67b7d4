/*
 * Stores proportional, integral and derivative gains for the yaw, pitch and roll axes, nine floats
 * in all, each starting at zero, and tells PropertyChanged listeners the property name whenever a
 * setter receives a new value. Gains can be set one at a time, or all together from three arrays
 * through the array constructor or SetParameters. Both routes pass every value through the
 * property setters, so each changed gain is announced the same way.
 */
using System.ComponentModel;

namespace IxsaTor.Quadrocopter
{
	public class PIDParameters : INotifyPropertyChanged
	{
		private float _yawPGain;

		public float YawPGain
		{
			get { return _yawPGain; }
			set 
			{
				// Equal values return early without an event; a NaN never compares equal, so
				// assigning NaN raises the event every time.
				if (value != _yawPGain)
				{
					_yawPGain = value;
					OnPropertyChanged(new PropertyChangedEventArgs("YawPGain"));
				}
			}
		}

		private float _yawIGain;

		public float YawIGain
		{
			get { return _yawIGain; }
			set
			{
				if (value != _yawIGain)
				{
					_yawIGain = value;
					OnPropertyChanged(new PropertyChangedEventArgs("YawIGain"));
				}
			}
		}

		private float _yawDGain;

		public float YawDGain
		{
			get { return _yawDGain; }
			set
			{
				if (value != _yawDGain)
				{
					_yawDGain = value;
					OnPropertyChanged(new PropertyChangedEventArgs("YawDGain"));
				}
			}
		}

		private float _pitchPGain;

		public float PitchPGain
		{
			get { return _pitchPGain; }
			set
			{
				if (value != _pitchPGain)
				{
					_pitchPGain = value;
					OnPropertyChanged(new PropertyChangedEventArgs("PitchPGain"));
				}
			}
		}

		private float _pitchIGain;

		public float PitchIGain
		{
			get { return _pitchIGain; }
			set
			{
				if (value != _pitchIGain)
				{
					_pitchIGain = value;
					OnPropertyChanged(new PropertyChangedEventArgs("PitchIGain"));
				}
			}
		}
		
		private float _pitchDGain;

		public float PitchDGain
		{
			get { return _pitchDGain; }
			set
			{
				if (value != _pitchDGain)
				{
					_pitchDGain = value;
					OnPropertyChanged(new PropertyChangedEventArgs("PitchDGain"));
				}
			}
		}

		private float _rollPGain;

		public float RollPGain
		{
			get { return _rollPGain; }
			set
			{
				if (value != _rollPGain)
				{
					_rollPGain = value;
					OnPropertyChanged(new PropertyChangedEventArgs("RollPGain"));
				}
			}
		}

		private float _rollIGain;

		public float RollIGain
		{
			get { return _rollIGain; }
			set
			{
				if (value != _rollIGain)
				{
					_rollIGain = value;
					OnPropertyChanged(new PropertyChangedEventArgs("RollIGain"));
				}
			}
		}

		private float _rollDGain;

		public float RollDGain
		{
			get { return _rollDGain; }
			set
			{
				if (value != _rollDGain)
				{
					_rollDGain = value;
					OnPropertyChanged(new PropertyChangedEventArgs("RollDGain"));
				}
			}
		}

		public PIDParameters() { }

		/// <summary>
		/// Delegates to SetParameters, so each gain that differs from zero raises its event during
		/// construction, though no handler can be attached yet.
		/// </summary>
		public PIDParameters(float[] yawGains, float[] pitchGains, float[] rollGains)
		{
			SetParameters(yawGains, pitchGains, rollGains);
		}

		/// <summary>
		/// Each array is read as [P, I, D], so yawGains {2, 0.1, 0.5} sets YawPGain 2, YawIGain 0.1
		/// and YawDGain 0.5. Each array needs at least three elements; extra ones are ignored. A
		/// shorter or null array throws partway, leaving earlier gains already assigned. Up to nine
		/// notifications fire, one per changed gain.
		/// </summary>
		public void SetParameters(float[] yawGains, float[] pitchGains, float[] rollGains)
		{
			YawPGain = yawGains[0];
			YawIGain = yawGains[1];
			YawDGain = yawGains[2];
			PitchPGain = pitchGains[0];
			PitchIGain = pitchGains[1];
			PitchDGain = pitchGains[2];
			RollPGain = rollGains[0];
			RollIGain = rollGains[1];
			RollDGain = rollGains[2];
		}

		/// <summary>
		/// Reads the event into a local first so a concurrent unsubscribe cannot null it between
		/// check and call.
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
