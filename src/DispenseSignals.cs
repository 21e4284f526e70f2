/*
 * Each of the four subclasses wraps one controller Signal and re-raises its Changed as its own
 * event, with itself as sender, but only between Subscribe and UnSubscribe. The handler runs on
 * whichever thread set the controller value. Reads go straight to the controller signal, and
 * WriteToController hands the value to Signal.Write.
 */
using System;
using DRAVEVIO.Robotics.Controllers;

namespace DRAVEVIO.Robotics.Processes.Dispense
{
	/// <summary>
	/// What the four kinds of dispense signal share: one controller signal, known by its default
	/// name, whose changes are passed on only while it is subscribed.
	/// </summary>
	public abstract class DispenseSignal
	{
		private Signal _signal;

		protected DispenseSignal(Signal signal)
		{
			_signal = signal;
		}

		public string DefaultName
		{
			get { return _signal.Name; }
		}

		public float Value
		{
			get { return _signal.Value; }
		}

		protected Signal ControllerSignal
		{
			get { return _signal; }
		}

		/// <summary>
		/// Signal.Write throws for a readonly signal or for a value outside MinValue..MaxValue, so
		/// the caller must catch; a value equal to the current one raises no change.
		/// </summary>
		public void WriteToController(float newValue)
		{
			_signal.Write(newValue);
		}

		// A signal subscribed again is still subscribed once, so one UnSubscribe always ends it.
		internal void Subscribe()
		{
			UnSubscribe();
			_signal.Changed += new EventHandler(_signal_Changed);
		}

		internal void UnSubscribe()
		{
			// Removing a handler that was never added does nothing, and a new delegate for the
			// same method and instance equals the one added earlier, so this detaches it.
			_signal.Changed -= new EventHandler(_signal_Changed);
		}

		private void _signal_Changed(object sender, EventArgs e)
		{
			OnSignalChanged(e);
		}

		protected abstract void OnSignalChanged(EventArgs e);

		protected void Raise(EventHandler handler, EventArgs e)
		{
			// Null when nothing is attached to the subclass's event; the handler comes in as an
			// argument, so the check and the call use one delegate.
			if (handler != null)
				handler(this, e);
		}
	}

	public class FlowSignal : DispenseSignal
	{
		public event EventHandler FlowSignalChanged;

		public FlowSignal(Signal signal) : base(signal)
		{
		}

		public float MinValue
		{
			get { return ControllerSignal.MinValue; }
		}

		public float MaxValue
		{
			get { return ControllerSignal.MaxValue; }
		}

		protected override void OnSignalChanged(EventArgs e)
		{
			Raise(FlowSignalChanged, e);
		}
	}

	public class GunSignal : DispenseSignal
	{
		public event EventHandler GunSignalChanged;

		public GunSignal(Signal signal) : base(signal)
		{
		}

		protected override void OnSignalChanged(EventArgs e)
		{
			Raise(GunSignalChanged, e);
		}
	}

	public class StatusSignal : DispenseSignal
	{
		public event EventHandler StatusSignalChanged;

		public StatusSignal(Signal signal) : base(signal)
		{
		}

		protected override void OnSignalChanged(EventArgs e)
		{
			Raise(StatusSignalChanged, e);
		}
	}

	public class ActiveSignal : DispenseSignal
	{
		public event EventHandler ActiveSignalChanged;

		public ActiveSignal(Signal signal) : base(signal)
		{
		}

		protected override void OnSignalChanged(EventArgs e)
		{
			Raise(ActiveSignalChanged, e);
		}
	}
}
