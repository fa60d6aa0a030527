/*
 * Keeps the image collections under ids that count up from 1 and are never handed out twice, and
 * mirrors each add and removal in the collections tree when one exists. A collection is made from
 * a folder's image files, or from the drawn strokes of a style file or a template. Most calls that
 * take an id ignore an unknown collection and answer zero, false or nothing. Collection images
 * reach the document as stroke records that name only the collection and the image, and the stroke
 * placement reads them back through ImageOf.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace style_maker
{
	/// <summary>
	/// The image collections, shown in the collections tree.
	/// </summary>
	public partial class StyleMakerApp
	{
		private readonly SortedDictionary<int, ImageCollection> m_collections = new SortedDictionary<int, ImageCollection>();
		/// <summary>
		/// Ids only grow, so a removed collection's id is never given to a new one, and an old id
		/// held by the tree finds nothing.
		/// </summary>
		private int m_nextCollectionId = 1;

		private int AddCollection(ImageCollection collection, string name)
		{
			int id = m_nextCollectionId++;
			collection.Name = name;
			m_collections[id] = collection;
			// The tree may not exist yet; the collection is still registered and can be used by
			// its id.
			if (m_treeView != null)
				m_treeView.AddCollectionUI(name, id);
			return id;
		}

		public int GetNumImageCollections()
		{
			return m_collections.Count;
		}

		/// <summary>
		/// The folder's image files as a collection; a missing folder is made when asked, and
		/// gives false otherwise.
		/// </summary>
		public unsafe bool LoadImageCollection(string folderPath, string name, bool create, bool canRemove, bool canModify, bool mustLocalizeName, int* collectionId)
		{
			// The id is written through collectionId only on success; with a missing folder and
			// create false, the pointer is left untouched.
			if (!Directory.Exists(folderPath))
			{
				if (!create)
					return false;
				Directory.CreateDirectory(folderPath);
			}
			ImageCollection collection = ImageCollection.FromFolder(folderPath);
			collection.CanRemove = canRemove;
			collection.CanModify = canModify;
			*collectionId = AddCollection(collection, mustLocalizeName ? Localized(name) : name);
			return true;
		}

		public void RemoveImageCollection(int collectionId)
		{
			ImageCollection collection;
			// A collection made not removable stays, and the tree is told only when one is
			// actually removed.
			if (m_collections.TryGetValue(collectionId, out collection) && collection.CanRemove)
			{
				m_collections.Remove(collectionId);
				if (m_treeView != null)
					m_treeView.RemoveCollectionUI(collectionId);
			}
		}

		/// <summary>
		/// Documents keep their own copies of the strokes taken from collections, so no collection
		/// is tied to a document and there is nothing to let go of.
		/// </summary>
		public void DisassociateCollectionFromDocument(int collectionId)
		{
		}

		public void DeleteImageFromCollection(int collectionId, string imgName)
		{
			ImageCollection collection;
			// For a folder collection this also deletes the image file from disk.
			if (m_collections.TryGetValue(collectionId, out collection) && collection.CanModify)
				collection.Delete(imgName);
		}

		public bool OpenStyleAsCollection(String fileName)
		{
			StyleDocument document = ReadStyleFileOrNull(fileName);
			if (document == null)
				return false;
			List<Bitmap> strokes = new List<Bitmap>();
			// Sets come in length order and keep their blank (null) strokes; FromStrokes drops
			// those and any all-paper images, and numbers the rest in this order.
			foreach (List<Bitmap> set in document.Sets.Values)
				strokes.AddRange(set);
			AddCollection(ImageCollection.FromStrokes(strokes), Path.GetFileNameWithoutExtension(fileName));
			return true;
		}

		public void OpenTemplateAsCollection(String fileName)
		{
			List<Bitmap> strokes = ReadTemplate(fileName);
			// Unlike the style case, this failure is shown to the user rather than returned to the
			// caller.
			if (strokes == null)
				ShowError("Could not read the template {0}.", fileName);
			else
				AddCollection(ImageCollection.FromStrokes(strokes), Path.GetFileNameWithoutExtension(fileName));
		}

		public int GetCollectionImageCount(int collectionId)
		{
			ImageCollection collection;
			return m_collections.TryGetValue(collectionId, out collection) ? collection.ImageNames.Count : 0;
		}

		public void SetCollectionTags(int collectionId, int tags)
		{
			ImageCollection collection;
			if (m_collections.TryGetValue(collectionId, out collection))
				collection.Tags = tags;
		}

		public int GetCollectionTags(int collectionId)
		{
			ImageCollection collection;
			return m_collections.TryGetValue(collectionId, out collection) ? collection.Tags : 0;
		}

		public unsafe void GetCollectionInfo(int collectionId, bool* canRemove, bool* canModify)
		{
			ImageCollection collection;
			bool known = m_collections.TryGetValue(collectionId, out collection);
			*canRemove = known && collection.CanRemove;
			*canModify = known && collection.CanModify;
		}

		public void GetCollectionImageList(int collectionId, string[] imgNames)
		{
			ImageCollection collection;
			if (m_collections.TryGetValue(collectionId, out collection))
			{
				// Copies as many names as both the array and the collection hold; the caller sizes
				// the array with GetCollectionImageCount.
				for (int i = 0; i < imgNames.Length && i < collection.ImageNames.Count; i++)
					imgNames[i] = collection.ImageNames[i];
			}
		}

		public bool GetImageInfo(int collectionId, string imgName, ref uint pixHeight, ref uint pixWidth, ref Bitmap thumbnail)
		{
			ImageCollection collection;
			Bitmap image = m_collections.TryGetValue(collectionId, out collection) ? collection.GetImage(imgName) : null;
			if (image == null)
				return false;
			pixHeight = (uint)image.Height;
			pixWidth = (uint)image.Width;
			// The thumbnail is the cached full-size image itself, not a smaller copy, so the
			// caller shares the collection's bitmap.
			thumbnail = image;
			return true;
		}

		public void AddEntireCollectionToDocument(int collectionId)
		{
			AddStrokesToDocument(CollectionRecords(collectionId));
		}

		/// <summary>
		/// A new style of the collection's images: a set for each length, the stroke width from
		/// the first image's height.
		/// </summary>
		public void NewDocumentFromCollection(int collectionId)
		{
			AddStrokeRecord[] records = CollectionRecords(collectionId);
			StyleDocument document = new StyleDocument();
			// The width is set before placing, so every stroke is fitted to the first image's
			// height; StrokesPerSet starts at 1 and PlaceStrokes can grow it as strokes land in a
			// set.
			if (records.Length > 0 && ImageOf(records[0]) != null)
			{
				document.Width = ImageOf(records[0]).Height;
				document.StrokesPerSet = 1;
				PlaceStrokes(document, records, null);
			}
			// With no images, or no readable first image, the new style still gets one set, of
			// length 512.
			if (document.Sets.Count == 0)
				document.AddSet(512);
			Replace(document, "", true);
		}

		private AddStrokeRecord[] CollectionRecords(int collectionId)
		{
			ImageCollection collection;
			if (!m_collections.TryGetValue(collectionId, out collection))
				return new AddStrokeRecord[0];
			AddStrokeRecord[] records = new AddStrokeRecord[collection.ImageNames.Count];
			for (int i = 0; i < records.Length; i++)
			{
				// A record carries only the collection id and the image name; the image itself is
				// read when the record is placed.
				records[i].img.collectionId = collectionId;
				records[i].img.imgName = collection.ImageNames[i];
			}
			return records;
		}
	}
}
