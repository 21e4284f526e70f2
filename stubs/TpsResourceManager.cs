// Stand-in for the teach pendant's resource manager (DRAVEVIO.Robotics.Tps.Resources): texts from the
// project's string table, images from the files embedded in the project's assembly.
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace DRAVEVIO.Robotics.Tps.Resources
{
	public class TpsResourceManager
	{
		private ResourceManager _strings;
		private Assembly _assembly;
		private Hashtable _images = new Hashtable();

		public TpsResourceManager(string baseName, Assembly assembly)
		{
			_strings = new ResourceManager(baseName, assembly);
			_assembly = assembly;
		}

		public string GetString(string key)
		{
			return _strings.GetString(key);
		}

		/// <summary>
		/// Loads an embedded image once; every later call returns the same instance, so callers may
		/// compare images by reference.
		/// </summary>
		public Image GetImage(string fileName)
		{
			Image image = (Image)_images[fileName];
			if (image == null)
			{
				image = new Bitmap(_assembly.GetManifestResourceStream(fileName));
				_images[fileName] = image;
			}
			return image;
		}
	}
}
