using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace style_maker
{
	/// <summary>
	/// Pixel work on stroke images. A stroke is an image as long as the stroke and as high as the
	/// stroke width; white or transparent pixels are paper, every other pixel is ink.
	/// </summary>
	public static class StrokeImage
	{
		public static int[] GetPixels(Bitmap image)
		{
			int[] pixels = new int[image.Width * image.Height];
			BitmapData data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height),
											  ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < image.Height; y++)
				Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * image.Width, image.Width);
			image.UnlockBits(data);
			return pixels;
		}

		public static Bitmap FromPixels(int[] pixels, int width, int height)
		{
			Bitmap image = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			BitmapData data = image.LockBits(new Rectangle(0, 0, width, height),
											  ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < height; y++)
				Marshal.Copy(pixels, y * width, data.Scan0 + y * data.Stride, width);
			image.UnlockBits(data);
			return image;
		}

		public static bool IsPaper(int argb)
		{
			return (argb >> 24) == 0 || (argb & 0xFFFFFF) == 0xFFFFFF;
		}

		public static bool IsBlank(Bitmap image)
		{
			return Array.TrueForAll(GetPixels(image), IsPaper);
		}

		public static Bitmap Blank(int length, int width)
		{
			Bitmap image = new Bitmap(length, width, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(image))
				g.Clear(Color.White);
			return image;
		}

		public static Bitmap Scale(Image image, int length, int width)
		{
			Bitmap scaled = Blank(length, width);
			using (Graphics g = Graphics.FromImage(scaled))
			{
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;
				g.PixelOffsetMode = PixelOffsetMode.HighQuality;
				g.DrawImage(image, new Rectangle(0, 0, length, width));
			}
			return scaled;
		}

		/// <summary>
		/// Keeps the middle rows of a higher image, or pads a lower one with paper above and below.
		/// </summary>
		public static Bitmap CropOrPad(Image image, int width)
		{
			Bitmap result = Blank(image.Width, width);
			using (Graphics g = Graphics.FromImage(result))
				g.DrawImageUnscaled(image, 0, (width - image.Height) / 2);
			return result;
		}

		/// <summary>
		/// Stretches the tones of the ink so that the darkest becomes black and the lightest white.
		/// </summary>
		public static Bitmap AutoContrast(Bitmap image)
		{
			int[] pixels = GetPixels(image);
			int darkest = 255, lightest = 0;
			foreach (int p in pixels)
			{
				if ((p >> 24) == 0)
					continue;
				darkest = Math.Min(darkest, Tone(p));
				lightest = Math.Max(lightest, Tone(p));
			}
			if (lightest <= darkest)
				return image;
			for (int i = 0; i < pixels.Length; i++)
			{
				int p = pixels[i];
				int r = Stretch((p >> 16) & 0xFF, darkest, lightest);
				int g = Stretch((p >> 8) & 0xFF, darkest, lightest);
				int b = Stretch(p & 0xFF, darkest, lightest);
				pixels[i] = (p & unchecked((int)0xFF000000)) | (r << 16) | (g << 8) | b;
			}
			return FromPixels(pixels, image.Width, image.Height);
		}

		private static int Tone(int argb)
		{
			return (((argb >> 16) & 0xFF) * 30 + ((argb >> 8) & 0xFF) * 59 + (argb & 0xFF) * 11) / 100;
		}

		private static int Stretch(int value, int darkest, int lightest)
		{
			return Math.Max(0, Math.Min(255, (value - darkest) * 255 / (lightest - darkest)));
		}
	}
}
