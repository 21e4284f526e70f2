// Stand-in for the robot controller (DRAVEVIO.Robotics.Controllers), a device: its signals are read
// from a state file, one a line "NAME MIN MAX VALUE [readonly]", '#' starting a comment.
using System;
using System.Collections;
using System.Globalization;
using System.IO;

namespace DRAVEVIO.Robotics.Controllers
{
	public class Controller
	{
		private Hashtable _signals = new Hashtable();

		public Controller(string stateFile)
		{
			foreach (string line in File.ReadAllLines(stateFile))
			{
				string[] parts = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 0)
					continue;
				Signal signal = new Signal(parts[0], Parse(parts[1]), Parse(parts[2]), parts.Length > 4 && parts[4] == "readonly");
				signal.Value = Parse(parts[3]);
				_signals[signal.Name] = signal;
			}
		}

		public Signal GetSignal(string name)
		{
			Signal signal = (Signal)_signals[name];
			if (signal == null)
				throw new ArgumentException("No signal named " + name, "name");
			return signal;
		}

		private static float Parse(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}
	}

	public class Signal
	{
		private string _name;
		private float _minValue;
		private float _maxValue;
		private bool _readOnly;
		private float _value;

		public event EventHandler Changed;

		public Signal(string name, float minValue, float maxValue, bool readOnly)
		{
			_name = name;
			_minValue = minValue;
			_maxValue = maxValue;
			_readOnly = readOnly;
		}

		public string Name
		{
			get { return _name; }
		}

		public float MinValue
		{
			get { return _minValue; }
		}

		public float MaxValue
		{
			get { return _maxValue; }
		}

		/// <summary>
		/// Set by the controller side; raises Changed, on the setting thread, when the value changes.
		/// </summary>
		public float Value
		{
			get { return _value; }
			set
			{
				if (_value != value)
				{
					_value = value;
					EventHandler handler = Changed;
					if (handler != null)
						handler(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// The pendant's write: refused for a readonly signal (access denied, 0xc0048415) and for a
		/// value outside MinValue..MaxValue.
		/// </summary>
		public void Write(float value)
		{
			if (_readOnly)
				throw new InvalidOperationException("Access denied (0xc0048415): " + _name + " is read-only");
			if (value < _minValue || value > _maxValue)
				throw new ArgumentOutOfRangeException("value", value, _name + " takes " + _minValue + ".." + _maxValue);
			Value = value;
		}
	}
}
