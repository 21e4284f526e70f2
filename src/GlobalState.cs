/*
 * Subscribes to soAutoOn, soCycleOn and doDryRun once, at construction, and re-raises each change
 * as its own event with GlobalState as sender. The properties read the current values, and any
 * nonzero value counts as on. A handler that touches controls must move to the UI thread itself.
 */
using System;
using DRAVEVIO.Robotics.Controllers;

namespace DRAVEVIO.Robotics.Processes.Dispense
{
	public enum CtrlOperatingMode
	{
		Auto,
		Manual
	}

	/// <summary>
	/// The controller's operating mode, program execution and dry run; each event is raised on
	/// whatever thread changed its controller signal.
	/// </summary>
	public class GlobalState
	{
		private Signal _autoOn;
		private Signal _cycleOn;
		private Signal _dryRun;

		public event EventHandler OperatingModeChanged;
		public event EventHandler ExecutionStatusChanged;
		public event EventHandler SimulatedChanged;

		public GlobalState(Controller controller)
		{
			_autoOn = controller.GetSignal("soAutoOn");
			_cycleOn = controller.GetSignal("soCycleOn");
			_dryRun = controller.GetSignal("doDryRun");
			_autoOn.Changed += new EventHandler(_autoOn_Changed);
			_cycleOn.Changed += new EventHandler(_cycleOn_Changed);
			_dryRun.Changed += new EventHandler(_dryRun_Changed);
		}

		public CtrlOperatingMode OperatingMode
		{
			// A value of 1, or any other nonzero value, gives Auto; 0 gives Manual.
			get { return _autoOn.Value != 0 ? CtrlOperatingMode.Auto : CtrlOperatingMode.Manual; }
		}

		public bool IsExecuting
		{
			get { return _cycleOn.Value != 0; }
		}

		public bool IsDry
		{
			get { return _dryRun.Value != 0; }
		}

		private void _autoOn_Changed(object sender, EventArgs e)
		{
			Raise(OperatingModeChanged, e);
		}

		private void _cycleOn_Changed(object sender, EventArgs e)
		{
			Raise(ExecutionStatusChanged, e);
		}

		private void _dryRun_Changed(object sender, EventArgs e)
		{
			Raise(SimulatedChanged, e);
		}

		/// <summary>
		/// The delegate comes in as an argument, so the null check and the call see the same
		/// delegate even if another thread detaches its handler in between.
		/// </summary>
		private void Raise(EventHandler handler, EventArgs e)
		{
			if (handler != null)
				handler(this, e);
		}
	}
}
