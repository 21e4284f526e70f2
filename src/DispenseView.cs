/*
 * Builds the resource manager and dispense system once per controller, and each Activate opens a
 * new process screen in the current operating mode. Its equipment signals are subscribed at once
 * only if the system is already ready, and are unsubscribed when that screen closes.
 */
using System;
using System.IO;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Tps.Resources;

namespace DRAVEVIO.Robotics.Processes.Dispense
{
	/// <summary>
	/// Where the pendant host starts the dispense process screen: the dispense system of the
	/// controller, configured by DispenseConfig.xml beside this assembly.
	/// </summary>
	public class DispenseView
	{
		private DispenseSystem _dispenseSystem;
		private TpsResourceManager _tpsRm;

		public DispenseView(Controller controller)
		{
			_tpsRm = new TpsResourceManager("DRAVEVIO.Robotics.Processes.Dispense.Resources.Strings", typeof(DispenseView).Assembly);
			// The configuration file is looked for in the directory of this assembly, not the
			// working directory.
			string configFile = Path.Combine(Path.GetDirectoryName(typeof(DispenseView).Assembly.Location), "DispenseConfig.xml");
			_dispenseSystem = new DispenseSystem(controller, configFile);
		}

		public DispenseViewProcess Activate()
		{
			DispenseViewProcess view = new DispenseViewProcess(_dispenseSystem, _tpsRm, _dispenseSystem.GlobalState.OperatingMode);
			if (_dispenseSystem.Ready)
			{
				view.ActivateEquipmentsSubscriptionsInController();
			}
			view.Closed += new EventHandler(view_Closed);
			return view;
		}

		private void view_Closed(object sender, EventArgs e)
		{
			((DispenseViewProcess)sender).DeActivateEquipmentsSubscriptionsInController();
		}
	}
}
