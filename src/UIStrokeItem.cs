/*
 * Holds one entry of a stroke list as a Panel: an id, a length, a picture, a blank flag and the
 * part that has focus. The one-argument constructor builds a separator. A zero length is what
 * marks a separator, and the id tells a group separator from a duplicate separator.
 */
using System;

using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace StyleBuilderUI {
	public class UIStrokeItem : System.Windows.Forms.Panel {
		public static UInt32 kSpecialItemGroupSeparator = 1;
		public static UInt32 kSpecialItemDuplicateSeparator = 2;

		public enum FocusType {
			eFocusOnDeleteSet,
			eFocusOnEraseStroke,
			eFocusOnImage,
            eNoFocus
		}

		private bool m_showLength;
		protected FocusType m_focus;
		protected UInt32 m_id;
		protected Bitmap m_image;
		protected int m_length;
		protected bool m_blank;

		public UIStrokeItem(UInt32 specialItemId) {
			m_focus = FocusType.eNoFocus;
			m_id = specialItemId;
			m_image = null;
			m_length = 0;
			m_blank = false;
			ShowLength = false;
		}

		/// <summary>
		/// Expects a picture and shows the length; a zero length passed here would also read as a
		/// separator.
		/// </summary>
		public UIStrokeItem(UInt32 id, UInt32 length, Bitmap image, bool blankStroke) {
			m_focus = FocusType.eNoFocus;
			m_id = id;
			m_image = image;
			m_length = (int)length;
			m_blank = blankStroke;
            Debug.Assert(m_image != null);
			ShowLength = true;
		}

		/// <summary>
		/// Reports the magnitude of the stored length.
		/// </summary>
		public UInt32 Length { get { return (UInt32)Math.Abs(m_length); } }
		public Bitmap Image { get { return m_image; } }
		public UInt32 id { get { return m_id; } }

		public bool ShowLength {
			get { return m_showLength; }
			set { m_showLength = value; }
		}

		public bool HasFocus { get { return (m_focus != FocusType.eNoFocus); } }

		public FocusType FocusArea {
			get { return m_focus; }
			set { m_focus = value; }
		}

		public bool IsSeparator { get { return (m_length == 0); }}
		public bool IsGroupSeparator { get { return (m_length == 0 && m_id == kSpecialItemGroupSeparator); }}
		public bool IsDuplicateSeparator { get { return (m_length == 0 && m_id == kSpecialItemDuplicateSeparator); }}
		public bool IsBlankStroke { get { return m_blank;  }}
    
	}
}
