/*
 * Edits the current document's stroke sets: each edit that changes something clones m_document,
 * changes the clone and hands it to Commit under a label, so a request that would change nothing
 * leaves no undo step. Clones share the stroke bitmaps, so edits put a new image or null in a slot
 * instead of drawing on a stroke. Added strokes arrive as records that PlaceStrokes resolves to a
 * set and a slot, fitting each image with FitStroke. The same routine, run on a throwaway clone
 * with a counts array, answers the insert statistics.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace style_maker
{
	/// <summary>
	/// The edits of the stroke sets. Each works on a copy of the document and commits it as one
	/// undo step.
	/// </summary>
	public partial class StyleMakerApp
	{
		public int GetNumberOfStrokesPerSet()
		{
			return m_document.StrokesPerSet;
		}

		public unsafe void GetCountOfStrokesInDocument(int* allStrokes, int* blankStrokes)
		{
			*allStrokes = 0;
			*blankStrokes = 0;
			// A blank stroke is a null entry, so only nulls count as blank here.
			foreach (List<Bitmap> strokes in m_document.Sets.Values)
			{
				*allStrokes += strokes.Count;
				*blankStrokes += strokes.FindAll(delegate(Bitmap stroke) { return stroke == null; }).Count;
			}
		}

		public void AddStrokeSetToDocument(int strokeLength)
		{
			// Lengths of zero or below and lengths that already have a set are ignored.
			if (strokeLength > 0 && !m_document.Sets.ContainsKey(strokeLength))
			{
				StyleDocument changed = m_document.Clone();
				changed.AddSet(strokeLength);
				Commit("Add Stroke Set", changed);
			}
		}

		public bool CanDeleteSet(int strokeLength)
		{
			// A document keeps at least one set, so the last one can't be deleted.
			return m_document.Sets.Count > 1 && m_document.Sets.ContainsKey(strokeLength);
		}

		public void DeleteSet(int strokeLength)
		{
			if (CanDeleteSet(strokeLength))
			{
				StyleDocument changed = m_document.Clone();
				changed.Sets.Remove(strokeLength);
				Commit("Delete Set", changed);
			}
		}

		public bool CanEraseStroke(int strokeLength, int strokeId)
		{
			List<Bitmap> strokes;
			return m_document.Sets.TryGetValue(strokeLength, out strokes) &&
				   strokeId >= 0 && strokeId < strokes.Count && strokes[strokeId] != null;
		}

		public void EraseStroke(int strokeLength, int strokeId)
		{
			if (CanEraseStroke(strokeLength, strokeId))
			{
				StyleDocument changed = m_document.Clone();
				changed.Sets[strokeLength][strokeId] = null;
				Commit("Erase Stroke", changed);
			}
		}

		public void ChangeNumberOfStrokesPerSet(uint numStrokes)
		{
			// Clamped to 1..kMaxStrokesPerSet: 0 gives 1 and 25 gives 10; a uint above
			// int.MaxValue casts to a negative int and also gives 1.
			int strokesPerSet = Math.Max(1, Math.Min(StyleDocument.kMaxStrokesPerSet, (int)numStrokes));
			if (strokesPerSet != m_document.StrokesPerSet)
			{
				StyleDocument changed = m_document.Clone();
				changed.ResizeSets(strokesPerSet);
				Commit("Change Strokes per Set", changed);
			}
		}

		/// <summary>
		/// Every drawn stroke is scaled to the new width, or cropped or padded around its middle.
		/// </summary>
		public void ChangeDocumentStrokeWidth(uint newWidth, bool scaleStrokes)
		{
			if (newWidth == 0 || newWidth == m_document.Width)
				return;
			StyleDocument changed = m_document.Clone();
			changed.Width = (int)newWidth;
			foreach (KeyValuePair<int, List<Bitmap>> set in changed.Sets)
			{
				for (int i = 0; i < set.Value.Count; i++)
				{
					// Blank strokes stay null; a drawn stroke whose height differs gets a new
					// image, so earlier states keep their own.
					if (set.Value[i] != null)
						set.Value[i] = FitWidth(set.Value[i], changed.Width, scaleStrokes);
				}
			}
			Commit("Change Stroke Width", changed);
		}

		private static Bitmap FitWidth(Bitmap stroke, int width, bool scale)
		{
			// Returns the same bitmap, not a copy, when the height already matches; documents
			// never draw on their strokes, so sharing it leaves other states unchanged.
			if (stroke.Height == width)
				return stroke;
			return scale ? StrokeImage.Scale(stroke, stroke.Width, width) : StrokeImage.CropOrPad(stroke, width);
		}

		public void AddStrokesToDocument(AddStrokeRecord[] addInfo)
		{
			StyleDocument changed = m_document.Clone();
			// Nothing is committed when no record found a slot.
			if (PlaceStrokes(changed, addInfo, null) > 0)
				Commit("Add Strokes", changed);
		}

		public unsafe void GetInsertStrokesStatistics(AddStrokeRecord[] addInfo,
						int* countStrokesTooNarrow, int* countStrokesTooWide,
						int* countStrokesTooLong, int* countStrokesTooShort,
						bool* willAcceptAtLeastOneStroke)
		{
			int[] counts = new int[4];
			*willAcceptAtLeastOneStroke = PlaceStrokes(m_document.Clone(), addInfo, counts) > 0;
			*countStrokesTooNarrow = counts[0];
			*countStrokesTooWide = counts[1];
			*countStrokesTooLong = counts[2];
			*countStrokesTooShort = counts[3];
		}

		/// <summary>
		/// Puts each record's stroke where its action says and returns how many were placed. With
		/// counts, it only counts the strokes narrower, wider, longer and shorter than where they
		/// go, and leaves their images as they are.
		/// </summary>
		private int PlaceStrokes(StyleDocument document, AddStrokeRecord[] records, int[] counts)
		{
			int placed = 0;
			// Each before/after insert moves the next one a place further, so records aimed at the
			// same stroke keep their order: two records after stroke 1 go to 2 and then to 3.
			int inserted = 0;
			foreach (AddStrokeRecord record in records)
			{
				Bitmap image = ImageOf(record);
				if (image == null)
					continue;

				int setLength = record.targetSetStrokeLength;
				bool hasTarget = document.Sets.ContainsKey(setLength);
				int index;
				switch (record.actionId)
				{
				case AddStrokeActionId.eUIReplaceExistingStroke:
					// Replacing needs an existing set and an index inside it; otherwise the record
					// is skipped.
					index = (hasTarget && record.targetStrokeId >= 0 && record.targetStrokeId < document.StrokesPerSet) ? record.targetStrokeId : -1;
					break;
				case AddStrokeActionId.eUIAddBeforeExistingStroke:
				case AddStrokeActionId.eUIAddAfterExistingStroke:
					index = -1;
					if (hasTarget && record.targetStrokeId >= 0 && document.StrokesPerSet < StyleDocument.kMaxStrokesPerSet)
					{
						int after = (record.actionId == AddStrokeActionId.eUIAddAfterExistingStroke) ? 1 : 0;
						// Example with 3 strokes per set, adding after stroke 1: index is min(2,
						// 3) = 2, every set grows to 4, and the target set [a,b,c,null] drops its
						// new last slot and takes the blank at 2, giving [a,b,null,c]; other sets
						// keep the new blank at their end.
						index = Math.Min(record.targetStrokeId + after + inserted++, document.StrokesPerSet);
						document.ResizeSets(document.StrokesPerSet + 1);
						document.Sets[setLength].RemoveAt(document.StrokesPerSet - 1);
						document.Sets[setLength].Insert(index, null);
					}
					break;
				case AddStrokeActionId.eUIFindBestUse:
					// The set nearest in length to the image; FreeStrokeIndex adds a slot to every
					// set when that set is full and there is room.
					setLength = document.NearestSetLength(image.Width);
					index = (setLength == -1) ? -1 : document.FreeStrokeIndex(setLength);
					break;
				default:
					// When the target length has no set, the image's own length picks a set or
					// creates one.
					if (!hasTarget)
					{
						setLength = image.Width;
						if (!document.Sets.ContainsKey(setLength))
							document.AddSet(setLength);
					}
					index = document.FreeStrokeIndex(setLength);
					break;
				}
				// A record with no slot is neither placed nor counted.
				if (index == -1)
					continue;

				placed++;
				if (counts != null)
				{
					// Counts are too narrow, too wide, too long and too short, comparing the
					// image's height with the stroke width and its length with the set length.
					counts[0] += (image.Height < document.Width) ? 1 : 0;
					counts[1] += (image.Height > document.Width) ? 1 : 0;
					counts[2] += (image.Width > setLength) ? 1 : 0;
					counts[3] += (image.Width < setLength) ? 1 : 0;
				}
				else
				{
					document.Sets[setLength][index] = FitStroke(image, setLength, document.Width);
				}
			}
			return placed;
		}

		/// <summary>
		/// The record's collection image where it names one, else its bitmap.
		/// </summary>
		private Bitmap ImageOf(AddStrokeRecord record)
		{
			ImageCollection collection;
			if (record.img.imgName != null && m_collections.TryGetValue(record.img.collectionId, out collection))
				return collection.GetImage(record.img.imgName) ?? record.bitmap;
			return record.bitmap;
		}

		/// <summary>
		/// The image made as wide as the document's strokes (scaled, or cropped and padded, as the
		/// preferences say), as long as its set, with its tones stretched when asked.
		/// </summary>
		private Bitmap FitStroke(Bitmap image, int length, int width)
		{
			// Example with scaling on: a 200×40 image for a set of length 256 in a 32-wide style
			// becomes 200×32, then is scaled to 256×32, then has its tones stretched when
			// AutoContrast is on.
			Bitmap stroke = FitWidth(image, width, GetPreference("ScaleToAdjustStrokeWidth", true));
			if (stroke.Width != length)
				stroke = StrokeImage.Scale(stroke, length, width);
			if (GetPreference("AutoContrast", false))
				stroke = StrokeImage.AutoContrast(stroke);
			return stroke;
		}
	}
}
