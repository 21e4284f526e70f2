using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Resources;
using MenuItem = DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;
using PictureBox = DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox;

namespace DRAVEVIO.Robotics.Processes.Dispense
{
	/// <summary>
	/// Base of the dispense screens: the panel the screen fills, the dry-run picture over its top
	/// right corner (hidden at start) and a menu item that closes the dialog. Both lie on the
	/// dialog's client area, where a screen also lays its keypad, two parents above its controls.
	/// </summary>
	public class DispenseMasterDialog : Form
	{
		protected DispenseSystem _dispenseSystem;
		protected TpsResourceManager _tpsRm;
		protected PictureBox _picDPdrymode;

		private Panel _clientArea;
		private Panel _mainPanel;
		private MenuItem _cancelItem;

		public DispenseMasterDialog(DispenseSystem dpSys, TpsResourceManager tpsRm)
		{
			_dispenseSystem = dpSys;
			_tpsRm = tpsRm;

			_picDPdrymode = new PictureBox();
			_picDPdrymode.Image = _tpsRm.GetImage("DPdrymode.png");
			_picDPdrymode.Size = _picDPdrymode.Image.Size;
			_picDPdrymode.Location = new Point(590, 8);
			_picDPdrymode.Visible = false;

			_mainPanel = new Panel();
			_mainPanel.Dock = DockStyle.Fill;

			_cancelItem = new MenuItem();
			_cancelItem.Click += new EventHandler(_cancelItem_Click);

			_clientArea = new Panel();
			_clientArea.Dock = DockStyle.Fill;
			// Added first, so the picture stays in front of the panel.
			_clientArea.Controls.Add(_picDPdrymode);
			_clientArea.Controls.Add(_mainPanel);
			Controls.Add(_clientArea);
		}

		protected Panel MainPanel
		{
			get { return _mainPanel; }
		}

		protected MenuItem CancelItem
		{
			get { return _cancelItem; }
		}

		/// <summary>
		/// Puts CancelItem into the current Menu, or takes it out.
		/// </summary>
		protected bool CancelItemEnabled
		{
			set
			{
				if (value)
					Menu.MenuItems.Add(_cancelItem);
				else
					Menu.MenuItems.Remove(_cancelItem);
			}
		}

		private void _cancelItem_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
