using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Processes.Dispense;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The process screen opened as the pendant host opens it, over the shipped controller file with
/// the given lines after it (a later line for a name replaces the shipped one).
/// </summary>
internal class Pendant : IDisposable
{
	public readonly Controller Controller;
	public readonly DispenseViewProcess View;

	public Pendant(params string[] lines)
	{
		string here = Path.GetDirectoryName(typeof(Pendant).Assembly.Location);
		string file = Path.GetTempFileName();
		ArrayList all = new ArrayList(File.ReadAllLines(Path.Combine(here, "controller.txt")));
		all.AddRange(lines);
		File.WriteAllLines(file, (string[])all.ToArray(typeof(string)));
		Controller = new Controller(file);
		File.Delete(file);
		// A new process has chosen no equipment yet.
		typeof(DispenseViewProcess).GetField("_selectedEq", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		View = new DispenseView(Controller).Activate();
		View.Show();
		Application.DoEvents();
	}

	public TpsResourceManager Rm
	{
		get { return Get<TpsResourceManager>("_tpsRm"); }
	}

	/// <summary>
	/// Changes a signal from another thread, as the plant does through the host, while the screen
	/// goes on handling its messages.
	/// </summary>
	public void Plant(string name, float value)
	{
		Exception error = null;
		Thread plant = new Thread(delegate()
		{
			try { Controller.GetSignal(name).Value = value; }
			catch (Exception exc) { error = exc; }
		});
		plant.Start();
		while (plant.IsAlive)
			Application.DoEvents();
		Application.DoEvents();
		if (error != null)
			throw new Exception("The plant's change failed", error);
	}

	public float Value(string name)
	{
		return Controller.GetSignal(name).Value;
	}

	/// <summary>
	/// A private field of the screen, or of its parts: "_dispenseGun._butGun1".
	/// </summary>
	public T Get<T>(string path)
	{
		object owner = View;
		foreach (string name in path.Split('.'))
		{
			FieldInfo field = null;
			for (Type type = owner.GetType(); field == null; type = type.BaseType)
				field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
			owner = field.GetValue(owner);
		}
		return (T)owner;
	}

	public static int Count<T>(Control parent)
	{
		int count = 0;
		foreach (Control control in parent.Controls)
			if (control is T)
				count++;
		return count;
	}

	public static string[] MessageBoxCaptions()
	{
		ArrayList captions = new ArrayList();
		foreach (Form form in Application.OpenForms)
			if (form is GTPUMessageBox)
				captions.Add(form.Text);
		return (string[])captions.ToArray(typeof(string));
	}

	public void Dispose()
	{
		ArrayList open = new ArrayList(Application.OpenForms);
		foreach (Form form in open)
			form.Close();
		View.Dispose();
		Application.DoEvents();
	}
}
