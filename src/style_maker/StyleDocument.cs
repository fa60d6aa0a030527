using System;
using System.Collections.Generic;
using System.Drawing;

namespace style_maker
{
	/// <summary>
	/// One state of a style: the stroke width W, the number of strokes per set N, the stroke sets
	/// by stroke length (each N strokes, a null stroke is blank) and the settings. Stroke images
	/// are never changed once they are in a document, so states share them.
	/// </summary>
	public class StyleDocument
	{
		public const int kMaxStrokesPerSet = 10;

		public int Width = 32;
		public int StrokesPerSet = 3;
		public SortedDictionary<int, List<Bitmap>> Sets = new SortedDictionary<int, List<Bitmap>>();
		public Dictionary<string, object> Values = StyleSettings.Defaults();

		public StyleDocument Clone()
		{
			StyleDocument copy = (StyleDocument)MemberwiseClone();
			copy.Sets = new SortedDictionary<int, List<Bitmap>>();
			foreach (KeyValuePair<int, List<Bitmap>> set in Sets)
				copy.Sets[set.Key] = new List<Bitmap>(set.Value);
			copy.Values = new Dictionary<string, object>(Values);
			return copy;
		}

		public void AddSet(int length)
		{
			Sets[length] = new List<Bitmap>(new Bitmap[StrokesPerSet]);
		}

		/// <summary>
		/// Every set padded with blank strokes or cut to the new number of strokes.
		/// </summary>
		public void ResizeSets(int strokesPerSet)
		{
			foreach (List<Bitmap> strokes in Sets.Values)
			{
				if (strokes.Count > strokesPerSet)
					strokes.RemoveRange(strokesPerSet, strokes.Count - strokesPerSet);
				while (strokes.Count < strokesPerSet)
					strokes.Add(null);
			}
			StrokesPerSet = strokesPerSet;
		}

		/// <summary>
		/// The index of the set's first blank stroke; with none, every set gets one more stroke
		/// while there is room. -1 when the set is full.
		/// </summary>
		public int FreeStrokeIndex(int length)
		{
			int index = Sets[length].IndexOf(null);
			if (index == -1 && StrokesPerSet < kMaxStrokesPerSet)
			{
				index = StrokesPerSet;
				ResizeSets(StrokesPerSet + 1);
			}
			return index;
		}

		/// <summary>
		/// The set of the given length, else the one whose length is nearest.
		/// </summary>
		public int NearestSetLength(int length)
		{
			int nearest = -1;
			foreach (int setLength in Sets.Keys)
			{
				if (nearest == -1 || Math.Abs(setLength - length) < Math.Abs(nearest - length))
					nearest = setLength;
			}
			return nearest;
		}
	}
}
