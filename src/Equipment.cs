/*
 * Names every controller signal from the prefix "Eq" + EqNo + "_": for EqNo 2 and NoOfGuns 3 that
 * gives aoEq2_F1, doEq2_Gun1 to doEq2_Gun3 and diEq2_Err, among the rest. The active signal is
 * subscribed and unsubscribed on its own, apart from the flow, gun and status signals, which go
 * together.
 */
using System.Collections;
using DRAVEVIO.Robotics.Controllers;

namespace DRAVEVIO.Robotics.Processes.Dispense
{
	/// <summary>
	/// The controller signals of one dispense equipment N: aoEqN_F1, aoEqN_F2, doEqN_Gun1 to
	/// doEqN_Gun(NoOfGuns), diEqN_Err, diEqN_Spd and doEqN_Active. Only while they are subscribed do
	/// the controller's changes reach their events.
	/// </summary>
	public class Equipment
	{
		private int _eqNo;
		private ArrayList _flowSignals = new ArrayList();
		private ArrayList _gunSignals = new ArrayList();
		private ArrayList _statusSignals = new ArrayList();
		private ActiveSignal _activeSignal;

		public Equipment(Controller controller, GuiConfig_Equipment guiCfg)
		{
			_eqNo = guiCfg.EqNo;
			string eq = "Eq" + _eqNo + "_";
			// GetSignal throws ArgumentException for a name the controller lacks, so a configured
			// equipment or gun count without matching signals stops construction.
			_flowSignals.Add(new FlowSignal(controller.GetSignal("ao" + eq + "F1")));
			_flowSignals.Add(new FlowSignal(controller.GetSignal("ao" + eq + "F2")));
			// A NoOfGuns of zero or less adds no gun signals.
			for (int gunNo = 1; gunNo <= guiCfg.NoOfGuns; gunNo++)
			{
				_gunSignals.Add(new GunSignal(controller.GetSignal("do" + eq + "Gun" + gunNo)));
			}
			// StatusSignals index 0 is Err and index 1 is Spd.
			_statusSignals.Add(new StatusSignal(controller.GetSignal("di" + eq + "Err")));
			_statusSignals.Add(new StatusSignal(controller.GetSignal("di" + eq + "Spd")));
			_activeSignal = new ActiveSignal(controller.GetSignal("do" + eq + "Active"));
		}

		public int EqNo
		{
			get { return _eqNo; }
		}

		public ArrayList FlowSignals
		{
			get { return _flowSignals; }
		}

		/// <summary>
		/// Gun k is at index k - 1.
		/// </summary>
		public ArrayList GunSignals
		{
			get { return _gunSignals; }
		}

		public ArrayList StatusSignals
		{
			get { return _statusSignals; }
		}

		public ActiveSignal ActiveSignal
		{
			get { return _activeSignal; }
		}

		public void SubscribeEquipmentSignalsExceptActive()
		{
			foreach (DispenseSignal signal in SignalsExceptActive())
			{
				signal.Subscribe();
			}
		}

		public void UnSubscribeEquipmentSignalsExceptActive()
		{
			foreach (DispenseSignal signal in SignalsExceptActive())
			{
				signal.UnSubscribe();
			}
		}

		public void SubscribeActiveSig()
		{
			_activeSignal.Subscribe();
		}

		public void UnSubscribeActiveSig()
		{
			_activeSignal.UnSubscribe();
		}

		private ArrayList SignalsExceptActive()
		{
			// A fresh list is built on each call, so looping over it cannot change the stored
			// lists.
			ArrayList signals = new ArrayList(_flowSignals);
			signals.AddRange(_gunSignals);
			signals.AddRange(_statusSignals);
			return signals;
		}
	}
}
