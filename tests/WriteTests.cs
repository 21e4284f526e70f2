/*
 * Drives the dispense screen's write paths through the Pendant harness: the flow keypad, the gun
 * buttons and the status buttons. Each test clicks a control, then reads back the signal value and
 * the message box captions the harness collected. A rejected write must leave the value unchanged
 * and raise exactly the expected caption.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Controls;
using Xunit;

public class WriteTests
{
	/// <summary>
	/// These are the captions a failed write and a readonly signal produce.
	/// </summary>
	private const string Unexpected = "Unexpected error";
	private const string AccessDenied = "User Authorization System";

	/// <summary>
	/// Looks only at direct children and matches on Text, returning null when none matches.
	/// </summary>
	private static Control Find(Control parent, string text)
	{
		foreach (Control control in parent.Controls)
			if (control.Text == text)
				return control;
		return null;
	}

	/// <summary>
	/// Searches the flow group's grandparent, and a null result means no keypad is open.
	/// </summary>
	private static TpsCtrlNumPadWrapper Keypad(Pendant pendant)
	{
		foreach (Control control in pendant.Get<Control>("_dispenseFlow").Parent.Parent.Controls)
			if (control is TpsCtrlNumPadWrapper)
				return (TpsCtrlNumPadWrapper)control;
		return null;
	}

	[Fact]
	public void FlowKeypadWritesTheTypedValue()
	{
		using (Pendant pendant = new Pendant())
		{
			Button flow1 = pendant.Get<Button>("_dispenseFlow._btnFlow1");
			Button flow2 = pendant.Get<Button>("_dispenseFlow._btnFlow2");
			TextBox target = pendant.Get<TextBox>("_dispenseFlow._numpadTarget");

			flow1.PerformClick();
			TpsCtrlNumPadWrapper keypad = Keypad(pendant);
			Assert.True(keypad.Visible);
			Assert.NotNull(Find(keypad, "0..100"));
			// The target starts as "40", fully selected, so the first key replaces it, and both
			// flow buttons stay disabled until the keypad closes.
			Assert.Equal(new object[] { "40", "40", false, false }, new object[] { target.Text, target.SelectedText, flow1.Enabled, flow2.Enabled });
			((Button)Find(keypad, "7")).PerformClick();
			((Button)Find(keypad, "5")).PerformClick();
			((Button)Find(keypad, "OK")).PerformClick();
			// Typing 7 then 5 gives 75, which aoEq1_F1 reads back as 75f and the button shows.
			Assert.Equal(new object[] { 75f, "75", null, true, true }, new object[] { pendant.Value("aoEq1_F1"), flow1.Text, Keypad(pendant), flow1.Enabled, flow2.Enabled });

			flow2.PerformClick();
			((Button)Find(Keypad(pendant), "3")).PerformClick();
			((Button)Find(Keypad(pendant), "OK")).PerformClick();
			// Flow 2 writes only its own signal, so F1 keeps 75.
			Assert.Equal(new object[] { 3f, "3", null, 75f }, new object[] { pendant.Value("aoEq1_F2"), flow2.Text, Keypad(pendant), pendant.Value("aoEq1_F1") });
			Assert.Empty(Pendant.MessageBoxCaptions());
		}
	}

	/// <summary>
	/// The entry is set directly instead of typed. Empty text and 150, outside 0..100, fail with
	/// the generic caption, and a readonly signal fails with the access caption. Cancel fails
	/// silently, and every case keeps 40, closes the keypad and re-enables the button.
	/// </summary>
	[Theory]
	[InlineData("", "OK", "", Unexpected)]
	[InlineData("150", "OK", "", Unexpected)]
	[InlineData("50", "OK", "aoEq1_F1 0 100 40 readonly", AccessDenied)]
	[InlineData("50", "Cancel", "", null)]
	public void FlowEntryThatCannotBeWrittenWritesNothing(string entry, string key, string line, string caption)
	{
		using (Pendant pendant = new Pendant(line))
		{
			Button flow1 = pendant.Get<Button>("_dispenseFlow._btnFlow1");
			flow1.PerformClick();
			pendant.Get<TextBox>("_dispenseFlow._numpadTarget").Text = entry;
			((Button)Find(Keypad(pendant), key)).PerformClick();
			Assert.Equal(new object[] { 40f, null, true }, new object[] { pendant.Value("aoEq1_F1"), Keypad(pendant), flow1.Enabled });
			Assert.Equal(caption == null ? new string[0] : new string[] { caption }, Pendant.MessageBoxCaptions());
		}
	}

	[Fact]
	public void GunButtonsWriteTheOppositeOfWhatTheyShow()
	{
		using (Pendant pendant = new Pendant())
		{
			for (int gunNo = 1; gunNo <= 5; gunNo++)
			{
				string name = "doEq1_Gun" + gunNo;
				float shown = pendant.Value(name);
				TpsCtrlPicButtonEx button = pendant.Get<TpsCtrlPicButtonEx>("_dispenseGun._butGun" + gunNo);
				button.PerformClick();
				Assert.Equal(1 - shown, pendant.Value(name));
				// For example, if shown is 0, the click writes 1 and the button takes the image
				// for 1.
				Assert.Same(pendant.Rm.GetImage(shown == 0 ? "DPdigital_1_button_up.png" : "DPdigital_0_button_up.png"), button.UpImage);
			}
		}
	}

	[Fact]
	public void StatusButtonsToggleTheirSignals()
	{
		using (Pendant pendant = new Pendant())
		{
			TpsCtrlPicButtonEx error = pendant.Get<TpsCtrlPicButtonEx>("_dispenseStatusSignals._btnError");
			error.PerformClick();
			Assert.Equal(1f, pendant.Value("diEq1_Err"));
			// Err turns on with the red image, and a second click turns it off.
			Assert.Same(pendant.Rm.GetImage("DPdigital_1_red_button_up.png"), error.UpImage);
			error.PerformClick();
			Assert.Equal(0f, pendant.Value("diEq1_Err"));

			pendant.Get<Button>("_dispenseStatusSignals._btnOverSpeed").PerformClick();
			TpsCtrlPicButtonEx active = pendant.Get<TpsCtrlPicButtonEx>("_dispenseStatusSignals._btnActive");
			active.PerformClick();
			// After one click each, both signals read 0.
			Assert.Equal(new float[] { 0, 0 }, new float[] { pendant.Value("diEq1_Spd"), pendant.Value("doEq1_Active") });
			Assert.Same(pendant.Rm.GetImage("DPdigital_0_button_up.png"), active.UpImage);
		}
	}

	[Theory]
	[InlineData("doEq1_Gun1", "_dispenseGun._butGun1")]
	[InlineData("diEq1_Err", "_dispenseStatusSignals._btnError")]
	[InlineData("diEq1_Spd", "_dispenseStatusSignals._btnOverSpeed")]
	[InlineData("doEq1_Active", "_dispenseStatusSignals._btnActive")]
	public void ReadonlySignalShowsAccessDeniedAndKeepsItsValue(string name, string button)
	{
		// The line ends "1 readonly", so the value must still read 1 after the click.
		using (Pendant pendant = new Pendant(name + " 0 1 1 readonly"))
		{
			pendant.Get<Button>(button).PerformClick();
			Assert.Equal(1f, pendant.Value(name));
			Assert.Equal(new string[] { AccessDenied }, Pendant.MessageBoxCaptions());
		}
	}
}
