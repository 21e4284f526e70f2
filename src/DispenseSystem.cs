using System;
using System.Collections;
using System.Xml;
using DRAVEVIO.Robotics.Controllers;

namespace DRAVEVIO.Robotics.Processes.Dispense
{
	/// <summary>
	/// The dispense equipments of the configuration file, in file order, with their controller
	/// signals; the global state; and whether the dispense system is ready.
	/// </summary>
	public class DispenseSystem
	{
		private ArrayList _equipments = new ArrayList();
		private ArrayList _guiConfigs = new ArrayList();
		private ArrayList _equipmentNames = new ArrayList();
		private GlobalState _globalState;
		private Signal _readySignal;

		public event EventHandler ReadyChanged;

		public DispenseSystem(Controller controller, string configFile)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(configFile);
			foreach (XmlElement element in doc.DocumentElement.GetElementsByTagName("Equipment"))
			{
				GuiConfig_Equipment guiCfg = new GuiConfig_Equipment();
				guiCfg.EqNo = XmlConvert.ToInt32(element.GetAttribute("EqNo"));
				guiCfg.NoOfGuns = XmlConvert.ToInt32(element.GetAttribute("NoOfGuns"));
				guiCfg.ViewFlow1 = XmlConvert.ToBoolean(element.GetAttribute("ViewFlow1"));
				guiCfg.ViewFlow2 = XmlConvert.ToBoolean(element.GetAttribute("ViewFlow2"));
				guiCfg.Flow1Name = element.GetAttribute("Flow1Name");
				guiCfg.Flow2Name = element.GetAttribute("Flow2Name");
				_guiConfigs.Add(guiCfg);
				_equipmentNames.Add(element.GetAttribute("Name"));
				_equipments.Add(new Equipment(controller, guiCfg));
			}
			_globalState = new GlobalState(controller);
			_readySignal = controller.GetSignal("doDispReady");
			_readySignal.Changed += new EventHandler(_readySignal_Changed);
		}

		public ArrayList Equipments
		{
			get { return _equipments; }
		}

		public ArrayList GuiConfigs
		{
			get { return _guiConfigs; }
		}

		public int NoOfEqs
		{
			get { return _equipments.Count; }
		}

		public GlobalState GlobalState
		{
			get { return _globalState; }
		}

		public bool Ready
		{
			get { return _readySignal.Value != 0; }
		}

		/// <summary>
		/// The configured name of equipment number eqNo, which is Equipments[eqNo - 1].
		/// </summary>
		public string GetCustomizedEquipmentName(int eqNo)
		{
			return (string)_equipmentNames[eqNo - 1];
		}

		// Raised on whatever thread changed the controller signal.
		private void _readySignal_Changed(object sender, EventArgs e)
		{
			EventHandler handler = ReadyChanged;
			if (handler != null)
				handler(this, e);
		}
	}
}
