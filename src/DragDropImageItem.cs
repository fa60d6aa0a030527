/*
 * Gathers image items, each with a collection id, a name and an optional bitmap, for drag and
 * drop, and flattens them to and from an array of UInt32. AddItem creates the list lazily, so the
 * readers treat a null list as empty and answer 0 or null for any index out of range.
 * SaveToUIntStream and LoadFromUIntStream must keep the same field order, and loading replaces any
 * items held before.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using style_maker;

namespace StyleBuilderUI
{
    // we are going to define our own dragdrop object
    public class DragDropImageItem 
    {
        protected class ImageData
        {
            public ImageData(int collId, string imgName, Bitmap img)
            {
                this.image = img;
                this.collectionId = collId;
                // String.Copy throws on a null name, so every item has a non-null name, which
                // SaveToUIntStream relies on when it reads the name's Length.
                this.imageName = System.String.Copy(imgName);
            }
            public int    collectionId;
            public String imageName   ;
            public Bitmap image;
        }

        /// <summary>
        /// The drag-and-drop format under which the items travel as a stream of UInt32.
        /// </summary>
        public static readonly string meDropFormat = "StyleBuilderImageItems";

        // lisof ImageData
        protected ArrayList m_items;

        // methods
        public DragDropImageItem()
        {
            // A null list stands for no items; NumItems reports 0 until the first AddItem.
            m_items = null;
        }

        public void AddItem(int collectionId, string imgName, Bitmap image = null)
        {
            if (m_items == null)
            {
                m_items = new ArrayList();
            }
            m_items.Add(new ImageData(collectionId, imgName, image));
        }

        public int NumItems
        {
            get { return m_items == null ? 0 : m_items.Count; }
        }

        public int GetCollectionId(int iItem)
        {
            // An index that is out of range, or any index when the list is empty, gives 0, which
            // cannot be told apart from a real id of 0.
            if (iItem >= 0 && iItem < ((m_items == null) ? 0 : m_items.Count))
            {
                return ((ImageData)m_items[iItem]).collectionId;
            }
            return 0;
        }

        [System.Runtime.CompilerServices.IndexerName("ImageName")]
        public String this[int iItem]
        {
            get
            {
                if (iItem >= 0 && iItem < ((m_items == null) ? 0 : m_items.Count))
                {
                    return ((ImageData)m_items[iItem]).imageName;
                }
                return null;
            }
        }

        public Image GetImageAt(int iItem)
        {
            return (iItem >= 0 && iItem < NumItems) ? ((ImageData)m_items[iItem]).image : null;
        }

        /// <summary>
        /// The items that carry an image.
        /// </summary>
        public uint ImportableItemCount
        {
            get
            {
                uint count = 0;
                for (int i = 0; i < NumItems; i++)
                {
                    // Items added without an image are not counted; for example, three items with
                    // one null image give 2.
                    if (GetImageAt(i) != null)
                        count++;
                }
                return count;
            }
        }

        /// <summary>
        /// True when the first image has no drawn pixel.
        /// </summary>
        public bool firstImageIsBlank
        {
            // When there are no items or the first has no image this is false, so IsBlank is never
            // handed null.
            get { return GetImageAt(0) != null && StrokeImage.IsBlank((Bitmap)GetImageAt(0)); }
        }

        /// <summary>
        /// Writes the items as: count, then per item its collection id, name length, name
        /// characters, image width, image height and ARGB pixels row by row.
        /// </summary>
        public UInt32[] SaveToUIntStream()
        {
            List<UInt32> stream = new List<UInt32>();
            // For example, one item with id 5, name "ab" and a 2x1 image writes 1, 5, 2, 'a', 'b',
            // 2, 1 and then two pixels, nine values in all.
            stream.Add((UInt32)NumItems);
            for (int i = 0; i < NumItems; i++)
            {
                ImageData data = (ImageData)m_items[i];
                // A negative id wraps when cast to UInt32, and the cast back to int on load
                // restores it.
                stream.Add((UInt32)data.collectionId);
                stream.Add((UInt32)data.imageName.Length);
                foreach (char c in data.imageName)
                    stream.Add((UInt32)c);
                // An item with no image writes width 0, height 0 and no pixels.
                int[] pixels = (data.image != null) ? StrokeImage.GetPixels(data.image) : new int[0];
                stream.Add((UInt32)(data.image != null ? data.image.Width : 0));
                stream.Add((UInt32)(data.image != null ? data.image.Height : 0));
                foreach (int pixel in pixels)
                    stream.Add((UInt32)pixel);
            }
            return stream.ToArray();
        }

        /// <summary>
        /// Rebuilds the items from a stream written by SaveToUIntStream.
        /// </summary>
        public void LoadFromUIntStream(UInt32[] stream)
        {
            // Clearing the list first makes AddItem build a fresh one, so the items held before
            // are dropped.
            m_items = null;
            int pos = 0;
            int count = (int)stream[pos++];
            for (int i = 0; i < count; i++)
            {
                int collectionId = (int)stream[pos++];
                // The stream must hold every record it announces; a short stream runs past the
                // array's end and throws IndexOutOfRangeException.
                char[] name = new char[stream[pos++]];
                for (int c = 0; c < name.Length; c++)
                    name[c] = (char)stream[pos++];
                int width = (int)stream[pos++];
                int height = (int)stream[pos++];
                Bitmap image = null;
                // A zero width or height reads no pixels, matching what the writer wrote for an
                // item with no image, and leaves the image null.
                if (width > 0 && height > 0)
                {
                    int[] pixels = new int[width * height];
                    for (int p = 0; p < pixels.Length; p++)
                        pixels[p] = (int)stream[pos++];
                    image = StrokeImage.FromPixels(pixels, width, height);
                }
                AddItem(collectionId, new string(name), image);
            }
        }
    } // class DragDropImageItem
}
