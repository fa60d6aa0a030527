using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace style_maker
{
	/// <summary>
	/// Style files and templates.
	///
	/// A style file is text: a first line naming the format, the settings as "name=value", then
	/// "Width=W", "StrokesPerSet=N" and for each set "Set=L" followed by its N strokes, each a line
	/// "Stroke=" with the stroke's PNG in base64, or nothing for a blank stroke.
	///
	/// A template is a PNG with one empty slot per stroke, framed by a line of kFrameColor, so
	/// that the slots can be found again in the image alone.
	/// </summary>
	public partial class StyleMakerApp
	{
		private const string kStyleFileHeader = "StyleBuilder style 1";
		private static readonly Color kFrameColor = Color.FromArgb(255, 0, 255);
		private const int kTemplateMargin = 20;
		private const int kTemplateSlotGap = 8;
		private const int kTemplateLabelHeight = 24;

		private void ShowError(string format, string fileName)
		{
			MessageBox.Show(String.Format(Localized(format), fileName), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		#region Style files
		public void SaveStyleToFile(string filename)
		{
			using (StreamWriter writer = new StreamWriter(filename))
			{
				writer.WriteLine(kStyleFileHeader);
				foreach (KeyValuePair<string, object> value in m_document.Values)
					writer.WriteLine(value.Key + "=" + TypeDescriptor.GetConverter(value.Value).ConvertToInvariantString(value.Value));
				writer.WriteLine("Width=" + m_document.Width);
				writer.WriteLine("StrokesPerSet=" + m_document.StrokesPerSet);
				foreach (KeyValuePair<int, List<Bitmap>> set in m_document.Sets)
				{
					writer.WriteLine("Set=" + set.Key);
					foreach (Bitmap stroke in set.Value)
						writer.WriteLine("Stroke=" + (stroke == null ? "" : Convert.ToBase64String(PngBytes(stroke))));
				}
			}
		}

		private static byte[] PngBytes(Bitmap image)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				image.Save(stream, ImageFormat.Png);
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Reads a style file; throws when it isn't one.
		/// </summary>
		private static StyleDocument ReadStyleFile(string filename)
		{
			string[] lines = File.ReadAllLines(filename);
			if (lines.Length == 0 || lines[0] != kStyleFileHeader)
				throw new InvalidDataException(filename);

			StyleDocument document = new StyleDocument();
			List<Bitmap> set = null;
			for (int i = 1; i < lines.Length; i++)
			{
				int separator = lines[i].IndexOf('=');
				string name = lines[i].Substring(0, separator);
				string value = lines[i].Substring(separator + 1);
				if (name == "Width")
					document.Width = Int32.Parse(value);
				else if (name == "StrokesPerSet")
					document.StrokesPerSet = Int32.Parse(value);
				else if (name == "Set")
					document.Sets[Int32.Parse(value)] = set = new List<Bitmap>();
				else if (name == "Stroke")
					set.Add(value.Length == 0 ? null : new Bitmap(new MemoryStream(Convert.FromBase64String(value))));
				else
					document.Values[name] = TypeDescriptor.GetConverter(document.Values[name]).ConvertFromInvariantString(value);
			}
			if (document.Sets.Count == 0)
				throw new InvalidDataException(filename);
			document.ResizeSets(document.StrokesPerSet);
			return document;
		}

		private static StyleDocument ReadStyleFileOrNull(string filename)
		{
			try
			{
				return ReadStyleFile(filename);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Opens the style file as the document; false, and the document as it was, when the file
		/// can't be read.
		/// </summary>
		public bool NewDocumentFromStyleFile(string fileName)
		{
			StyleDocument document = ReadStyleFileOrNull(fileName);
			if (document == null)
				return false;
			Replace(document, fileName, false);
			return true;
		}
		#endregion

		#region Templates
		/// <summary>
		/// Writes a template: for each group a label and numStrokesPerGroup empty slots of its
		/// length by strokeWidth, one under the other.
		/// </summary>
		public unsafe bool GenerateTemplate(string imgFileName, uint strokeWidth,
									uint numStrokesPerGroup, uint numGroups, uint* groupStrokeLength)
		{
			int longest = 0;
			for (int g = 0; g < numGroups; g++)
				longest = Math.Max(longest, (int)groupStrokeLength[g]);
			int slotHeight = (int)strokeWidth + 2 + kTemplateSlotGap;
			int groupHeight = kTemplateLabelHeight + (int)numStrokesPerGroup * slotHeight;
			if (longest == 0 || strokeWidth == 0 || numStrokesPerGroup == 0)
				return false;

			try
			{
				using (Bitmap template = StrokeImage.Blank(longest + 2 + 2 * kTemplateMargin, (int)numGroups * groupHeight + 2 * kTemplateMargin))
				{
					using (Graphics g = Graphics.FromImage(template))
					using (Font font = new Font(FontFamily.GenericSansSerif, 10))
					using (Pen frame = new Pen(kFrameColor))
					{
						int y = kTemplateMargin;
						for (int group = 0; group < numGroups; group++)
						{
							int length = (int)groupStrokeLength[group];
							g.DrawString(String.Format(Localized("Stroke length {0}"), length), font, Brushes.Black, kTemplateMargin, y);
							y += kTemplateLabelHeight;
							for (int slot = 0; slot < numStrokesPerGroup; slot++, y += slotHeight)
								g.DrawRectangle(frame, kTemplateMargin, y, length + 1, strokeWidth + 1);
						}
					}
					template.Save(imgFileName, ImageFormat.Png);
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// The content of a template's slots, in reading order; null when the file isn't a template.
		/// </summary>
		private static List<Bitmap> ReadTemplate(string fileName)
		{
			int width, height;
			int[] pixels;
			try
			{
				using (Bitmap image = new Bitmap(fileName))
				{
					width = image.Width;
					height = image.Height;
					pixels = StrokeImage.GetPixels(image);
				}
			}
			catch (Exception)
			{
				return null;
			}

			int frame = kFrameColor.ToArgb();
			Func<int, int, bool> isFrame = delegate(int x, int y)
			{
				return x >= 0 && y >= 0 && x < width && y < height && pixels[y * width + x] == frame;
			};
			List<Bitmap> strokes = new List<Bitmap>();
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// A slot's frame starts at its top left corner.
					if (!isFrame(x, y) || isFrame(x - 1, y) || isFrame(x, y - 1) || isFrame(x + 1, y + 1))
						continue;
					int right = x, bottom = y;
					while (isFrame(right + 1, y))
						right++;
					while (isFrame(x, bottom + 1))
						bottom++;
					if (right - x < 2 || bottom - y < 2 || !isFrame(right, bottom))
						continue;

					int[] slot = new int[(right - x - 1) * (bottom - y - 1)];
					for (int row = 0; row < bottom - y - 1; row++)
						Array.Copy(pixels, (y + 1 + row) * width + x + 1, slot, row * (right - x - 1), right - x - 1);
					strokes.Add(StrokeImage.FromPixels(slot, right - x - 1, bottom - y - 1));
				}
			}
			return strokes.Count > 0 ? strokes : null;
		}

		/// <summary>
		/// A new style of the template's slots: a set for each slot length, an empty slot a blank
		/// stroke.
		/// </summary>
		public bool NewDocumentFromTemplate(string fileName)
		{
			List<Bitmap> slots = ReadTemplate(fileName);
			if (slots == null)
				return false;
			StyleDocument document = new StyleDocument();
			document.Width = slots[0].Height;
			int strokesPerSet = 1;
			foreach (Bitmap slot in slots)
			{
				List<Bitmap> set;
				if (!document.Sets.TryGetValue(slot.Width, out set))
					document.Sets[slot.Width] = set = new List<Bitmap>();
				if (set.Count < StyleDocument.kMaxStrokesPerSet)
					set.Add(StrokeImage.IsBlank(slot) ? null : FitWidth(slot, document.Width, true));
				strokesPerSet = Math.Max(strokesPerSet, set.Count);
			}
			document.ResizeSets(strokesPerSet);
			Replace(document, "", true);
			return true;
		}
		#endregion
	}
}
