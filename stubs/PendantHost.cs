// Stand-in for the teach pendant host program that loads the dispense option: it opens the process
// screen over a controller stand-in, and standard input plays the plant changing the controller's
// signals.
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Processes.Dispense;

namespace DRAVEVIO.Robotics.Tps
{
	public class PendantHost
	{
		private static Controller _controller;

		[STAThread]
		public static void Main(string[] args)
		{
			_controller = new Controller(args[0]);
			Thread plant = new Thread(new ThreadStart(ReadPlant));
			plant.IsBackground = true;
			plant.Start();
			Application.Run(new DispenseView(_controller).Activate());
		}

		/// <summary>
		/// "NAME VALUE" sets a signal's value; "NAME" alone prints it.
		/// </summary>
		private static void ReadPlant()
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 0)
					continue;
				try
				{
					Signal signal = _controller.GetSignal(parts[0]);
					if (parts.Length > 1)
						signal.Value = float.Parse(parts[1], CultureInfo.InvariantCulture);
					else
						Console.WriteLine(signal.Name + " " + signal.Value.ToString(CultureInfo.InvariantCulture));
				}
				catch (Exception exc)
				{
					Console.Error.WriteLine(exc.Message);
				}
			}
		}
	}
}
