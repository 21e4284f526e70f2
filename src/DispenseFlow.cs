/*
 * Shows two flow values, F1 and F2, as AnalogMeter gauges inside a group box, each with either a
 * read-only label (auto appearance) or a button that opens a numeric pad (manual appearance). The
 * constructor builds the controls, adds the meters, then loads titles, visibility and current
 * values. A button click adds a numpad and a text box to the grandparent control; when the pad
 * closes with OK, the typed value is written to every FlowSignal of the current equipment whose
 * DefaultName ends with F1 or F2, and the pad is removed. _showFlows records which flows are
 * visible and is read by the visibility and value methods, while _numpad is non-null only while a
 * pad is open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Controls;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.Processes.Dispense
{
    class DispenseFlow : TpsControl       
    {
        #region private fields
        TpsCtrlGroupBox _groupBox;
        DispenseSystem _dispenseSystem = null;
        TpsResourceManager _tpsRm  = null;
        AnalogMeter _voltMeterF1 = null;
        AnalogMeter _voltMeterF2 = null;
        TpsCtrlNumPadWrapper _numpad;
        System.Windows.Forms.TextBox _numpadTarget;
        #region manual mode appearance buttons
        TpsCtrlPicButtonEx _btnFlow1;
        TpsCtrlPicButtonEx _btnFlow2;
        #endregion
        #region auto mode appearance displays
		TpsLabel _tbox1;
		TpsLabel _tbox2;
        #endregion 
        /// <summary>
        /// Which of F1 and F2 are visible, encoded as "yes"/"no" pairs; the initial "yes,yes"
        /// matches InitializeComponent, which leaves both meters and one set of mode controls
        /// visible.
        /// </summary>
        string _showFlows = "yes,yes";
        #endregion

        #region protected fields
        /// <summary>
        /// Flow limits taken from the signals in DisplayFlowSignalValues and handed to the numpad
        /// as its Min and Max; they stay 0 for a flow that is hidden.
        /// </summary>
        protected int _maxValFlow1;
        protected int _minValFlow1;
        protected int _maxValFlow2;
        protected int _minValFlow2;
        #endregion

        public DispenseFlow(TpsResourceManager tpsRm, DispenseSystem dpsys)
        {
            _dispenseSystem = dpsys;
            _tpsRm = tpsRm;
            InitializeComponent();
            // Order matters: the meters must exist before ShowFlowValues sets their titles, levels
            // and values.
            PositionVoltMeters();
			ShowFlowValues();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Walking from the last index down keeps the indices of unvisited children valid
                // even if disposing a child removes it from the collection. This releases the
                // labels, buttons and meters added to the group box.
                for (int i = _groupBox.Controls.Count - 1; i >= 0; i--)
                {
                    if (_groupBox.Controls[i] != null)
                    {
                        _groupBox.Controls[i].Dispose();
                    }
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// With Width 359, Width / 4 is 89, so the first column is centred near 97 and the second
        /// near 259; for the 50 px labels that gives x = 89 - 25 + 8 = 72 and x = 267 - 25 - 8 =
        /// 234.
        /// </summary>
        private void InitializeComponent()
        {
            Size = new Size(359, 217);
            #region groupbox
            _groupBox = new TpsCtrlGroupBox();
            _groupBox.Text = _tpsRm.GetString("OPTGLD_PROCESS_GRBOX_FLOW");
            _groupBox.Size = new Size(359, 216);
            #endregion
            #region manual mode controls
            this._numpadTarget = new TextBox();
            this._numpadTarget.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font11b;
            this._numpadTarget.Size = new System.Drawing.Size(55, 28);

			_tbox1 = new TpsLabel();
            _tbox1.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            _tbox1.Size = new System.Drawing.Size(50, 18);
            _tbox1.Location = new Point(Width / 4 - _tbox1.Width / 2 +8 , 35);
            _tbox1.TextAlignment = ContentAlignment.TopCenter;
            _tbox1.BorderStyle = BorderStyle.FixedSingle;

            _tbox2 = new TpsLabel();
            _tbox2.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            _tbox2.Size = new System.Drawing.Size(50, 18);
            _tbox2.Location = new Point((Width / 4) * 3 - _tbox2.Width / 2 -8, 35);
            _tbox2.TextAlignment = ContentAlignment.TopCenter;
            _tbox2.BorderStyle = BorderStyle.FixedSingle;

            
            _btnFlow1 = new TpsCtrlPicButtonEx();
            _btnFlow1.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            _btnFlow1.Size = _tpsRm.GetImage("keypad_up.png").Size;
            _btnFlow1.UpImage = _tpsRm.GetImage("keypad_up.png");
            _btnFlow1.DownImage = _tpsRm.GetImage("keypad_dn.png");
            _btnFlow1.Location = new Point((Width / 4) - _btnFlow1.Width / 2 +8 , 20);
            _btnFlow1.Click += new EventHandler(_btnFlow1_Click);

            _btnFlow2 = new TpsCtrlPicButtonEx();
            _btnFlow2.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
            _btnFlow2.Size = _tpsRm.GetImage("keypad_up.png").Size;
            _btnFlow2.UpImage = _tpsRm.GetImage("keypad_up.png");
            _btnFlow2.DownImage = _tpsRm.GetImage("keypad_dn.png");
            _btnFlow2.Location = new Point((Width / 4) * 3 - _btnFlow2.Width / 2 -8, 20);
            _btnFlow2.Click += new EventHandler(_btnFlow2_Click);
            #endregion

			_groupBox.Controls.Add(_tbox1);
			_groupBox.Controls.Add(_tbox2);
			_groupBox.Controls.Add(_btnFlow1);
			_groupBox.Controls.Add(_btnFlow2);
			this.Controls.Add(_groupBox);

            if (DispenseViewProcess.AutoAppearance)
            {
                _btnFlow1.Visible = false;
                _btnFlow2.Visible = false;
            }
            else
            {
                _tbox1.Visible = false;
                _tbox2.Visible = false;
            }
        }

        /// <summary>
        /// Toggles the numpad: it closes an open pad, otherwise it opens one limited to F1's range
        /// and seeds it with the button's current text. Both flow buttons are disabled until
        /// UnloadNumpad re-enables them. Any exception is ignored.
        /// </summary>
        private void _btnFlow1_Click(object sender, EventArgs e)
        {
            try
            {
                if (_numpad != null  && _numpad.Visible)
                {
                    UnloadNumpad();
                }
                else
                {
                    CreateNumpad(_maxValFlow1, _minValFlow1);
                    // Subscribed per opening and removed in the Closed handler, so each pad
                    // reports to exactly one flow.
                    _numpad.Closed += new EventHandler(Flow1_Numpad_Closed);
					_numpadTarget.Text = _btnFlow1.Text;
                    _numpadTarget.SelectAll();
                    _numpadTarget.Focus();
                    EnableButtons(false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same as the F1 click, but using F2's limits and close handler.
        /// </summary>
        void _btnFlow2_Click(object sender, EventArgs e)
        {
            try
            {
				if (_numpad != null && _numpad.Visible)
                {
                    UnloadNumpad();
                }
                else
                {
                    CreateNumpad(_maxValFlow2, _minValFlow2);
                    _numpad.Closed += new EventHandler(Flow2_Numpad_Closed);
                    _numpadTarget.Focus();
					_numpadTarget.Text = _btnFlow2.Text;
                    _numpadTarget.SelectAll();
                    EnableButtons(false);
                }
            }
            catch (Exception)
            {
            }
        }
        
        void Flow1_Numpad_Closed(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    if (_numpad.DialogResult == DialogResult.OK)
                    {
                        float val = (float)Convert.ToDouble(_numpadTarget.Text);
                        WriteFlowToCtrl("F1", val);
                        // Convert.ToInt32 rounds half to even, so 12.5 shows as 12 and 13.5 as 14.
                        _btnFlow1.Text = Convert.ToInt32(val).ToString("0");
                    }
                }
                catch (Exception exc)
                {
                    //Access denied
                    if (exc.Message.LastIndexOf("0xc0048415") >= 0)
                    {
                        GTPUMessageBox.Show(Parent.Parent, null, _tpsRm.GetString("VIEWUAS_TXT_ACCDENIEDMSG"), _tpsRm.GetString("VIEWFPSYS_TXT_UASVIEWLEVEL"), MessageBoxIcon.Error, MessageBoxButtons.OK);
                    }
                    else
                    {
                        GTPUMessageBox.Show(Parent.Parent.Parent, null, string.Format(_tpsRm.GetString("OPTGLD_MSGBOX_TXT_SETSIGNALERROR"), exc.ToString()), _tpsRm.GetString("OPTGLD_MSGBOX_CAPTION_UNEXPECTED"), MessageBoxIcon.Error, MessageBoxButtons.OK);
                    }
                }
            }
            finally
            {
                // Runs even if a message box throws, so the pad is always removed and the buttons
                // are re-enabled.
                _numpad.Closed -= new EventHandler(Flow1_Numpad_Closed);
                UnloadNumpad();
            }
        }

        /// <summary>
        /// Same as the F1 handler, but writing to signals ending in F2 and updating the second
        /// button.
        /// </summary>
        void Flow2_Numpad_Closed(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    if (_numpad.DialogResult == DialogResult.OK)
                    {
                        float val = (float)Convert.ToDouble(_numpadTarget.Text);
                        WriteFlowToCtrl("F2", val);
                        _btnFlow2.Text = Convert.ToInt32(val).ToString("0");
                    }
                }
                catch (Exception exc)
                {
                    //Access denied
                    if (exc.Message.LastIndexOf("0xc0048415") >= 0)
                    {
                        GTPUMessageBox.Show(Parent.Parent, null, _tpsRm.GetString("VIEWUAS_TXT_ACCDENIEDMSG"), _tpsRm.GetString("VIEWFPSYS_TXT_UASVIEWLEVEL"), MessageBoxIcon.Error, MessageBoxButtons.OK);
                    }
                    else
                    {
                        GTPUMessageBox.Show(Parent.Parent.Parent, null, string.Format(_tpsRm.GetString("OPTGLD_MSGBOX_TXT_SETSIGNALERROR"), exc.ToString()), _tpsRm.GetString("OPTGLD_MSGBOX_CAPTION_UNEXPECTED"), MessageBoxIcon.Error, MessageBoxButtons.OK);
                    }
                }
            }
            finally
            {
                _numpad.Closed -= new EventHandler(Flow2_Numpad_Closed);
                UnloadNumpad();
            }
        }

        /// <summary>
        /// Both meters share one background image and start on a 0 to 100 scale, which
        /// DisplayFlowSignalValues replaces with the signals' limits. They sit at y 68, below the
        /// labels and buttons, centred on the same two columns.
        /// </summary>
        private void PositionVoltMeters()
        {
            _voltMeterF1 = new AnalogMeter();
            _voltMeterF2 = new AnalogMeter();

            _voltMeterF1.Title = "F1";
            _voltMeterF1.TitleFont = TpsFont.Font11b;
            _voltMeterF1.LevelFont = TpsFont.Font11b;
            _voltMeterF1.MinLevel = 0;
            _voltMeterF1.MaxLevel = 100;
            _voltMeterF1.Size = _tpsRm.GetImage("AnalogFlow.gif").Size;
            _voltMeterF1.Image = _tpsRm.GetImage("AnalogFlow.gif");
            _voltMeterF1.Location = new Point((Width / 4) - _voltMeterF1.Width / 2 +8 , 68);

            _voltMeterF2.Title    = "F2";
            _voltMeterF2.TitleFont = TpsFont.Font11b;
            _voltMeterF2.LevelFont = TpsFont.Font11b;
            _voltMeterF2.MinLevel = 0;
            _voltMeterF2.MaxLevel = 100;
            _voltMeterF2.Size = _tpsRm.GetImage("AnalogFlow.gif").Size;
            _voltMeterF2.Image = _tpsRm.GetImage("AnalogFlow.gif");
            _voltMeterF2.Location = new Point((Width / 4) * 3 - _voltMeterF2.Width / 2 -8 , 68);
            _groupBox.Controls.Add(_voltMeterF1);
            _groupBox.Controls.Add(_voltMeterF2);

        }

        /// <summary>
        /// Rounds the value to an int, moves meter 1 or 2, and mirrors the number in that flow's
        /// label or button depending on the appearance mode; any other number does nothing.
        /// </summary>
        private void _drawVoltMeter(int no, float val)
        {
            int ival = Convert.ToInt32(val);
            switch (no)
            {
                case 1:
                    // Setting Value already queues a repaint through the meter's setter.
                    _voltMeterF1.Value = ival;
					if (DispenseViewProcess.AutoAppearance)
                    {
						_tbox1.Text = ival.ToString();
					}
					else
                    {
                        _btnFlow1.Text = ival.ToString();
                    }
                    _voltMeterF1.Invalidate();
                    break;
                case 2:
                    _voltMeterF2.Value = ival;
					if (DispenseViewProcess.AutoAppearance)
                    {
						_tbox2.Text = ival.ToString();
					}
					else
                    {
                        _btnFlow2.Text = ival.ToString();
                    }
                    _voltMeterF2.Invalidate();
                    break;
            }
        }

        /// <summary>
        /// Disabled while a numpad is open so a second pad cannot be opened for the other flow.
        /// </summary>
        private void EnableButtons(bool willEnable)
        {
            _btnFlow1.Enabled = willEnable;
            _btnFlow2.Enabled = willEnable;
        }

        /// <summary>
        /// Maps the selected equipment's two view flags to one of the four _showFlows strings and
        /// changes visibility only when that string differs from the stored one. Meters follow the
        /// flags directly; labels or buttons follow them according to the appearance mode.
        /// </summary>
        private void UpdateNoOfFlows()
        {
            string currentNo;

            GuiConfig_Equipment guiCfg = GetGuiConfigEq(DispenseViewProcess.SelectedEquipment);
            if (guiCfg.ViewFlow1 && guiCfg.ViewFlow2)
                currentNo = "yes,yes";
            else if (!guiCfg.ViewFlow1 && !guiCfg.ViewFlow2)
                currentNo = "no,no";
            else if (guiCfg.ViewFlow1 && !guiCfg.ViewFlow2)
                currentNo = "yes,no";
            else
                currentNo = "no,yes";

            if (currentNo != _showFlows)
            {
                switch (currentNo)
                {
                    case "yes,yes":
                        _voltMeterF1.Visible = true;
                        _voltMeterF2.Visible = true;
						if (DispenseViewProcess.AutoAppearance)
                        {
							_tbox1.Visible = true;
							_tbox2.Visible = true;
						}
						else
                        {
                            _btnFlow1.Visible = true;
                            _btnFlow2.Visible = true;
                        }
                        break;
                    case "no,no":
                        _voltMeterF1.Visible = false;
                        _voltMeterF2.Visible = false;
						if (DispenseViewProcess.AutoAppearance)
                        {
							_tbox1.Visible = false;
							_tbox2.Visible = false;
						}
						else
                        {
                            _btnFlow1.Visible = false;
                            _btnFlow2.Visible = false;
                        }
                        break;
                    case "yes,no":
                        _voltMeterF1.Visible = true;
                        _voltMeterF2.Visible = false;
						if (DispenseViewProcess.AutoAppearance)
                        {
							_tbox1.Visible = true;
							_tbox2.Visible = false;
						}
						else
                        {
                            _btnFlow1.Visible = true;
                            _btnFlow2.Visible = false;
                        }
                        break;
                    case "no,yes":
                        _voltMeterF1.Visible = false;
                        _voltMeterF2.Visible = true;
						if (DispenseViewProcess.AutoAppearance)
                        {
							_tbox1.Visible = false;
							_tbox2.Visible = true;
						}
						else
                        {
                            _btnFlow1.Visible = false;
                            _btnFlow2.Visible = true;
                        }
                        break;
                    default:
                        break;
                }
                _showFlows = currentNo;
            }

        }

        #region auxcommon

        /// <summary>
        /// SelectedEquipment is one-based: selection 1 reads Equipments[0]. The first GUI config
        /// with the same EqNo is returned, or null when none matches.
        /// </summary>
        private GuiConfig_Equipment GetGuiConfigEq(int selectedEquipment)
        {
            Equipment currentEquipment = (Equipment)_dispenseSystem.Equipments[selectedEquipment - 1];

            foreach (GuiConfig_Equipment guiCfg in _dispenseSystem.GuiConfigs)
            {
                if (currentEquipment.EqNo == guiCfg.EqNo)
                    return guiCfg;
            }
            return null;
        }

        /// <summary>
        /// Writes to every matching signal, not just the first one.
        /// </summary>
        private void WriteFlowToCtrl(String name, float newValue)
        {
            foreach (FlowSignal fSig in DispenseViewProcess.CurrentEquipment.FlowSignals)
            {
                if (fSig.DefaultName.EndsWith(name))
                {
                    fSig.WriteToController(newValue);
                }
            }
        }
        #endregion

        #region numpad handling
        /// <summary>
        /// A no-op when no pad is open. Both controls are taken off the grandparent; only the pad
        /// is disposed, while the text box is kept for the next opening.
        /// </summary>
        private void UnloadNumpad()
        {
            try
            {
                if (_numpad != null)
                {
                    _numpadTarget.SendToBack();
                    _numpad.SendToBack();
                    _numpad.Visible = _numpadTarget.Visible = false;
                    Parent.Parent.Controls.Remove(_numpad);
                    Parent.Parent.Controls.Remove(_numpadTarget);
                    _numpad.Dispose();
                    _numpad = null;
                    EnableButtons(true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Places the pad at the bottom-right corner of the grandparent, with the target text box
        /// 125 px above the pad's top edge. The pad shows the given limits, accepts no decimal
        /// point and types into _numpadTarget. Failures are ignored, leaving the panel as it is.
        /// </summary>
        private void CreateNumpad(int max,int min)
        {
            try
            {
                _numpad = new TpsCtrlNumPadWrapper();
                // Cleared here; the click handlers then refill it with the button's current text.
                _numpadTarget.Text = string.Empty;
                
                Parent.Parent.Controls.Add(_numpad);
                Parent.Parent.Controls.Add(_numpadTarget);
                _numpadTarget.Location = new Point(Parent.Parent.Width - _numpad.Width, Parent.Parent.Height - _numpad.Height - 125);
                _numpad.Location = new Point(Parent.Parent.Width - _numpad.Width, Parent.Parent.Height - _numpad.Height);
                _numpad.LimitFont = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
                _numpad.DisplayLimits = true;
                _numpad.Min = min;
                _numpad.Max = max;
                _numpad.EnablePoint = false; 
                _numpad.Target = _numpadTarget;
                _numpad.BringToFront(); 
                _numpadTarget.BringToFront();
                _numpad.Visible = _numpadTarget.Visible = true;
                _numpad.Show();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region UI FOR AUTO, MANUAL, SHIFT APPEARANCES OR FLOW VALUES
        /// <summary>
        /// Reapplies the stored _showFlows to the controls of the current mode and hides the other
        /// mode's controls entirely; the meters are left as they are.
        /// </summary>
        internal void ShiftModeAppearance()
        {
            if (DispenseViewProcess.AutoAppearance)
            {
                _btnFlow1.Visible = false;
                _btnFlow2.Visible = false;

                switch (_showFlows)
                {
                    case "yes,yes":
                        _tbox1.Visible = true;
                        _tbox2.Visible = true;
                        break;
                    case "no,no":
                        _tbox1.Visible = false;
                        _tbox2.Visible = false;
                        break;
                    case "yes,no":
                        _tbox1.Visible = true;
                        _tbox2.Visible = false;
                        break;
                    case "no,yes":
                        _tbox1.Visible = false;
                        _tbox2.Visible = true;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                _tbox1.Visible = false;
                _tbox2.Visible = false;

                switch (_showFlows)
                {
                    case "yes,yes":
                        _btnFlow1.Visible = true;
                        _btnFlow2.Visible = true;
                        break;
                    case "no,no":
                        _btnFlow1.Visible = false;
                        _btnFlow2.Visible = false;
                        break;
                    case "yes,no":
                        _btnFlow1.Visible = true;
                        _btnFlow2.Visible = false;
                        break;
                    case "no,yes":
                        _btnFlow1.Visible = false;
                        _btnFlow2.Visible = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Titles come from the first GUI config whose EqNo matches the current equipment.
        /// Visibility is updated before values because DisplayFlowSignalValues reads _showFlows to
        /// decide which meters to fill.
        /// </summary>
        internal void ShowFlowValues()
        {
            foreach (GuiConfig_Equipment guiCfg in _dispenseSystem.GuiConfigs)
            {
                if (guiCfg.EqNo == DispenseViewProcess.CurrentEquipment.EqNo)
                {
                    _voltMeterF1.Title = guiCfg.Flow1Name;
                    _voltMeterF2.Title = guiCfg.Flow2Name;
                    break;
                }
            }

            UpdateNoOfFlows();
            DisplayFlowSignalValues();
        }

        /// <summary>
        /// Each visible flow gets its value and limits from every signal whose name ends in F1 or
        /// F2, so the last match wins. The levels are set after the value, but the meter uses them
        /// at its next paint, which Invalidate only queues.
        /// </summary>
        internal void DisplayFlowSignalValues()
        {
            foreach (FlowSignal flowSig in DispenseViewProcess.CurrentEquipment.FlowSignals)
            {
                if (flowSig.DefaultName.EndsWith("F1"))
                {
                    if (_showFlows == "yes,yes" || _showFlows == "yes,no")
                    {
                        _drawVoltMeter(1, flowSig.Value);
                        _maxValFlow1 = Convert.ToInt32(flowSig.MaxValue);
                        _minValFlow1 = Convert.ToInt32(flowSig.MinValue);
                        _voltMeterF1.MaxLevel = _maxValFlow1;
                        _voltMeterF1.MinLevel = _minValFlow1;

                    }
                }
                else if (flowSig.DefaultName.EndsWith("F2"))
                {
                    if (_showFlows == "no,yes" || _showFlows == "yes,yes")
                    {
                        _drawVoltMeter(2, flowSig.Value);
                        _maxValFlow2 = Convert.ToInt32(flowSig.MaxValue);
                        _minValFlow2 = Convert.ToInt32(flowSig.MinValue);
                        _voltMeterF2.MaxLevel = _maxValFlow2;
                        _voltMeterF2.MinLevel = _minValFlow2;
                    }
                }
            }
        }

        /// <summary>
        /// The eighth character of the signal name picks the meter. A change of more than 3 from
        /// the meter's current value is needed to redraw: from 40, a value of 43.0 is skipped,
        /// while 43.5 redraws and shows 44. Visibility is not checked here.
        /// </summary>
        internal void UpdateVoltMeter(String signalName, float newVal)
        {
            string c = signalName.Substring(7, 1);
            switch (c)
            {
                case "1":
                    if (_voltMeterF1.Value - newVal > 3 || newVal - _voltMeterF1.Value > 3)
                        _drawVoltMeter(1, newVal);
                    break;
                case "2":
                    if (_voltMeterF2.Value - newVal > 3 || newVal - _voltMeterF2.Value > 3)
                        _drawVoltMeter(2, newVal);
                    break;
                default:
                    break;
            }
        }
        #endregion

    }
}
