using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace style_maker
{
	/// <summary>
	/// A named list of stroke images: the image files of a folder, or strokes taken from a style
	/// or a template (no folder). Folder images are read when first asked for.
	/// </summary>
	public class ImageCollection
	{
		private static readonly string[] s_imageExtensions = { ".png", ".bmp", ".gif", ".jpg", ".jpeg", ".tif", ".tiff" };

		public string Name;
		public string Folder;
		public bool CanRemove;
		public bool CanModify;
		public int Tags;
		public List<string> ImageNames = new List<string>();
		private readonly Dictionary<string, Bitmap> m_images = new Dictionary<string, Bitmap>();

		public static ImageCollection FromFolder(string folder)
		{
			ImageCollection collection = new ImageCollection();
			collection.Folder = folder;
			foreach (string file in Directory.GetFiles(folder))
			{
				if (Array.IndexOf(s_imageExtensions, Path.GetExtension(file).ToLowerInvariant()) != -1)
					collection.ImageNames.Add(Path.GetFileName(file));
			}
			collection.ImageNames.Sort(StringComparer.OrdinalIgnoreCase);
			return collection;
		}

		/// <summary>
		/// A collection of the drawn strokes among the given ones, named "Stroke 1", "Stroke 2"...
		/// </summary>
		public static ImageCollection FromStrokes(IEnumerable<Bitmap> strokes)
		{
			ImageCollection collection = new ImageCollection();
			foreach (Bitmap stroke in strokes)
			{
				if (stroke != null && !StrokeImage.IsBlank(stroke))
				{
					string name = String.Format(StyleMakerApp.Localized("Stroke {0}"), collection.ImageNames.Count + 1);
					collection.ImageNames.Add(name);
					collection.m_images[name] = stroke;
				}
			}
			collection.CanRemove = true;
			return collection;
		}

		/// <summary>
		/// The image of that name; null when there is none or its file can't be read.
		/// </summary>
		public Bitmap GetImage(string name)
		{
			Bitmap image;
			if (!m_images.TryGetValue(name, out image) && Folder != null && ImageNames.Contains(name))
			{
				try
				{
					using (Bitmap file = new Bitmap(Path.Combine(Folder, name)))
						image = new Bitmap(file);
				}
				catch (ArgumentException)
				{
					image = null;
				}
				m_images[name] = image;
			}
			return image;
		}

		public void Delete(string name)
		{
			ImageNames.Remove(name);
			m_images.Remove(name);
			if (Folder != null)
				File.Delete(Path.Combine(Folder, name));
		}
	}
}
