// Stand-in for the teach pendant's UI library (DRAVEVIO.Robotics.Tps.Windows.Forms and
// DRAVEVIO.Robotics.Tps.Controls): only the members this project calls, on plain System.Windows.Forms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
	public class TpsControl : UserControl
	{
	}

	public class TpsLabel : Label
	{
		public ContentAlignment TextAlignment
		{
			set { TextAlign = value; }
		}
	}

	public class TpsFont
	{
		public static readonly Font Font10b = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold, GraphicsUnit.Pixel);
		public static readonly Font Font11b = new Font(FontFamily.GenericSansSerif, 11f, FontStyle.Bold, GraphicsUnit.Pixel);
		public static readonly Font Font12b = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold, GraphicsUnit.Pixel);
		public static readonly Font Font14b = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold, GraphicsUnit.Pixel);
	}

	public class PictureBox : System.Windows.Forms.PictureBox
	{
	}

	public class MainMenu : System.Windows.Forms.MainMenu
	{
	}

	public class MenuItem : System.Windows.Forms.MenuItem
	{
		// The pendant docks such an item at the right of its menu bar; here it has no effect.
		public bool DockToRight
		{
			set { }
		}
	}

	/// <summary>
	/// A non-modal message window; the caller goes on at once and the callback, if any, runs when the
	/// window is closed. The callers ask for MessageBoxButtons.OK alone, so it has one OK button.
	/// </summary>
	public class GTPUMessageBox : Form
	{
		private GTPUMessageBox(string text, string caption)
		{
			Text = caption;
			Size = new Size(420, 200);
			Label label = new Label();
			label.Text = text;
			label.Dock = DockStyle.Fill;
			Button ok = new Button();
			ok.Text = "OK";
			ok.Dock = DockStyle.Bottom;
			ok.Click += new EventHandler(ok_Click);
			Controls.Add(label);
			Controls.Add(ok);
		}

		public static void Show(Control owner, EventHandler callback, string text, string caption, MessageBoxIcon icon, MessageBoxButtons buttons)
		{
			GTPUMessageBox box = new GTPUMessageBox(text, caption);
			if (callback != null)
				box.Closed += callback;
			if (owner != null)
				box.Owner = owner.FindForm();
			box.Show();
		}

		private void ok_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}

namespace DRAVEVIO.Robotics.Tps.Controls
{
	public class TpsCtrlGroupBox : GroupBox
	{
	}

	/// <summary>
	/// A button that shows UpImage with its Text over it.
	/// </summary>
	public class TpsCtrlPicButtonEx : Button
	{
		private Image _upImage;
		private Image _downImage;

		public Image UpImage
		{
			get { return _upImage; }
			set { _upImage = value; Image = value; }
		}

		public Image DownImage
		{
			get { return _downImage; }
			set { _downImage = value; }
		}
	}

	/// <summary>
	/// A keypad: digit keys, a point key only when EnablePoint, OK and Cancel. The keys type into
	/// Target; OK and Cancel set DialogResult and raise Closed. The value itself is not checked.
	/// </summary>
	public class TpsCtrlNumPadWrapper : UserControl
	{
		private TextBox _target;
		private Label _limits;
		private Button _point;
		private int _min;
		private int _max;
		private DialogResult _dialogResult = DialogResult.None;

		public event EventHandler Closed;

		public TpsCtrlNumPadWrapper()
		{
			Size = new Size(200, 170);
			BorderStyle = BorderStyle.FixedSingle;
			_limits = new Label();
			_limits.Bounds = new Rectangle(5, 2, 190, 20);
			_limits.Visible = false;
			Controls.Add(_limits);
			string keys = "7894561230.";
			// The last key added, ".", is the point key.
			for (int i = 0; i < keys.Length; i++)
			{
				_point = AddKey(keys.Substring(i, 1), new Rectangle(5 + i % 3 * 45, 25 + i / 3 * 35, 40, 30), new EventHandler(Key_Click));
			}
			AddKey("OK", new Rectangle(140, 25, 55, 65), new EventHandler(Ok_Click));
			AddKey("Cancel", new Rectangle(140, 95, 55, 65), new EventHandler(Cancel_Click));
		}

		public TextBox Target
		{
			set { _target = value; }
		}

		public Font LimitFont
		{
			set { _limits.Font = value; }
		}

		public bool DisplayLimits
		{
			set { _limits.Visible = value; }
		}

		public int Min
		{
			set { _min = value; ShowLimits(); }
		}

		public int Max
		{
			set { _max = value; ShowLimits(); }
		}

		public bool EnablePoint
		{
			set { _point.Visible = value; }
		}

		public DialogResult DialogResult
		{
			get { return _dialogResult; }
		}

		private Button AddKey(string text, Rectangle bounds, EventHandler click)
		{
			Button key = new Button();
			key.Text = text;
			key.Bounds = bounds;
			key.Click += click;
			Controls.Add(key);
			return key;
		}

		private void ShowLimits()
		{
			_limits.Text = _min + ".." + _max;
		}

		private void Key_Click(object sender, EventArgs e)
		{
			_target.SelectedText = ((Button)sender).Text;
		}

		private void Ok_Click(object sender, EventArgs e)
		{
			Close(DialogResult.OK);
		}

		private void Cancel_Click(object sender, EventArgs e)
		{
			Close(DialogResult.Cancel);
		}

		private void Close(DialogResult result)
		{
			_dialogResult = result;
			if (Closed != null)
				Closed(this, EventArgs.Empty);
		}
	}
}
