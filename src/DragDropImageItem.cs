using System;
using System.Collections;

namespace StyleBuilderUI
{
    // we are going to define our own dragdrop object
    public class DragDropImageItem 
    {
        /// <summary>
        /// One dropped image: its collection number paired with its name.
        /// </summary>
        protected class ImageData
        {
            public ImageData(int collId, string imgName)
            {
                this.collectionId = collId;
                // Keeps its own copy of the name; a null name throws here, so callers must pass a
                // string.
                this.imageName = System.String.Copy(imgName);
            }
            public int    collectionId;
            public String imageName   ;
        }

        // lisof ImageData
        protected ArrayList m_items;

        // methods
        public DragDropImageItem()
        {
            // The list is created on the first AddItem, so an empty payload holds no list at all.
            m_items = null;
        }

        public void AddItem(int collectionId, string imgName)
        {
            if (m_items == null)
            {
                m_items = new ArrayList();
            }
            m_items.Add(new ImageData(collectionId, imgName));
        }

        public int NumItems
        {
            get { return m_items == null ? 0 : m_items.Count; }
        }

        /// <summary>
        /// Out-of-range or empty gives 0, which callers cannot tell apart from a real collection
        /// number 0.
        /// </summary>
        public int get_CollectionId(int iItem)
        {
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
                // Out-of-range or empty gives null rather than throwing.
                if (iItem >= 0 && iItem < ((m_items == null) ? 0 : m_items.Count))
                {
                    return ((ImageData)m_items[iItem]).imageName;
                }
                return null;
            }
        }
    } // class DragDropImageItem
}
