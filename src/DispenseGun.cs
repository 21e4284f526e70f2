/*
 * Shows the on/off state of up to five dispense gun signals for the current equipment inside one
 * group box. When DispenseViewProcess.AutoAppearance is true each gun appears as a picture;
 * otherwise it appears as a button whose click writes the opposite value to the controller. All
 * five rows of label, picture and button are built once. The gun count from the matching
 * GuiConfig_Equipment decides how many rows go into three ArrayLists and into the group box.
 * UpdateGunValue sets each image from a signal value, using a character in the signal's default
 * name to pick the row. Callers use ShowGunValues when the equipment may have changed,
 * ShiftModeAppearance after the appearance flag flips, and DisplayGunSignalValues to refresh
 * values only.
 */
using System;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Controls;
using DRAVEVIO.Robotics.Tps.Resources;
using System.Drawing;
using System.Collections;

namespace DRAVEVIO.Robotics.Processes.Dispense
{
	internal class DispenseGun : TpsControl
	{
		private DispenseSystem _dispenseSystem;
		private TpsResourceManager _tpsRm;

		private TpsCtrlGroupBox _groupBox;
		private TpsLabel _lbl1;
		private TpsLabel _lbl2;
		private TpsLabel _lbl3;
		private TpsLabel _lbl4;
		private TpsLabel _lbl5;
		
		private PictureBox _imageGun1;
		private PictureBox _imageGun2;
		private PictureBox _imageGun3;
		private PictureBox _imageGun4;
		private PictureBox _imageGun5;

		private TpsCtrlPicButtonEx _butGun1;
		private TpsCtrlPicButtonEx _butGun2;
		private TpsCtrlPicButtonEx _butGun3;
		private TpsCtrlPicButtonEx _butGun4;
		private TpsCtrlPicButtonEx _butGun5;

		/// <summary>
		/// These three lists hold the controls of the shown rows only, in gun order, so index i in
		/// each list belongs to gun i+1.
		/// </summary>
		private ArrayList _buttons;
		private ArrayList _picBoxes;
		private ArrayList _labels;
		/// <summary>
		/// Read from the GuiConfig_Equipment whose EqNo matches the current equipment. A count of 0
		/// or less shows no rows, and anything above 5 shows all five.
		/// </summary>
		private int _noOfGunsToShow;


		public DispenseGun(TpsResourceManager tpsRm, DispenseSystem dpsys)
		{
			this._dispenseSystem = dpsys;
			this._tpsRm = tpsRm;

			// Must run first, because it creates the lists and controls that
			// AddLabelsImagesButtons and UpdateGunValues use.
			InitializeComponent();

			// Set number of guns to show
			foreach(GuiConfig_Equipment gce in this._dispenseSystem.GuiConfigs)
			{
				// No break, so if several configs share the EqNo the last one wins. If none match,
				// the count keeps its default of 0 and no rows are added.
				if(gce.EqNo == DispenseViewProcess.CurrentEquipment.EqNo)
				{
					this._noOfGunsToShow = gce.NoOfGuns;
				}
			}

			AddLabelsImagesButtons();
			UpdateGunValues();

		}

		/// <summary>
		/// Only the controls currently held in the three lists are disposed here, so the rows
		/// beyond the shown gun count are not touched by these loops.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Free all other disposeable objects in the list
			if( disposing )
			{
				// Dispose of all buttons
				for (int i=0; i< this._buttons.Count;i++)
				{
					if(this._buttons[i] != null && this._buttons[i] is IDisposable) 
						((System.IDisposable)this._buttons[i]).Dispose();
				}

				// Dispose of all picture boxes
				for (int i=0; i< this._picBoxes.Count;i++)
				{
					if(this._picBoxes[i] != null && this._picBoxes[i] is IDisposable) 
						((System.IDisposable)this._picBoxes[i]).Dispose();
				}

				// Dispose of all labels
				for (int i=0; i< this._labels.Count;i++)
				{
					if(this._labels[i] != null && this._labels[i] is IDisposable) 
						((System.IDisposable)this._labels[i]).Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region component designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._buttons = new ArrayList();
			this._picBoxes = new ArrayList();
			this._labels = new ArrayList();

			this._groupBox = new TpsCtrlGroupBox();
			this._groupBox.Text = this._tpsRm.GetString("OPTGLD_PROCESS_GRBOX_GUN");
			this._groupBox.Size = new Size(288,216);

			this._lbl1 = new TpsLabel();
			this._lbl1.Font = TpsFont.Font11b;
			this._lbl1.Size = new Size(90,15);
			this._lbl1.Text = this._tpsRm.GetString("OPTGLD_PROCESS_LBL_GUN1");
			this._lbl1.Location = new Point(50,35);
			
			this._lbl2 = new TpsLabel();
			this._lbl2.Text = this._tpsRm.GetString("OPTGLD_PROCESS_LBL_GUN2");
			this._lbl2.Font = TpsFont.Font11b;
			this._lbl2.Size = new Size(90,15);
			this._lbl2.Location = new Point(50,70);

			this._lbl3 = new TpsLabel();
			this._lbl3.Text = this._tpsRm.GetString("OPTGLD_PROCESS_LBL_GUN3");
			this._lbl3.Font = TpsFont.Font11b;
			this._lbl3.Size = new Size(90,15);
			this._lbl3.Location = new Point(50,105);

			this._lbl4 = new TpsLabel();
			this._lbl4.Font = TpsFont.Font11b;
			this._lbl4.Text = this._tpsRm.GetString("OPTGLD_PROCESS_LBL_GUN4");
			this._lbl4.Size = new Size(90,15);
			this._lbl4.Location = new Point(50,140);

			this._lbl5 = new TpsLabel();
			this._lbl5.Text = this._tpsRm.GetString("OPTGLD_PROCESS_LBL_GUN5");
			this._lbl5.Font = TpsFont.Font11b;
			this._lbl5.Size = new Size(90,15);
			this._lbl5.Location = new Point(50,175);
		

			// Picture boxes
			this._imageGun1 = new PictureBox();
			this._imageGun1.Size = this._tpsRm.GetImage("DPdigital_1.png").Size;
			this._imageGun1.Location = new Point(160,30);
			
			this._imageGun2 = new PictureBox();
			this._imageGun2.Size = this._tpsRm.GetImage("DPdigital_1.png").Size;
			this._imageGun2.Location = new Point(160,65);
			
			this._imageGun3 = new PictureBox();
			this._imageGun3.Size = this._tpsRm.GetImage("DPdigital_1.png").Size;
			this._imageGun3.Location = new Point(160,100);
			
			this._imageGun4 = new PictureBox();
			this._imageGun4.Size = this._tpsRm.GetImage("DPdigital_1.png").Size;
			this._imageGun4.Location = new Point(160,135);
			
			this._imageGun5 = new PictureBox();
			this._imageGun5.Size = this._tpsRm.GetImage("DPdigital_1.png").Size;
			this._imageGun5.Location = new Point(160,170);
			
		
			// Buttons
			this._butGun1 = new TpsCtrlPicButtonEx();
			this._butGun1.Size = this._tpsRm.GetImage("DPdigital_1_button_up.png").Size;
			this._butGun1.Location = new Point(160,30);
			this._butGun1.Click += new EventHandler(this._butGun1_Click);
			
			this._butGun2 = new TpsCtrlPicButtonEx();
			this._butGun2.Size = this._tpsRm.GetImage("DPdigital_1_button_up.png").Size;
			this._butGun2.Location = new Point(160,65);
			this._butGun2.Click += new EventHandler(this._butGun2_Click);
			
			this._butGun3 = new TpsCtrlPicButtonEx();
			this._butGun3.Size = this._tpsRm.GetImage("DPdigital_1_button_up.png").Size;
			this._butGun3.Location = new Point(160,100);
			this._butGun3.Click += new EventHandler(this._butGun3_Click);
			
			this._butGun4 = new TpsCtrlPicButtonEx();
			this._butGun4.Size = this._tpsRm.GetImage("DPdigital_1_button_up.png").Size;
			this._butGun4.Location = new Point(160,135);
			this._butGun4.Click += new EventHandler(this._butGun4_Click);
			
			this._butGun5 = new TpsCtrlPicButtonEx();
			this._butGun5.Size = this._tpsRm.GetImage("DPdigital_1_button_up.png").Size;
			this._butGun5.Location = new Point(160,170);
			this._butGun5.Click += new EventHandler(this._butGun5_Click);
			
			
			this.Size = new Size(288,216);

			// Add groupbox
			this.Controls.Add(this._groupBox);
		}
		#endregion



		private void _butGun1_Click(object sender, EventArgs e)
		{
			// Toggles the value: a button showing the "1" image writes 0, and one showing the "0"
			// image writes 1. The test compares Image references from the resource manager. If
			// neither matches, 0 is written. The button's image is not changed here; it changes
			// only when UpdateGunValue runs with the new value.
			float newVal = 0.0f;
			TpsCtrlPicButtonEx btn = (TpsCtrlPicButtonEx)sender;
			if(btn.UpImage == this._tpsRm.GetImage("DPdigital_1_button_up.png")) 
			{
				newVal = 0.0f;
			}
			else if(btn.UpImage == this._tpsRm.GetImage("DPdigital_0_button_up.png")) 
			{
				newVal = 1.0f;
			}
			// The gun number is 1-based; WriteSignalValue turns it into a list index.
			WriteSignalValue(1,newVal);
		}


		private void _butGun2_Click(object sender, EventArgs e)
		{
			float newVal = 0.0f;

			TpsCtrlPicButtonEx btn = (TpsCtrlPicButtonEx)sender;
			if(btn.UpImage == this._tpsRm.GetImage("DPdigital_1_button_up.png")) 
			{
				newVal = 0.0f;
			}
			else if(btn.UpImage == this._tpsRm.GetImage("DPdigital_0_button_up.png")) 
			{
				newVal = 1.0f;
			}
			WriteSignalValue(2,newVal);
		}


		private void _butGun3_Click(object sender, EventArgs e)
		{
			float newVal = 0.0f;

			TpsCtrlPicButtonEx btn = (TpsCtrlPicButtonEx)sender;
			if(btn.UpImage == this._tpsRm.GetImage("DPdigital_1_button_up.png")) 
			{
				newVal = 0.0f;
			}
			else if(btn.UpImage == this._tpsRm.GetImage("DPdigital_0_button_up.png")) 
			{
				newVal = 1.0f;
			}
			WriteSignalValue(3,newVal);
		}


		private void _butGun4_Click(object sender, EventArgs e)
		{
			float newVal = 0.0f;

			TpsCtrlPicButtonEx btn = (TpsCtrlPicButtonEx)sender;
			if(btn.UpImage == this._tpsRm.GetImage("DPdigital_1_button_up.png")) 
			{
				newVal = 0.0f;
			}
			else if(btn.UpImage == this._tpsRm.GetImage("DPdigital_0_button_up.png")) 
			{
				newVal = 1.0f;
			}
			WriteSignalValue(4,newVal);
		}

		

		private void _butGun5_Click(object sender, EventArgs e)
		{
			float newVal = 0.0f;

			TpsCtrlPicButtonEx btn = (TpsCtrlPicButtonEx)sender;
			if(btn.UpImage == this._tpsRm.GetImage("DPdigital_1_button_up.png")) 
			{
				newVal = 0.0f;
			}
			else if(btn.UpImage == this._tpsRm.GetImage("DPdigital_0_button_up.png")) 
			{
				newVal = 1.0f;
			}
			WriteSignalValue(5,newVal);
		}


		private void WriteSignalValue(int gunNo, float newVal)
		{
			try
			{
				// Gun 1 maps to GunSignals[0]. Any exception, including a bad index or cast, is
				// caught below and shown to the user instead of escaping the click handler.
				GunSignal gunSignal = (GunSignal)DispenseViewProcess.CurrentEquipment.GunSignals[gunNo-1];
				gunSignal.WriteToController(newVal);
			}
			catch(Exception ex)
			{
				// If the exception message contains this code, the dialog uses the two fixed
				// resource strings. Any other error shows the full exception text inside the
				// formatted error message.
				if(ex.Message.LastIndexOf("0xc0048415") >= 0)
				{
					GTPUMessageBox.Show(Parent.Parent, null, this._tpsRm.GetString("VIEWUAS_TXT_ACCDENIEDMSG"), this._tpsRm.GetString("VIEWFPSYS_TXT_UASVIEWLEVEL"), System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxButtons.OK);	
				}
				else
				{
					GTPUMessageBox.Show(Parent.Parent, null, string.Format(this._tpsRm.GetString("OPTGLD_MSGBOX_TXT_SETSIGNALERROR"), ex.ToString()), this._tpsRm.GetString("OPTGLD_MSGBOX_CAPTION_UNEXPECTED"), System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxButtons.OK);
				}
			}
		}

		

		/// <summary>
		/// Re-reads the gun count, and rebuilds the rows only if the count changed. If no config
		/// matches, the old count is kept.
		/// </summary>
		private void UpdateNoOfGuns()
		{
			int oldNoOfGuns = this._noOfGunsToShow;
			foreach(GuiConfig_Equipment gce in this._dispenseSystem.GuiConfigs)
			{
				if(gce.EqNo == DispenseViewProcess.CurrentEquipment.EqNo)
				{
					this._noOfGunsToShow = gce.NoOfGuns;
				}
			}
			if(oldNoOfGuns != this._noOfGunsToShow)
			{
				// Remove all labels from group box
				foreach(TpsLabel lbl in this._labels)
				{
					// Controls are removed using the current AutoAppearance. This assumes the
					// group box holds the picture set or the button set that this flag selects.
					this._groupBox.Controls.Remove(lbl);
				}

				// Remove pictureboxes or buttons from groupbox depending on 
				// which appearance
				if(DispenseViewProcess.AutoAppearance)
				{
					foreach(PictureBox pic in this._picBoxes)
					{
						this._groupBox.Controls.Remove(pic);
					}
				}
				else
				{
					foreach(TpsCtrlPicButtonEx btn in this._buttons)
					{
						this._groupBox.Controls.Remove(btn);
					}
				}
				// The lists must be emptied before AddLabelsImagesButtons, which appends without
				// clearing. Calling it again without clearing would add duplicate rows.
				this._labels.Clear();
				this._picBoxes.Clear();
 				this._buttons.Clear();

				AddLabelsImagesButtons();
			}
		}

		/// <summary>
		/// Rows are added cumulatively. For example, a count of 3 runs AddNoOne, AddNoTwo and
		/// AddNoThree, giving three labels, three pictures and three buttons. Only one of the two
		/// control sets is then placed in the group box.
		/// </summary>
		private void AddLabelsImagesButtons()
		{
			if(this._noOfGunsToShow >= 1)
			{
				AddNoOne();
			}
			if(this._noOfGunsToShow >= 2)
			{
				AddNoTwo();
			}
			if(this._noOfGunsToShow >= 3)
			{
				AddNoThree();
			}
			if(this._noOfGunsToShow >= 4)
			{
				AddNoFour();
			}
			if(this._noOfGunsToShow >= 5)
			{
				AddNoFive();
			}
			foreach(TpsLabel lbl in this._labels)
			{
				this._groupBox.Controls.Add(lbl);
			}

			if(DispenseViewProcess.AutoAppearance)
			{
				foreach(PictureBox pic in this._picBoxes)
				{
					this._groupBox.Controls.Add(pic);
				}
			}
			else
			{
				foreach(TpsCtrlPicButtonEx btn in this._buttons)
				{
					this._groupBox.Controls.Add(btn);
				}
			}
		}

		private void AddImage(float val, PictureBox pic)
		{
			// Any nonzero value, including a negative one, shows the "1" image; only exactly 0.0
			// shows the "0" image.
			if(val != 0.0f)
			{
				pic.Image = this._tpsRm.GetImage("DPdigital_1.png");
				pic.Invalidate();
			}
			else 
			{
				pic.Image = this._tpsRm.GetImage("DPdigital_0.png");
				pic.Invalidate();
			}
		}

		private void AddImage(float val, TpsCtrlPicButtonEx btn)
		{
			if(val != 0.0f)
			{
				// The up and down images are set to the same image, so pressing the button does
				// not change its look. The click handlers read UpImage to decide which value to
				// write.
				btn.UpImage = this._tpsRm.GetImage("DPdigital_1_button_up.png");
				btn.DownImage = this._tpsRm.GetImage("DPdigital_1_button_up.png");
				btn.Invalidate();
			}
			else 
			{
				btn.UpImage = this._tpsRm.GetImage("DPdigital_0_button_up.png");
				btn.DownImage = this._tpsRm.GetImage("DPdigital_0_button_up.png");
				btn.Invalidate();
			}
		}

		private void AddNoOne()
		{	
			this._labels.Add(this._lbl1);
			this._picBoxes.Add(this._imageGun1);
			this._buttons.Add(this._butGun1);
		}
		
		private void AddNoTwo()
		{
			this._labels.Add(this._lbl2);
			this._picBoxes.Add(this._imageGun2);
			this._buttons.Add(this._butGun2);
		}

		private void AddNoThree()
		{
			this._labels.Add(this._lbl3);
			this._picBoxes.Add(this._imageGun3);
			this._buttons.Add(this._butGun3);
		}

		private void AddNoFour()
		{
			this._labels.Add(this._lbl4);
			this._picBoxes.Add(this._imageGun4);
			this._buttons.Add(this._butGun4);
		}

		private void AddNoFive()
		{
			this._labels.Add(this._lbl5);
			this._picBoxes.Add(this._imageGun5);
			this._buttons.Add(this._butGun5);
		}
		
		/// <summary>
		/// Refreshes every signal of the current equipment, including guns whose rows are not
		/// shown. The images of those hidden controls are updated anyway.
		/// </summary>
		private void UpdateGunValues()
		{
			foreach (GunSignal gunsig  in DispenseViewProcess.CurrentEquipment.GunSignals)
			{
				UpdateGunValue(gunsig.DefaultName, gunsig.Value);
			}
		}

		/// <summary>
		/// Swaps the visible control set to match the new flag. Images are then refreshed, because
		/// UpdateGunValue updates only the set for the current mode, so the newly shown set may be
		/// out of date.
		/// </summary>
		internal void ShiftModeAppearance()
		{
			if(DispenseViewProcess.AutoAppearance)
			{
				// Remove buttons
				foreach(TpsCtrlPicButtonEx btn in this._buttons)
				{
					this._groupBox.Controls.Remove(btn);
				}

				// Add pictureboxes
				foreach(PictureBox pic in this._picBoxes)
				{
					this._groupBox.Controls.Add(pic);
				}
			}
			else 
			{
				// Remove pictureboxes
				foreach(PictureBox pic in this._picBoxes)
				{
					this._groupBox.Controls.Remove(pic);
				}

				// Add buttons
				foreach(TpsCtrlPicButtonEx btn in this._buttons)
				{
					this._groupBox.Controls.Add(btn);
				}

			}
			UpdateGunValues();
		}

		internal void ShowGunValues()
		{
			// The count is updated first so that rows added by a rebuild get their values in the
			// following refresh.
			UpdateNoOfGuns();
			UpdateGunValues();
		}

		internal void DisplayGunSignalValues()
		{
			UpdateGunValues();
		}

		internal void UpdateGunValue(string defaultName, float newVal)
		{
			// The gun number is the tenth character of the default name. For example, a name whose
			// tenth character is '3' updates gun 3. Names shorter than ten characters throw, and
			// any other character updates nothing but still invalidates the control.
			string sgunNo = defaultName.Substring(9,1);
			switch(sgunNo)
			{
				case "1":
					if(DispenseViewProcess.AutoAppearance)
					{
						AddImage(newVal, this._imageGun1);
					}
					else
					{
						AddImage(newVal, this._butGun1);
					}
					break;

				case "2":
					if(DispenseViewProcess.AutoAppearance)
					{
						AddImage(newVal, this._imageGun2);
					}
					else
					{
						AddImage(newVal, this._butGun2);
					}
					break;

				case "3":
					if(DispenseViewProcess.AutoAppearance)
					{
						AddImage(newVal, this._imageGun3);
					}
					else
					{
						AddImage(newVal, this._butGun3);
					}
					break;

				case "4":
					if(DispenseViewProcess.AutoAppearance)
					{
						AddImage(newVal, this._imageGun4);
					}
					else
					{
						AddImage(newVal, this._butGun4);
					}
					break;

				case "5":
					if(DispenseViewProcess.AutoAppearance)
					{
						AddImage(newVal, this._imageGun5);
					}
					else
					{
						AddImage(newVal, this._butGun5);
					}
					break;
			}
			Invalidate();
		}

	}
}
