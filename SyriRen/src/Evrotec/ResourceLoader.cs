using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace SyriRen.Evrotec
{
	/// <summary>
	/// Loads the program's embedded (manifest) resources: images, icons, sounds and XML files. A localized resource
	/// is looked up in the satellite assembly of the current UI culture first, then in the program itself.
	/// The Try… methods give null when the resource is not there.
	/// </summary>
	public class ResourceLoader
	{
		private static readonly ResourceLoader s_current = new ResourceLoader(typeof(ResourceLoader).Assembly);

		private readonly Assembly m_assembly;

		public ResourceLoader(Assembly assembly)
		{
			m_assembly = assembly;
		}

		public static ResourceLoader Current
		{
			get { return s_current; }
		}

		public Stream TryLoadLocalizedStreamResource(string resourceName, bool localized)
		{
			if (localized)
			{
				for (CultureInfo culture = CultureInfo.CurrentUICulture; !culture.Equals(CultureInfo.InvariantCulture); culture = culture.Parent)
				{
					Assembly satellite;
					try
					{
						satellite = m_assembly.GetSatelliteAssembly(culture);
					}
					catch (Exception)
					{
						continue;
					}
					Stream localizedStream = satellite.GetManifestResourceStream(resourceName);
					if (localizedStream != null)
					{
						return localizedStream;
					}
				}
			}
			return m_assembly.GetManifestResourceStream(resourceName);
		}

		public Stream TryLoadLocalizedStreamResource(string resourceName)
		{
			return TryLoadLocalizedStreamResource(resourceName, true);
		}

		public Bitmap TryLoadLocalizedBitmapResource(string resourceName, bool localized)
		{
			Stream stream = TryLoadLocalizedStreamResource(resourceName, localized);
			// GDI+ needs the stream for the bitmap's lifetime: the bitmap keeps it.
			return stream == null ? null : new Bitmap(stream);
		}

		public Bitmap TryLoadLocalizedBitmapResource(string resourceName)
		{
			return TryLoadLocalizedBitmapResource(resourceName, true);
		}

		public Image TryLoadLocalizedImageResource(string resourceName)
		{
			Stream stream = TryLoadLocalizedStreamResource(resourceName, true);
			return stream == null ? null : Image.FromStream(stream);
		}

		public Icon TryLoadLocalizedIconResource(string resourceName, Size size)
		{
			using (Stream stream = TryLoadLocalizedStreamResource(resourceName, true))
			{
				return stream == null ? null : new Icon(stream, size);
			}
		}

		public Icon TryLoadLocalizedIconResource(string resourceName)
		{
			using (Stream stream = TryLoadLocalizedStreamResource(resourceName, true))
			{
				return stream == null ? null : new Icon(stream);
			}
		}

		/// <summary>Writes a resource to a file; false when the resource is not there or the file can't be written.</summary>
		public bool TrySaveLocalizedStreamResource(string resourceName, string filePath, bool localized)
		{
			try
			{
				using (Stream stream = TryLoadLocalizedStreamResource(resourceName, localized))
				{
					if (stream == null)
					{
						return false;
					}
					using (FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write))
					{
						stream.CopyTo(file);
					}
				}
				return true;
			}
			catch (IOException)
			{
				return false;
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}
		}
	}
}
