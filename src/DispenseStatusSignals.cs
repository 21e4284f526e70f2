/*
 * A status panel showing three dispense signals (error, over-speed and active) either as lamp
 * pictures or as clickable lamp buttons that write a new value to the controller. The constructor
 * builds both sets of controls and then reads the current values from
 * DispenseViewProcess.CurrentEquipment. The static DispenseViewProcess.AutoAppearance flag decides
 * which set sits in the group box, and the update methods only repaint that set.
 * ShiftModeAppearance swaps the sets and then refreshes them. The click handlers read the button's
 * current image to decide whether to write 0 or 1, and never change the image themselves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Controls;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Resources;
using PictureBox = DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox;

namespace DRAVEVIO.Robotics.Processes.Dispense
{
    internal class DispenseStatusSignals : TpsControl
    {
        private TpsResourceManager _tpsRm;
        private DispenseSystem _dispenseSystem;
        #region Declarations
        private TpsCtrlGroupBox _groupBox;
        private TpsLabel _lblError;
        private TpsLabel _lblOverSpeed;
        private TpsLabel _lblActive;

        /// <summary>
        /// Each lamp has the same location as its matching button, so only one of the pair may be
        /// in the group box at a time.
        /// </summary>
        private PictureBox _error;
        private PictureBox _overSpeed;
        private PictureBox _active;

        private TpsCtrlPicButtonEx _btnError;
        private TpsCtrlPicButtonEx _btnOverSpeed;
        private TpsCtrlPicButtonEx _btnActive;

        /// <summary>
        /// These lists are filled in InitializeComponent and used to add or remove a whole set at
        /// once and to dispose of all three controls of each kind.
        /// </summary>
        private System.Collections.ArrayList _buttons;
        private System.Collections.ArrayList _picBoxes;
        private System.Collections.ArrayList _labels;
        #endregion

        public DispenseStatusSignals(TpsResourceManager tpsRm, DispenseSystem dpsys)
        {
            _dispenseSystem = dpsys;
            _tpsRm = tpsRm;
            // _tpsRm must be assigned before this call because every label text and control size
            // is read from it.
            InitializeComponent();
            // This must come after InitializeComponent, since the update methods use the lamp and
            // button fields without any null checks.
            ShowStatusValues();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                #region Dispose controls
                // Both the shown and the hidden set are disposed here, because the hidden set is
                // in no Controls collection.
                for (int i = 0; i < _buttons.Count; i++)
                {
                    if (_buttons[i] != null && _buttons[i] is System.IDisposable)
                    {
                        ((System.IDisposable)_buttons[i]).Dispose();
                    }
                }
                for (int i = 0; i < _picBoxes.Count; i++)
                {
                    if (_picBoxes[i] != null && _picBoxes[i] is System.IDisposable)
                    {
                        ((System.IDisposable)_picBoxes[i]).Dispose();
                    }
                }
                for (int i = 0; i < _labels.Count; i++)
                {
                    if (_labels[i] != null && _labels[i] is System.IDisposable)
                    {
                        ((System.IDisposable)_labels[i]).Dispose();
                    }
                }
                #endregion
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a 640 by 82 group box. Its labels sit at x 32, 212 and 432, and the lamps and
        /// buttons share x 125, 338 and 530 at y 27. Lamps and buttons take their size from the off
        /// image of their own kind, so they match whatever artwork the resource manager supplies.
        /// All controls are created, but only the set chosen by AutoAppearance is added.
        /// </summary>
        private void InitializeComponent()
        {
            _buttons = new System.Collections.ArrayList();
            _picBoxes = new System.Collections.ArrayList();
            _labels = new System.Collections.ArrayList();

            #region Create the controls

            _groupBox = new TpsCtrlGroupBox();
            _groupBox.Text = _tpsRm.GetString("OPTGLD_PROCESS_GRBOX_STATUS");
            _groupBox.Size = new System.Drawing.Size(640, 82);
            _lblError = new TpsLabel();
            _lblOverSpeed = new TpsLabel();
            _lblActive = new TpsLabel();


            #region Labels
            _lblError.Text = _tpsRm.GetString("OPTGLD_PROCESS_LBL_ERROR");
            _lblError.Font = TpsFont.Font11b;
            _lblError.Size = new Size(85, 20);
            _lblError.Location = new Point(32, 30);

            _lblOverSpeed.Text = _tpsRm.GetString("OPTGLD_PROCESS_LBL_SPEEDING");
            _lblOverSpeed.Font = TpsFont.Font11b;
            _lblOverSpeed.Size = new Size(126, 20);
            _lblOverSpeed.Location = new Point(212, 30);

            _lblActive.Text = _tpsRm.GetString("OPTGLD_PROCESS_LBL_ACTIVE");
            _lblActive.Font = TpsFont.Font11b;
            _lblActive.Size = new Size(85, 20);
            _lblActive.Location = new Point(432, 30);


            _groupBox.Controls.Add(_lblError);
            _groupBox.Controls.Add(_lblOverSpeed);
            _groupBox.Controls.Add(_lblActive);
            #endregion


            #region Display Status Light
            _error = new PictureBox();
            _overSpeed = new PictureBox();
            _active = new PictureBox();

            _error.Size = _tpsRm.GetImage("DPdigital_0.png").Size;
            _error.Location = new Point(125, 27);

            _overSpeed.Size = _tpsRm.GetImage("DPdigital_0.png").Size;
            _overSpeed.Location = new Point(338, 27);

            _active.Size = _tpsRm.GetImage("DPdigital_0.png").Size;
            _active.Location = new Point(530, 27);
            #endregion

            #region Status Buttons
            _btnError = new TpsCtrlPicButtonEx();
            _btnOverSpeed = new TpsCtrlPicButtonEx();
            _btnActive = new TpsCtrlPicButtonEx();


            _btnError.Size = _tpsRm.GetImage("DPdigital_0_button_up.png").Size;
            _btnError.Location = new Point(125, 27);
            _btnError.Click += new EventHandler(_btnError_Click);

            _btnOverSpeed.Size = _tpsRm.GetImage("DPdigital_0_button_up.png").Size;
            _btnOverSpeed.Location = new Point(338, 27);
            _btnOverSpeed.Click += new EventHandler(_btnOverSpeed_Click);

            _btnActive.Size = _tpsRm.GetImage("DPdigital_0_button_up.png").Size;
            _btnActive.Location = new Point(530, 27);
            _btnActive.Click += new EventHandler(_btnActive_Click);


            _buttons.Add(_btnError);
            _buttons.Add(_btnOverSpeed);
            _buttons.Add(_btnActive);

            _picBoxes.Add(_error);
            _picBoxes.Add(_overSpeed);
            _picBoxes.Add(_active);

            _labels.Add(_lblError);
            _labels.Add(_lblOverSpeed);
            _labels.Add(_lblActive);
            #endregion

            if (DispenseViewProcess.AutoAppearance)
            {

                foreach (PictureBox pic in _picBoxes)
                {

                    _groupBox.Controls.Add(pic);
                }
            }
            else
            {
                foreach (TpsCtrlPicButtonEx btn in _buttons)
                {
                    _groupBox.Controls.Add(btn);
                }
            }
            #endregion

            this.Size = new Size(640, 82);

            this.Controls.Add(_groupBox);

        }

        /// <summary>
        /// Call this after AutoAppearance has changed. Removing a control that is not in the
        /// collection does nothing, so the method can be called even if the mode did not change.
        /// </summary>
        internal void ShiftModeAppearance()
        {
            if (DispenseViewProcess.AutoAppearance)
            {
                foreach (TpsCtrlPicButtonEx btn in _buttons)
                {

                    _groupBox.Controls.Remove(btn);
                }
                foreach (PictureBox pic in _picBoxes)
                {

                    _groupBox.Controls.Add(pic);
                }
            }
            else
            {
                foreach (PictureBox pic in _picBoxes)
                {

                    _groupBox.Controls.Remove(pic);
                }
                foreach (TpsCtrlPicButtonEx btn in _buttons)
                {
                    _groupBox.Controls.Add(btn);
                }
            }
            // The newly shown set may hold images from before the last switch, because updates
            // only touch the visible set.
            ShowStatusValues();
        }

        /// <summary>
        /// Pushes the active value first and then each status signal by its name. Signals whose
        /// names match no lamp are skipped in UpdateStatusSignalValue.
        /// </summary>
        internal void ShowStatusValues()
        {
            // active
            UpdateActiveSignalValue(DispenseViewProcess.CurrentEquipment.ActiveSignal.Value);
            // status
            foreach (StatusSignal signal in DispenseViewProcess.CurrentEquipment.StatusSignals)
            {
                UpdateStatusSignalValue(signal.DefaultName, signal.Value);
            }
        }

        /// <summary>
        /// Chooses the lamp by name suffix: "Err" selects the error lamp, "Spd" selects the
        /// over-speed lamp, and any other name changes nothing. A nonzero value shows the red on
        /// image and zero shows the off image.
        /// </summary>
        internal void UpdateStatusSignalValue(string defaultName, float newVal)
        {
            if (defaultName.EndsWith("Err"))
            {
                if (DispenseViewProcess.AutoAppearance)
                {
                    // Any nonzero float counts as on, so 0.5 or -1 light the lamp just as 1 does.
                    if (newVal != 0)
                    {
                        _error.Image = _tpsRm.GetImage("DPdigital_1_red.png");
                    }
                    else
                    {
                        _error.Image = _tpsRm.GetImage("DPdigital_0.png");
                    }
                    _error.Invalidate();
                }
                else
                {
                    if (newVal != 0)
                    {
                        // Up and down images are set to the same picture, so pressing the button
                        // does not change how it looks; only a new signal value does.
                        _btnError.UpImage = _tpsRm.GetImage("DPdigital_1_red_button_up.png");
                        _btnError.DownImage = _tpsRm.GetImage("DPdigital_1_red_button_up.png");
                    }
                    else
                    {
                        _btnError.UpImage = _tpsRm.GetImage("DPdigital_0_button_up.png");
                        _btnError.DownImage = _tpsRm.GetImage("DPdigital_0_button_up.png");
                    }
                    _btnError.Invalidate();
                }
            }
            else if (defaultName.EndsWith("Spd"))
            {
                if (DispenseViewProcess.AutoAppearance)
                {
                    if (newVal != 0)
                    {
                        _overSpeed.Image = _tpsRm.GetImage("DPdigital_1_red.png");
                    }
                    else
                    {
                        _overSpeed.Image = _tpsRm.GetImage("DPdigital_0.png");
                    }
                    _overSpeed.Invalidate();
                }
                else
                {
                    if (newVal != 0)
                    {
                        _btnOverSpeed.UpImage = _tpsRm.GetImage("DPdigital_1_red_button_up.png");
                        _btnOverSpeed.DownImage = _tpsRm.GetImage("DPdigital_1_red_button_up.png");
                    }
                    else
                    {
                        _btnOverSpeed.UpImage = _tpsRm.GetImage("DPdigital_0_button_up.png");
                        _btnOverSpeed.DownImage = _tpsRm.GetImage("DPdigital_0_button_up.png");
                    }
                    _btnOverSpeed.Invalidate();
                }
            }
        }

        /// <summary>
        /// The active lamp uses the plain on image rather than the red one, which the active click
        /// handler relies on when it reads the state back.
        /// </summary>
        internal void UpdateActiveSignalValue(float newVal)
        {
            if (DispenseViewProcess.AutoAppearance)
            {
                if (newVal != 0)
                {
                    _active.Image = _tpsRm.GetImage("DPdigital_1.png");
                }
                else
                {
                    _active.Image = _tpsRm.GetImage("DPdigital_0.png");
                }
                _active.Invalidate();
            }
            else
            {
                if (newVal != 0)
                {
                    _btnActive.UpImage = _tpsRm.GetImage("DPdigital_1_button_up.png");
                    _btnActive.DownImage = _tpsRm.GetImage("DPdigital_1_button_up.png");
                }
                else
                {
                    _btnActive.UpImage = _tpsRm.GetImage("DPdigital_0_button_up.png");
                    _btnActive.DownImage = _tpsRm.GetImage("DPdigital_0_button_up.png");
                }
                _btnActive.Invalidate();
            }
        }

        #region event handlers
        /// <summary>
        /// Infers the current state by comparing UpImage with the resource images. The plain or red
        /// on image leads to writing 0, and the off image leads to writing 1. If no image matches,
        /// setVal keeps its initial value 0.
        /// </summary>
        private void _btnError_Click(object sender, EventArgs e)
        {
            try
            {
                float setVal = 0;
                TpsCtrlPicButtonEx btn = (TpsCtrlPicButtonEx)sender;
                if (btn.UpImage == _tpsRm.GetImage("DPdigital_1_button_up.png")
                    || btn.UpImage == _tpsRm.GetImage("DPdigital_1_red_button_up.png"))
                {
                    setVal = 0;
                }
                else if (btn.UpImage == _tpsRm.GetImage("DPdigital_0_button_up.png"))
                {
                    setVal = 1;
                }

                foreach (StatusSignal signal in DispenseViewProcess.CurrentEquipment.StatusSignals)
                {
                    if (signal.DefaultName.EndsWith("Err"))
                    {
                        signal.WriteToController(setVal);
                        // Only the first signal whose name ends in "Err" is written, even if
                        // several match.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The access-denied text is shown when the code appears anywhere in the message.
                if (ex.Message.LastIndexOf("0xc0048415") >= 0)
                {
                    // The access-denied box uses the grandparent as owner, while ShowMessageBox
                    // uses the great-grandparent.
                    GTPUMessageBox.Show(base.Parent.Parent, null, _tpsRm.GetString("VIEWUAS_TXT_ACCDENIEDMSG"), _tpsRm.GetString("VIEWFPSYS_TXT_UASVIEWLEVEL"), MessageBoxIcon.Hand, MessageBoxButtons.OK);
                }
                else
                {
                    // Any other failure shows the full exception text, including the stack trace,
                    // inside the set-signal error message.
                    ShowMessageBox(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Works like the error handler, but writes to the first status signal whose name ends in
        /// "Spd".
        /// </summary>
        private void _btnOverSpeed_Click(object sender, EventArgs e)
        {
            try
            {
                float setVal = 0;
                TpsCtrlPicButtonEx btn = (TpsCtrlPicButtonEx)sender;
                if (btn.UpImage == _tpsRm.GetImage("DPdigital_1_button_up.png")
                    || btn.UpImage == _tpsRm.GetImage("DPdigital_1_red_button_up.png"))
                {
                    setVal = 0;
                }
                else if (btn.UpImage == _tpsRm.GetImage("DPdigital_0_button_up.png"))
                {
                    setVal = 1;
                }

                foreach (StatusSignal signal in DispenseViewProcess.CurrentEquipment.StatusSignals)
                {
                    if (signal.DefaultName.EndsWith("Spd"))
                    {
                        signal.WriteToController(setVal);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.LastIndexOf("0xc0048415") >= 0)
                {
                    GTPUMessageBox.Show(base.Parent.Parent, null, _tpsRm.GetString("VIEWUAS_TXT_ACCDENIEDMSG"), _tpsRm.GetString("VIEWFPSYS_TXT_UASVIEWLEVEL"), MessageBoxIcon.Hand, MessageBoxButtons.OK);
                }
                else
                {
                    ShowMessageBox(ex.ToString());
                }
            }
        }

        private void _btnActive_Click(object sender, EventArgs e)
        {
            try
            {
                float setVal = 0;
                TpsCtrlPicButtonEx btn = (TpsCtrlPicButtonEx)sender;
                // Only the plain on image is checked here, because UpdateActiveSignalValue never
                // gives the active button the red image.
                if (btn.UpImage == _tpsRm.GetImage("DPdigital_1_button_up.png"))
                {
                    setVal = 0;
                }
                else if (btn.UpImage == _tpsRm.GetImage("DPdigital_0_button_up.png"))
                {
                    setVal = 1;
                }

                // The active signal is written directly, so no name search is needed as it is for
                // the status signals.
                DispenseViewProcess.CurrentEquipment.ActiveSignal.WriteToController(setVal);
            }
            catch (Exception ex)
            {
                if (ex.Message.LastIndexOf("0xc0048415") >= 0)
                {
                    GTPUMessageBox.Show(base.Parent.Parent, null, _tpsRm.GetString("VIEWUAS_TXT_ACCDENIEDMSG"), _tpsRm.GetString("VIEWFPSYS_TXT_UASVIEWLEVEL"), MessageBoxIcon.Hand, MessageBoxButtons.OK);
                }
                else
                {
                    ShowMessageBox(ex.ToString());
                }
            }
        }
        #endregion
        #region Private Methods
        private void ShowMessageBox(string msg)
        {
            // The exception text is inserted into the resource template through string.Format, so
            // the template decides where the text appears.
            GTPUMessageBox.Show(base.Parent.Parent.Parent, null, string.Format(_tpsRm.GetString("OPTGLD_MSGBOX_TXT_SETSIGNALERROR"), msg), _tpsRm.GetString("OPTGLD_MSGBOX_CAPTION_UNEXPECTED"), MessageBoxIcon.Hand, MessageBoxButtons.OK);
        }
        #endregion
    }
}
