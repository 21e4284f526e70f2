using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using MainMenu = DRAVEVIO.Robotics.Tps.Windows.Forms.MainMenu;
using MenuItem = DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;

namespace DRAVEVIO.Robotics.Processes.Dispense
{
	/// <summary>
	/// Screen showing live gun, flow and status signals for one equipment unit at a time; the
	/// chosen unit and the auto-appearance flag are static, so they outlive this instance and are
	/// restored when the screen is opened again.
	/// </summary>
	public class DispenseViewProcess : DispenseMasterDialog
	{
		private DispenseStatusSignals _dispenseStatusSignals;
		private DispenseGun _dispenseGun;
		private DispenseFlow _dispenseFlow;

		// Static variable used to determine whether the View process is auto or manual appearance
		// This variable has a public Get property named AutoAppearance defined below
		private static bool _autoAppearance = false;

		private MainMenu _mainMenu;
		private MenuItem _miView;
		private MenuItem _miEq1;
		private MenuItem _miEq2;
		private MenuItem _miEq3;
		private MenuItem _miEq4;

		private TpsLabel _lblEquipment;
		private TpsLabel _lblEquipmentValue;

		// Static variable used to determine the currently selected equipment, initalized to 1 and updated when a number is clicked
		// This variable has a public Get property named SelectedEquipment defined below
		private static int _selectedEq;

		// The signals for the currently selected equipment, updated when a number is clicked
		// This variable has a public Get property named CurrentEquipment defined below
		private static Equipment _curEquipment;

		// The number of equipments according to system configuration
		private int _noOfEqsInSystem;
		private bool _isSubscribing;

		public static int SelectedEquipment
		{
			get { return _selectedEq; }
		}
		public static Equipment CurrentEquipment
		{
			get { return _curEquipment; }
		}
		public static bool AutoAppearance
		{
			get { return _autoAppearance; }
		}

		// Constructor
		public DispenseViewProcess(DispenseSystem dpSys, TpsResourceManager tpsRm, CtrlOperatingMode opMode) : base(dpSys, tpsRm)
		{
			Text = _tpsRm.GetString("OPTGLD_PROCESS_TXT_CAPTION_LOAD");
            Cursor.Current = Cursors.WaitCursor;
            Cursor.Show();
			_dispenseSystem = dpSys;
			_noOfEqsInSystem = _dispenseSystem.NoOfEqs;
			_tpsRm = tpsRm;

			if (opMode.Equals(CtrlOperatingMode.Auto) || _dispenseSystem.GlobalState.IsExecuting)
			{
				_autoAppearance = true;
			}
			else
			{
				_autoAppearance = false;
			}

			// Always select the equipment 1 and dispaly its signal values when we entered the View procss first time.
			// Orelse when we entered the View process second time after clicking red X icon on the 3D view window ,
			// select the existing equipment and display its signal values whom we chose in the first time execution of this process
			if (_selectedEq == 0 || _curEquipment.GunSignals == null)
			{
				_selectedEq = 1;
				// Equipment number N maps to index N-1 in Equipments; number 1 is index 0.
				_curEquipment = (Equipment)_dispenseSystem.Equipments[0];
			}
            
            InitializeComponent();

			// if dispense system is already ready, then subscribe to signals
			if (_dispenseSystem.Ready)
			{
				Subscribe();
			}
			else
			{
				// Until the system is ready no signals are subscribed; RefreshGUIonReadyChanged
				// finishes setup once ReadyChanged fires.
				_dispenseSystem.ReadyChanged += new EventHandler(_dispenseSystem_ReadyChanged);
			}
		}
		private void _dispenseSystem_ReadyChanged(object sender, System.EventArgs e)
		{
			// ReadyChanged may be raised off the UI thread, so the work is marshalled with Invoke
			// before controls are touched.
			Invoke(new EventHandler(RefreshGUIonReadyChanged), new object[] { sender, e });
		}
		private void RefreshGUIonReadyChanged(object sender, System.EventArgs e)
		{
            Cursor.Current = Cursors.Default;
            Cursor.Hide();
			// _isSubscribing keeps a second ReadyChanged from building the controls and attaching
			// handlers twice.
			if (_dispenseSystem.Ready && !_isSubscribing)
			{
				try
				{
					// InitializeComponent runs here as well as in the constructor, so controls and
					// menu items are created again; the first ones are disposed, which also takes
					// them out of MainPanel so they do not cover the new ones.
					MainMenu firstMenu = _mainMenu;
					while (MainPanel.Controls.Count > 0)
						MainPanel.Controls[0].Dispose();
					InitializeComponent();
					// Disposed only now, once the close item has moved to the new menu.
					firstMenu.Dispose();
					Subscribe();
					DisplaySignals();
					// Only the current equipment is activated in the controller; the handlers from
					// Subscribe cover every equipment, but only the active one produces updates.
					ActivateEquipmentsSubscriptionsInController();
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Builds the labels, the three signal controls and the equipment menu; items 2 to 4 exist
		/// only when NoOfEqs is above 1, 2 and 3, so they stay null otherwise.
		/// </summary>
		private void InitializeComponent()
		{
			// Display a title in caption bar of MasterDialog
			Text = _tpsRm.GetString("OPTGLD_PROCESS_TXT_CAPTION");

			// Set the preferred size of MasterDialog to 640x390
			Size = new Size(640, 390);

			// Create the label to display selected equipment
			_lblEquipment = new TpsLabel();
			_lblEquipment.Text = _tpsRm.GetString("OPTGLD_PROCESS_TXT_EQ");
			_lblEquipment.Font = TpsFont.Font11b;
			_lblEquipment.Size = new Size(140, 24);
			_lblEquipment.Location = new Point(15, 10);

			// Create the label to display the selected equipment value
			_lblEquipmentValue = new TpsLabel();
			_lblEquipmentValue.Text = _dispenseSystem.GetCustomizedEquipmentName(_selectedEq);
			_lblEquipmentValue.Font = TpsFont.Font11b;
			_lblEquipmentValue.Size = new Size(460, 24);
			_lblEquipmentValue.Location = new Point(160, 10);

			// Create the user control DispenseGun
			_dispenseGun = new DispenseGun(_tpsRm, _dispenseSystem);
			_dispenseGun.Size = new Size(288, 216);
			_dispenseGun.Location = new Point(0, 33);

			// Create the user control DispenseStatusSignals
			_dispenseStatusSignals = new DispenseStatusSignals(_tpsRm, _dispenseSystem);
			_dispenseStatusSignals.Size = new Size(640, 82);
			_dispenseStatusSignals.Location = new Point(0, 243);

			// Create the user control DispenseFlow
			_dispenseFlow = new DispenseFlow(_tpsRm, _dispenseSystem);
			_dispenseFlow.Size = new Size(359, 216);
			_dispenseFlow.Location = new Point(280, 33);

			// MasterDialog menu 
			_mainMenu = new MainMenu();

			// Sub menu for list of equipments
			_miView = new MenuItem();
			_miView.Text = _tpsRm.GetString("OPTGLD_PROCESS_CMD_EQUIPMENT");
			_miView.DockToRight = true;
			_mainMenu.MenuItems.Add(_miView);

			_miEq1 = new MenuItem();
			_miEq1.Text = _dispenseSystem.GetCustomizedEquipmentName(1);
			_miEq1.Click += new System.EventHandler(this._miEq1To4_Click);
			_miView.MenuItems.Add(_miEq1);

			if (_noOfEqsInSystem > 1)
			{
				_miEq2 = new MenuItem();
				_miEq2.Text = _dispenseSystem.GetCustomizedEquipmentName(2);
				_miEq2.Click += new System.EventHandler(this._miEq1To4_Click);
				_miView.MenuItems.Add(_miEq2);
			}
			if (_noOfEqsInSystem > 2)
			{
				_miEq3 = new MenuItem();
				_miEq3.Text = _dispenseSystem.GetCustomizedEquipmentName(3);
				_miEq3.Click += new System.EventHandler(this._miEq1To4_Click);
				_miView.MenuItems.Add(_miEq3);
			}
			if (_noOfEqsInSystem > 3)
			{
				_miEq4 = new MenuItem();
				_miEq4.Text = _dispenseSystem.GetCustomizedEquipmentName(4);
				_miEq4.Click += new System.EventHandler(this._miEq1To4_Click);
				_miView.MenuItems.Add(_miEq4);
			}

			// Menu for selecting a equipment
			if (_noOfEqsInSystem == 1)
			{
				_miEq1.Checked = true;
			}
			else
			{
				switch (_selectedEq)
				{
					case 1:
						_miEq1.Checked = true;
						break;
					case 2:
						_miEq2.Checked = true;
						break;
					case 3:
						_miEq3.Checked = true;
						break;
					case 4:
						_miEq4.Checked = true;
						break;
				}
			}


			// Display the menu
			Menu = _mainMenu;

			// Enable cancel button for return to master details window
			CancelItemEnabled = true;

			// Cancel button text
			CancelItem.Text = _tpsRm.GetString("OPTGLD_COMMON_TXT_CLOSE");

			// Add user controls in MasterDetails window
			MainPanel.Controls.Add(_dispenseGun);
			MainPanel.Controls.Add(_dispenseFlow);
			MainPanel.Controls.Add(_dispenseStatusSignals);
			MainPanel.Controls.Add(_lblEquipment);
			MainPanel.Controls.Add(_lblEquipmentValue);

			// Display on the window
			Invalidate();
		}

		// User defined method which subscribes the dispense global state and equipments signals.
		private void Subscribe()
		{
			// Guards against attaching the same handlers twice, which would make each signal
			// change redraw twice.
			if (!_isSubscribing)
			{
				// subscribe to global state signals
				_dispenseSystem.GlobalState.OperatingModeChanged += new System.EventHandler(on_OperatingModeChanged);
				_dispenseSystem.GlobalState.ExecutionStatusChanged += new System.EventHandler(on_ExecutionStatusChanged);

				// subscribe to simulation change
				_dispenseSystem.GlobalState.SimulatedChanged += new System.EventHandler(on_SimulatedChanged);

				// Display dry run picture if dry run is activated
				_picDPdrymode.Visible = _dispenseSystem.GlobalState.IsDry;

				//subscribe to equipment based signals
				foreach (Equipment equipment in _dispenseSystem.Equipments)
				{
					foreach (FlowSignal flowSignal in equipment.FlowSignals)
					{
						flowSignal.FlowSignalChanged += new System.EventHandler(f_FlowSignalChanged);
					}
					foreach (GunSignal gunSignal in equipment.GunSignals)
					{
						gunSignal.GunSignalChanged += new System.EventHandler(g_GunSignalChanged);
					}

					foreach (StatusSignal statusSignal in equipment.StatusSignals)
					{
						statusSignal.StatusSignalChanged += new System.EventHandler(s_StatusSignalChanged);
					}
					equipment.ActiveSignal.ActiveSignalChanged += new System.EventHandler(ActiveSignal_ActiveSignalChanged);
				}
				// Set last, so an exception part-way leaves the flag false and UnSubscribe skips
				// detaching.
				_isSubscribing = true;
			}
		}

		// User defined method which unsubscribes the dispense global state and equipments signals.
		private void UnSubscribe()
		{
			// ReadyChanged is detached whether or not the screen was subscribed, so a screen that
			// was never ready gets no ReadyChanged after it is closed.
			_dispenseSystem.ReadyChanged -= new System.EventHandler(_dispenseSystem_ReadyChanged);
			if (_isSubscribing)
			{
				// Removing a newly built delegate works because delegate equality compares target
				// and method, so it matches the one added in Subscribe.
				_dispenseSystem.GlobalState.OperatingModeChanged -= new System.EventHandler(on_OperatingModeChanged);
				_dispenseSystem.GlobalState.ExecutionStatusChanged -= new System.EventHandler(on_ExecutionStatusChanged);
				_dispenseSystem.GlobalState.SimulatedChanged -= new System.EventHandler(on_SimulatedChanged);

				foreach (Equipment equipment in _dispenseSystem.Equipments)
				{
					foreach (FlowSignal flowSignal in equipment.FlowSignals)
					{
						flowSignal.FlowSignalChanged
							-= new System.EventHandler(f_FlowSignalChanged);
					}
					foreach (GunSignal gunSignal in equipment.GunSignals)
					{
						gunSignal.GunSignalChanged -= new System.EventHandler(g_GunSignalChanged);
					}
					foreach (StatusSignal statusSignal in equipment.StatusSignals)
					{
						statusSignal.StatusSignalChanged -= new System.EventHandler(s_StatusSignalChanged);
					}
					equipment.ActiveSignal.ActiveSignalChanged -= new System.EventHandler(ActiveSignal_ActiveSignalChanged);
				}
				_isSubscribing = false;
			}
		}

		/// <summary>
		///  Event handler, called when a network action for execution changed
		/// </summary>
		private void on_ExecutionStatusChanged(object sender, System.EventArgs e)
		{
			// Both mode events share UpdateModeAppearance; Invoke runs it on the UI thread.
			Invoke(new EventHandler(UpdateModeAppearance), new object[] { sender, e });
		}

		/// <summary>
		/// Event handler, called when a network action for operating mode changed
		/// </summary>
		private void on_OperatingModeChanged(object sender, System.EventArgs e)
		{
			Invoke(new EventHandler(UpdateModeAppearance), new object[] { sender, e });
		}

		/// <summary>
		/// Update the View process appearance when a operating mode or execution status changed
		/// </summary>
		private void UpdateModeAppearance(object sender, System.EventArgs e)
		{
			try
			{
				// Same rule as in the constructor: Auto mode or a running program gives the auto
				// appearance.
				if (_dispenseSystem.GlobalState.OperatingMode.Equals(CtrlOperatingMode.Auto) || _dispenseSystem.GlobalState.IsExecuting)
				{
					_autoAppearance = true;
				}
				else
				{
					_autoAppearance = false;
				}

				// Each control reads the static AutoAppearance, so the flag must be set before
				// these calls.
				_dispenseGun.ShiftModeAppearance();
				_dispenseFlow.ShiftModeAppearance();
				_dispenseStatusSignals.ShiftModeAppearance();

				// Values are shown again after the look changes so the new layout shows current
				// signals.
				_dispenseFlow.ShowFlowValues();
				_dispenseGun.ShowGunValues();
				_dispenseStatusSignals.ShowStatusValues();
				Invalidate();
			}
			catch (Exception)
			{
				// if not in AUTO mode, display error message
				if (!_autoAppearance)
				{
					GTPUMessageBox.Show(this, null,
						_tpsRm.GetString("OPTGLD_MSGBOX_TXT_MODECHANGEERROR"),
						_tpsRm.GetString("OPTGLD_MSGBOX_CAPTION_UNEXPECTED"),
						System.Windows.Forms.MessageBoxIcon.Error, MessageBoxButtons.OK);
				}
			}
		}

		/// <summary>
		///  Event handler, called when dispense system is changed from file to controller or back
		/// </summary>
		private void on_SimulatedChanged(object sender, System.EventArgs e)
		{
			Invoke(new EventHandler(_invoke_SimulatedChanged), new object[] { sender, e });
		}
		private void _invoke_SimulatedChanged(object sender, System.EventArgs e)
		{
			// Display dry run picture if dry run is activated
			_picDPdrymode.Visible = _dispenseSystem.GlobalState.IsDry;
		}

		/// <summary>
		///  Event handler, called when one of the Equipments menu items is clicked (when system has more equipments)
		/// </summary>
		private void _miEq1To4_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Kept to skip controller resubscription when the unit already shown is clicked
				// again.
				int prevSelectedEq = _selectedEq;
				// Get the equipment name from the clicked menu item and display it in left top corner
				if (sender == _miEq1)
				{
					_lblEquipmentValue.Text = _dispenseSystem.GetCustomizedEquipmentName(1);
					_selectedEq = 1;
					_miEq1.Checked = true;
					if (_miEq2 != null)
						_miEq2.Checked = false;
					if (_miEq3 != null)
						_miEq3.Checked = false;
					if (_miEq4 != null)
						_miEq4.Checked = false;
				}
				else if (sender == _miEq2)
				{
					_lblEquipmentValue.Text = _dispenseSystem.GetCustomizedEquipmentName(2);
					_selectedEq = 2;
					// _miEq1 always exists; items below the clicked one exist because the clicked
					// item was created, so only higher ones need null checks.
					_miEq1.Checked = false;
					_miEq2.Checked = true;
					if (_miEq3 != null)
						_miEq3.Checked = false;
					if (_miEq4 != null)
						_miEq4.Checked = false;
				}
				else if (sender == _miEq3)
				{
					_lblEquipmentValue.Text = _dispenseSystem.GetCustomizedEquipmentName(3);
					_selectedEq = 3;
					_miEq1.Checked = false;
					_miEq2.Checked = false;
					_miEq3.Checked = true;
					if (_miEq4 != null)
						_miEq4.Checked = false;
				}
				else if (sender == _miEq4)
				{
					_lblEquipmentValue.Text = _dispenseSystem.GetCustomizedEquipmentName(4);
					_selectedEq = 4;
					_miEq1.Checked = false;
					_miEq2.Checked = false;
					_miEq3.Checked = false;
					_miEq4.Checked = true;
				}

				// Update the signal values of flow, meter and const group boxes
				if (prevSelectedEq != _selectedEq)
				{
					// The old unit is deactivated before _curEquipment is replaced; swapping these
					// would leave the previous unit's signals subscribed in the controller.
					DeActivateEquipmentsSubscriptionsInController();
					//Select signals of the one who customer has selected
					switch (_selectedEq)
					{
						// Menu number N selects Equipments[N-1], e.g. item 3 selects index 2.
						case 1:
							_curEquipment = (Equipment)_dispenseSystem.Equipments[0];
							break;
						case 2:
							_curEquipment = (Equipment)_dispenseSystem.Equipments[1];
							break;
						case 3:
							_curEquipment = (Equipment)_dispenseSystem.Equipments[2];
							break;
						case 4:
							_curEquipment = (Equipment)_dispenseSystem.Equipments[3];
							break;
					}
					ActivateEquipmentsSubscriptionsInController();
					_dispenseFlow.ShowFlowValues();
					_dispenseGun.ShowGunValues();
					_dispenseStatusSignals.ShowStatusValues();
				}
			}
			catch (Exception exc)
			{
				GTPUMessageBox.Show(this, null,
					String.Format(_tpsRm.GetString("OPTGLD_MSGBOX_TXT_EQUIPCHANGEERROR"), exc.ToString()),
					_tpsRm.GetString("OPTGLD_MSGBOX_CAPTION_UNEXPECTED"),
					System.Windows.Forms.MessageBoxIcon.Error, MessageBoxButtons.OK);
			}
		}

		// Event handler, called when any kind of flow signal is changed
		private void f_FlowSignalChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Invoke passes the signal as sender so the UI-thread update can read its name and
				// value.
				Invoke(new EventHandler(_FlowSignalUpdate), new Object[] { sender, e });
			}
			catch (Exception)
			{
				// Failures in Invoke, e.g. after the form is disposed, are shown as a message box
				// rather than left to escape the signal event.
				GTPUMessageBox.Show(this, null,
					_tpsRm.GetString("OPTGLD_MSGBOX_TXT_FLOWSIGNALCHANGEERROR"),
					_tpsRm.GetString("OPTGLD_MSGBOX_CAPTION_UNEXPECTED"),
					System.Windows.Forms.MessageBoxIcon.Error, MessageBoxButtons.OK);
			}
		}

		// Rerender the GUI with updated flow signal values
		private void _FlowSignalUpdate(object sender, System.EventArgs e)
		{
			FlowSignal flowSignal = (FlowSignal)sender;

			// Update shows the default name of the signal and not on its customized name
			_dispenseFlow.UpdateVoltMeter(flowSignal.DefaultName, flowSignal.Value);
		}

		// Event handler, called when any kind of gun signal is changed
		private void g_GunSignalChanged(object sender, System.EventArgs e)
		{
			try
			{
				Invoke(new EventHandler(_GunSignalUpdate), new Object[] { sender, e });
			}
			catch (Exception)
			{
				GTPUMessageBox.Show(this, null,
					_tpsRm.GetString("OPTGLD_MSGBOX_TXT_GUNSIGNALCHANGEERROR"),
					_tpsRm.GetString("OPTGLD_MSGBOX_CAPTION_UNEXPECTED"),
					System.Windows.Forms.MessageBoxIcon.Error, MessageBoxButtons.OK);
			}
		}
		//		 Rerender the GUI with updated gun signal values
		private void _GunSignalUpdate(object sender, System.EventArgs e)
		{
			GunSignal gunSignal = (GunSignal)sender;

			// Update shows the default name of the signal and not on its customized name
			_dispenseGun.UpdateGunValue(gunSignal.DefaultName, gunSignal.Value);
		}

		// Event handler, called when any kind of status signal is changed
		private void s_StatusSignalChanged(object sender, System.EventArgs e)
		{
			try
			{
				Invoke(new EventHandler(_StatusSignalUpdate), new Object[] { sender, e });
			}
			catch (Exception)
			{
				GTPUMessageBox.Show(this, null,
					_tpsRm.GetString("OPTGLD_MSGBOX_TXT_STATUSSIGNALCHANGEERROR"),
					_tpsRm.GetString("OPTGLD_MSGBOX_CAPTION_UNEXPECTED"),
					MessageBoxIcon.Error, MessageBoxButtons.OK);
			}
		}

		// Rerender the GUI with updated state signal values.
		private void _StatusSignalUpdate(object sender, System.EventArgs e)
		{
			StatusSignal stsSignal = (StatusSignal)sender;

			// Update shows the default name of the signal and not on its customized name
			_dispenseStatusSignals.UpdateStatusSignalValue(stsSignal.DefaultName, stsSignal.Value);
		}

		// Occurs when the Process has detected any change in the bool state of an Active Signal
		private void ActiveSignal_ActiveSignalChanged(object sender, System.EventArgs e)
		{
			try
			{
				Invoke(new EventHandler(_ActiveSignalUpdate), new Object[] { sender, e });
			}
			catch (Exception)
			{
				// Active-signal errors reuse the status-signal error text.
				GTPUMessageBox.Show(this, null,
					_tpsRm.GetString("OPTGLD_MSGBOX_TXT_STATUSSIGNALCHANGEERROR"),
					_tpsRm.GetString("OPTGLD_MSGBOX_CAPTION_UNEXPECTED"),
					System.Windows.Forms.MessageBoxIcon.Error, MessageBoxButtons.OK);
			}
		}

		// Rerender the GUI with updated active signal value.
		private void _ActiveSignalUpdate(object sender, System.EventArgs e)
		{
			ActiveSignal activeSignal = (ActiveSignal)sender;

			// Only the value is passed; the status control has a single active indicator.
			_dispenseStatusSignals.UpdateActiveSignalValue(activeSignal.Value);
		}

		/// <summary>
		/// A View method to Display all the signals (Static signal display)
		/// </summary>
		public void DisplaySignals()
		{
			// Shows every current value at once, for use before signal events start arriving.
			_dispenseFlow.DisplayFlowSignalValues();
			_dispenseGun.DisplayGunSignalValues();
			_dispenseStatusSignals.ShowStatusValues();  // Display all signal values for selected Equipment
		}
		/// <summary>
		/// Subscribes all signals for an equipment( Signal based View Update)
		/// </summary>
		public void ActivateEquipmentsSubscriptionsInController()
		{
			// The two subscribe calls cover all signals, so each ActiveSignal is handled
			// separately from the rest.
			_curEquipment.SubscribeEquipmentSignalsExceptActive();
			_curEquipment.SubscribeActiveSig();
		}
		/// <summary>
		/// Un Subscribes all signals for an equipment( Signal based View Update)
		/// </summary>
		public void DeActivateEquipmentsSubscriptionsInController()
		{
			_curEquipment.UnSubscribeEquipmentSignalsExceptActive();
			_curEquipment.UnSubscribeActiveSig();
		}

		protected override void Dispose(bool disposing)
		{
			// IsDisposed keeps a repeated Dispose from unsubscribing and releasing the controls
			// again.
			if (!IsDisposed)
			{
				if (disposing)
				{
					// Handlers are detached first so signal events no longer reach this form or
					// its disposed controls.
					UnSubscribe();

					if (_dispenseFlow != null)
					{
						_dispenseFlow.Dispose();
						_dispenseFlow = null;
					}
					if (_dispenseStatusSignals != null)
					{
						_dispenseStatusSignals.Dispose();
						_dispenseStatusSignals = null;
					}
					if (_dispenseGun != null)
					{
						_dispenseGun.Dispose();
						_dispenseGun = null;
					}
				}
				// Runs for both disposing and finalizer paths, but only once per instance.
				base.Dispose(disposing);
			}
		}
	} // End of class 
} // End of namespace
