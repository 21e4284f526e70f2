/*
 * Checks the dispense screen that the Pendant harness builds. In manual mode, gun and status
 * signals appear as picture buttons and flow 1 appears as a button. In automatic mode they appear
 * as plain pictures and flow 1 as a text box, with the same values. A second test closes the
 * screen, then changes signals and expects no message boxes.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.Processes.Dispense;
using DRAVEVIO.Robotics.Tps.Controls;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using PictureBox = DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox;

public class ScreenTests
{
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void OpensWithTheFirstEquipmentAndClosesFromTheMenu(int autoOn)
	{
		// The soAutoOn line's last number, 0 or 1, sets the mode, and auto drives every branching
		// assertion below.
		using (Pendant pendant = new Pendant("soAutoOn 0 1 " + autoOn))
		{
			DispenseViewProcess view = pendant.View;
			bool auto = autoOn == 1;
			Assert.Equal("Dispense Process", view.Text);
			Assert.Equal("Sealer station 1", pendant.Get<TpsLabel>("_lblEquipmentValue").Text);

			Control guns = pendant.Get<Control>("_dispenseGun._groupBox");
			Assert.Equal(5, Pendant.Count<TpsLabel>(guns));
			// All five gun labels stay, while the five gun indicators switch between pictures and
			// buttons by mode.
			Assert.Equal(auto ? 5 : 0, Pendant.Count<PictureBox>(guns));
			Assert.Equal(auto ? 0 : 5, Pendant.Count<TpsCtrlPicButtonEx>(guns));
			object gun1 = auto ? (object)pendant.Get<PictureBox>("_dispenseGun._imageGun1").Image : pendant.Get<TpsCtrlPicButtonEx>("_dispenseGun._butGun1").UpImage;
			Assert.Same(pendant.Rm.GetImage(auto ? "DPdigital_1.png" : "DPdigital_1_button_up.png"), gun1);

			AnalogMeter f1 = pendant.Get<AnalogMeter>("_dispenseFlow._voltMeterF1");
			AnalogMeter f2 = pendant.Get<AnalogMeter>("_dispenseFlow._voltMeterF2");
			Assert.Equal(new object[] { "Bead", 40.0, "Swirl", 65.0 }, new object[] { f1.Title, f1.Value, f2.Title, f2.Value });
			Assert.Equal(!auto, pendant.Get<Control>("_dispenseFlow._btnFlow1").Visible);
			Assert.Equal(auto, pendant.Get<Control>("_dispenseFlow._tbox1").Visible);
			// Flow 1 reads 40 in both modes, and only the control that carries that text changes.
			Assert.Equal("40", pendant.Get<Control>(auto ? "_dispenseFlow._tbox1" : "_dispenseFlow._btnFlow1").Text);

			Control status = pendant.Get<Control>("_dispenseStatusSignals._groupBox");
			Assert.Equal(auto ? 3 : 0, Pendant.Count<PictureBox>(status));
			Assert.Equal(auto ? 0 : 3, Pendant.Count<TpsCtrlPicButtonEx>(status));

			Menu.MenuItemCollection items = view.Menu.MenuItems;
			Assert.Equal(new string[] { "Equipment", "Close" }, new string[] { items[0].Text, items[1].Text });
			Assert.Equal(new string[] { "Sealer station 1", "Glue station 2" }, new string[] { items[0].MenuItems[0].Text, items[0].MenuItems[1].Text });
			// Equipment lists exactly two entries, and the first is the one shown on open.
			Assert.Equal(2, items[0].MenuItems.Count);

			// Close disposes the view rather than hiding it.
			items[1].PerformClick();
			Assert.True(view.IsDisposed);
		}
	}

	[Theory]
	[InlineData(1)]
	[InlineData(0)]
	public void ClosedScreenGetsNoControllerChanges(int ready)
	{
		using (Pendant pendant = new Pendant("doDispReady 0 1 " + ready))
		{
			pendant.View.Close();
			// Writing 1 - ready makes doDispReady really change in both cases, not just be
			// rewritten.
			pendant.Plant("doDispReady", 1 - ready);
			pendant.Plant("soAutoOn", 1);
			pendant.Plant("doDryRun", 1);
			pendant.Plant("aoEq1_F1", 90);
			pendant.Plant("doEq1_Gun2", 1);
			pendant.Plant("diEq1_Err", 1);
			pendant.Plant("doEq1_Active", 0);
			// Any message box the closed screen raised while handling these changes would be
			// captured here.
			Assert.Empty(Pendant.MessageBoxCaptions());
		}
	}
}
