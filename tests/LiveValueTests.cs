/*
 * Opens the screen through Pendant, changes controller signals from another thread with Plant,
 * then reads the screen's private fields by path and checks meters, button images, menu checks and
 * visibility. Images are compared with Assert.Same, which works because the resource manager hands
 * out one instance per file name.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Processes.Dispense;
using DRAVEVIO.Robotics.Tps.Controls;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using PictureBox = DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox;

public class LiveValueTests
{
	[Fact]
	public void SelectedEquipmentsChangesShowAndOtherEquipmentsDoNot()
	{
		using (Pendant pendant = new Pendant())
		{
			AnalogMeter f1 = pendant.Get<AnalogMeter>("_dispenseFlow._voltMeterF1");
			AnalogMeter f2 = pendant.Get<AnalogMeter>("_dispenseFlow._voltMeterF2");
			// Each value reaches the meter and the flow button's text once Plant has pumped the UI
			// messages.
			pendant.Plant("aoEq1_F1", 60);
			pendant.Plant("aoEq1_F2", 20);
			Assert.Equal(new object[] { 60.0, "60", 20.0 }, new object[] { f1.Value, pendant.Get<Control>("_dispenseFlow._btnFlow1").Text, f2.Value });
			// A change of 3 or less is not shown.
			pendant.Plant("aoEq1_F1", 63);
			// Going from 60 to 63 is a change of 3, so the meter keeps 60.
			Assert.Equal(60.0, f1.Value);

			// Gun 2 and the error input switched on give the on images, the error one in red;
			// over-speed and active switched off give the off image.
			pendant.Plant("doEq1_Gun2", 1);
			pendant.Plant("diEq1_Err", 1);
			pendant.Plant("diEq1_Spd", 0);
			pendant.Plant("doEq1_Active", 0);
			AssertButtons(pendant, "_dispenseGun._butGun2", "DPdigital_1_button_up.png", "_dispenseStatusSignals._btnError", "DPdigital_1_red_button_up.png",
				"_dispenseStatusSignals._btnOverSpeed", "DPdigital_0_button_up.png", "_dispenseStatusSignals._btnActive", "DPdigital_0_button_up.png");

			// Equipment 2 is not the one shown, so none of these five changes may reach the
			// screen: the meter and all four buttons keep equipment 1's values.
			pendant.Plant("aoEq2_F1", 10);
			pendant.Plant("doEq2_Gun2", 0);
			pendant.Plant("diEq2_Err", 0);
			pendant.Plant("diEq2_Spd", 1);
			pendant.Plant("doEq2_Active", 1);
			Assert.Equal(60.0, f1.Value);
			AssertButtons(pendant, "_dispenseGun._butGun2", "DPdigital_1_button_up.png", "_dispenseStatusSignals._btnError", "DPdigital_1_red_button_up.png",
				"_dispenseStatusSignals._btnOverSpeed", "DPdigital_0_button_up.png", "_dispenseStatusSignals._btnActive", "DPdigital_0_button_up.png");
		}
	}

	// Pairs of a button and the image it must show.
	private static void AssertButtons(Pendant pendant, params string[] buttonsAndImages)
	{
		// Even entries are field paths, and each odd entry is the image file name for the path
		// before it.
		for (int i = 0; i < buttonsAndImages.Length; i += 2)
			Assert.Same(pendant.Rm.GetImage(buttonsAndImages[i + 1]), pendant.Get<TpsCtrlPicButtonEx>(buttonsAndImages[i]).UpImage);
	}

	[Fact]
	public void NeedleInTheUpperHalfOfARaisedRangeIsDrawnFull()
	{
		// The extra line replaces the shipped aoEq1_F1 with range 20..40 and value 35; F1 passes
		// with at least three quarters of F2's red pixels.
		using (Pendant pendant = new Pendant("aoEq1_F1 20 40 35"))
		{
			// 35 of 20..40 and 65 of 0..100 lie at about the same angle, so their needles match.
			Assert.InRange(RedPixels(pendant.Get<Control>("_dispenseFlow._voltMeterF1")), RedPixels(pendant.Get<Control>("_dispenseFlow._voltMeterF2")) * 3 / 4, int.MaxValue);
		}
	}

	/// <summary>
	/// Counts the pixels in a drawing of the control whose ARGB equals pure red exactly, so only a
	/// needle painted in Color.Red counts.
	/// </summary>
	private static int RedPixels(Control meter)
	{
		int count = 0;
		using (Bitmap bitmap = new Bitmap(meter.Width, meter.Height))
		{
			meter.DrawToBitmap(bitmap, new Rectangle(Point.Empty, meter.Size));
			for (int x = 0; x < bitmap.Width; x++)
				for (int y = 0; y < bitmap.Height; y++)
					if (bitmap.GetPixel(x, y).ToArgb() == Color.Red.ToArgb())
						count++;
		}
		return count;
	}

	[Fact]
	public void ChoosingAnotherEquipmentShowsItsLayoutAndFollowsIt()
	{
		using (Pendant pendant = new Pendant())
		{
			// The first top-level menu's items are the equipments in configuration order, so index
			// 1 is equipment 2.
			Menu.MenuItemCollection equipments = pendant.View.Menu.MenuItems[0].MenuItems;
			Control guns = pendant.Get<Control>("_dispenseGun._groupBox");
			AnalogMeter f1 = pendant.Get<AnalogMeter>("_dispenseFlow._voltMeterF1");
			Control[] flow2 = { pendant.Get<Control>("_dispenseFlow._voltMeterF2"), pendant.Get<Control>("_dispenseFlow._btnFlow2") };

			// Choosing equipment 2 moves the check mark and shows its configured name, guns, flows
			// and current values.
			equipments[1].PerformClick();
			Assert.Equal("Glue station 2", pendant.Get<TpsLabel>("_lblEquipmentValue").Text);
			Assert.Equal(new bool[] { false, true }, new bool[] { equipments[0].Checked, equipments[1].Checked });
			// Fewer guns after more.
			Assert.Equal(new int[] { 2, 2 }, new int[] { Pendant.Count<TpsLabel>(guns), Pendant.Count<TpsCtrlPicButtonEx>(guns) });
			// Flow 2 is hidden by the configuration.
			Assert.Equal(new bool[] { true, false, false }, new bool[] { f1.Visible, flow2[0].Visible, flow2[1].Visible });
			Assert.Equal(new object[] { "Glue", 120.0 }, new object[] { f1.Title, f1.Value });
			AssertButtons(pendant, "_dispenseGun._butGun1", "DPdigital_0_button_up.png", "_dispenseStatusSignals._btnError", "DPdigital_1_red_button_up.png");

			// After the switch only equipment 2's changes reach the meter: 200 shows, and the
			// later 10 for equipment 1 does not.
			pendant.Plant("aoEq2_F1", 200);
			pendant.Plant("aoEq1_F1", 10);
			Assert.Equal(200.0, f1.Value);

			// Back on equipment 1, the gun group and the _buttons list both hold five, and the
			// meter shows 10, the value set while equipment 2 was shown.
			equipments[0].PerformClick();
			Assert.Equal(new bool[] { true, false }, new bool[] { equipments[0].Checked, equipments[1].Checked });
			Assert.Equal(5, Pendant.Count<TpsCtrlPicButtonEx>(guns));
			Assert.Equal(5, pendant.Get<ArrayList>("_dispenseGun._buttons").Count);
			Assert.Equal(new bool[] { true, true }, new bool[] { flow2[0].Visible, flow2[1].Visible });
			Assert.Equal(new object[] { "Bead", 10.0 }, new object[] { f1.Title, f1.Value });
			AssertButtons(pendant, "_dispenseGun._butGun1", "DPdigital_1_button_up.png", "_dispenseStatusSignals._btnError", "DPdigital_0_button_up.png");
		}
	}

	[Fact]
	public void ModeAndProgramSignalsSwitchTheAppearanceWithCurrentValues()
	{
		using (Pendant pendant = new Pendant())
		{
			Control guns = pendant.Get<Control>("_dispenseGun._groupBox");
			Control status = pendant.Get<Control>("_dispenseStatusSignals._groupBox");
			Control label = pendant.Get<Control>("_dispenseFlow._tbox1");
			Control button = pendant.Get<Control>("_dispenseFlow._btnFlow1");

			// In Auto the gun and status groups show pictures instead of buttons, and flow 1 shows
			// as a label instead of a button.
			pendant.Plant("soAutoOn", 1);
			Assert.Equal(new int[] { 5, 0, 3, 0 }, new int[] { Pendant.Count<PictureBox>(guns), Pendant.Count<TpsCtrlPicButtonEx>(guns), Pendant.Count<PictureBox>(status), Pendant.Count<TpsCtrlPicButtonEx>(status) });
			Assert.Equal(new object[] { true, false, "40" }, new object[] { label.Visible, button.Visible, label.Text });
			Assert.Same(pendant.Rm.GetImage("DPdigital_1_red.png"), pendant.Get<PictureBox>("_dispenseStatusSignals._overSpeed").Image);

			// Gun 2 changes while in Auto; back in Manual its button must show the current value,
			// 1.
			pendant.Plant("doEq1_Gun2", 1);
			pendant.Plant("soAutoOn", 0);
			Assert.Equal(new int[] { 0, 5, 0, 3 }, new int[] { Pendant.Count<PictureBox>(guns), Pendant.Count<TpsCtrlPicButtonEx>(guns), Pendant.Count<PictureBox>(status), Pendant.Count<TpsCtrlPicButtonEx>(status) });
			Assert.Equal(new object[] { false, true, "40" }, new object[] { label.Visible, button.Visible, button.Text });
			Assert.Same(pendant.Rm.GetImage("DPdigital_1_button_up.png"), pendant.Get<TpsCtrlPicButtonEx>("_dispenseGun._butGun2").UpImage);

			// Program execution alone, in Manual, also brings the pictures back.
			pendant.Plant("soCycleOn", 1);
			Assert.Equal(new int[] { 5, 3 }, new int[] { Pendant.Count<PictureBox>(guns), Pendant.Count<PictureBox>(status) });
		}
	}

	[Fact]
	public void DryRunSignalShowsAndHidesThePicture()
	{
		using (Pendant pendant = new Pendant())
		{
			// The dry-run picture of the dialog base starts hidden and follows doDryRun both ways.
			Control picture = pendant.Get<Control>("_picDPdrymode");
			Assert.False(picture.Visible);
			pendant.Plant("doDryRun", 1);
			Assert.True(picture.Visible);
			pendant.Plant("doDryRun", 0);
			Assert.False(picture.Visible);
		}
	}

	[Fact]
	public void LateReadinessShowsTheRebuiltScreenLive()
	{
		// With doDispReady at 0 the screen opens unsubscribed, so the change to 80 leaves the
		// meter at 40.
		using (Pendant pendant = new Pendant("doDispReady 0 1 0"))
		{
			Control firstFlow = pendant.Get<Control>("_dispenseFlow");
			Assert.Equal(5, Pendant.Count<TpsLabel>(pendant.Get<Control>("_dispenseGun._groupBox")));
			pendant.Plant("aoEq1_F1", 80);
			Assert.Equal(40.0, pendant.Get<AnalogMeter>("_dispenseFlow._voltMeterF1").Value);

			// Readiness replaces the flow part: the old one is disposed, and the new one lies
			// frontmost at its own place, starts from 80 and follows later changes.
			pendant.Plant("doDispReady", 1);
			Control flow = pendant.Get<Control>("_dispenseFlow");
			Assert.NotSame(firstFlow, flow);
			Assert.True(firstFlow.IsDisposed);
			Assert.Same(flow, flow.Parent.GetChildAtPoint(new Point(flow.Left + 10, flow.Top + 10)));
			AnalogMeter f1 = pendant.Get<AnalogMeter>("_dispenseFlow._voltMeterF1");
			Assert.Equal(80.0, f1.Value);
			pendant.Plant("aoEq1_F1", 20);
			Assert.Equal(20.0, f1.Value);
		}
	}

	[Fact]
	public void EquipmentChosenBeforeReadinessIsLeftWhenAnotherIsChosen()
	{
		// Equipment 2 is chosen while the system is not ready; after readiness, choosing equipment
		// 1 must leave equipment 2's changes unshown, so the meter stays at 40.
		using (Pendant pendant = new Pendant("doDispReady 0 1 0"))
		{
			pendant.View.Menu.MenuItems[0].MenuItems[1].PerformClick();
			pendant.Plant("doDispReady", 1);
			pendant.View.Menu.MenuItems[0].MenuItems[0].PerformClick();
			pendant.Plant("aoEq2_F1", 10);
			Assert.Equal(40.0, pendant.Get<AnalogMeter>("_dispenseFlow._voltMeterF1").Value);
		}
	}
}
