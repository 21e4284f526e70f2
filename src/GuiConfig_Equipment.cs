namespace DRAVEVIO.Robotics.Processes.Dispense
{
	/// <summary>
	/// How the process screen shows one equipment, as the configuration file gives it.
	/// </summary>
	public class GuiConfig_Equipment
	{
		public int EqNo;
		public int NoOfGuns;
		public bool ViewFlow1;
		public bool ViewFlow2;
		public string Flow1Name;
		public string Flow2Name;
	}
}
