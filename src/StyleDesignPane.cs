using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using style_maker;

using MLocalizer = Microsoft.StylusInternational.Localization.Localizer;

namespace StyleBuilderUI
{
	/// <summary>
	/// StyleDesignPane is a UserControl to display the layout of a stroke style.
	/// It show the sizes and the associated thumnail of each stroke in the style.
	/// User can make changes to the style such as inserting a new stroke and
	/// erasing a stroke.
	/// 
	/// Strokes in a style are organized into sets. A set is a group of strokes of
	/// the same length. A style can contains multiple sets of different length. A
	/// set can contains one or more strokes at the same length.
	/// 
	/// A stroke style set can be created when a new stroke with length not already
	/// exist in the style is inserted.
	/// 
	/// A stroke style set can can be deleted when all stroke of the given set is
	/// deleted.
	/// 
	/// This is the UI for user to make changes to each stroke style in a document.
	/// 
	/// </summary>
	public partial class StyleDesignPane : System.Windows.Forms.UserControl
	{
		#region Constants

		protected static int kDeleteSetItemXOffset = 3;
		protected static int kLengthItemXOffset = 20;
		protected static int kLengthItemWidth = 40;
		protected static int kEraseStrokeItemXOffset = 62;
		protected static int kImageItemXOffset = 80;
		protected static int kItemsYMargin = 4;
		protected static int kItemsGroupSeparatorHeight = 7;
		protected static int kItemsDuplicateSeparatorHeight = 3;
		protected static int kMinStrokeItemHeight = 18;
		protected static int kIconIndexCanDeleteSet = 0;
		protected static int kIconIndexDeleteSet = 1;
		protected static int kIconIndexCanEraseStroke = 2;
		protected static int kIconIndexEraseStroke = 3;
		protected const int kDropActionNone = -1;
		protected const int kDropActionInsertAtEndOfSet = 0;
		protected const int kDropActionReplaceTarget = 1;
		protected const int kDropActionInsertAboveTarget = 2;
		protected const int kDropActionInsertBelowTarget = 3;
		protected const int kDropActionInsertNewSet = 4;
		protected const int kDropActionAnywhere = 5;
		protected static int kAutoScrollAreaheight = 10;
		protected static int kAutoScrollDelay = 150;
		#endregion

		#region Private Member Variables

		/// <summary>
		/// Index of the item has focus. the item has focus if the mouse location
		/// is over the item.
		/// </summary>
		protected int m_focusItemIndex;

		/// <summary>
		/// Index of the item at the top of the item list.
		/// </summary>
		protected int m_topItemIndex;

		/// <summary>
		/// The focus type of the last UIStrokeItem selected and used in a tool tip.
		/// </summary>
		protected UIStrokeItem.FocusType m_lastToolTipFocus;
			
		/// <summary>
		/// The controller managing document edits
		/// </summary>
		protected ApplicationController m_appController;

		/// <summary>
		/// The width of the strokes being edited in this item.
		/// </summary>
		protected int m_strokeWidth;

		/// <summary>
		/// Flag to indicate whether there is a drag-drop operation in progress.  This
		/// is necessary because the DragEnter and DragOver events only tell what
		/// type of data it is (i.e. filename) but do not load the data.  Since we
		/// can not verify if the data is a valid image, we will postpown the verification
		/// until the actual drop even.  But we need to know if this condition in order
		/// to generate feedback to the user when the drag-drop is in progress.
		/// </summary>
		protected bool m_dragDropStarted;

		/// <summary>
		/// Number of importable items found when the drop operation starts.  We save this
		/// value for use in the dragOver function.
		/// </summary>
		protected uint m_dragDropItemCount;

		/// <summary>
		/// At the start of a drag-drop event, we find out the size of the stroke that will
		/// be dropped.  We keep those value in this two variable and used it throughout the
		/// drag-drop feedback code.
		/// </summary>
		protected uint m_dragDropFirstItemWidth;
		protected uint m_dragDropFirstItemHeight;

		/// <summary>
		/// Index of the item the mouse cursor is currently pointing to.
		/// </summary>
		protected int m_dragDropTargetIndex;

		/// <summary>
		/// Id of the currently displayed drop action.
		/// </summary>
		protected int m_dropActionId;

		/// <summary>
		/// Timer to initiate scrolling that is automatically invoked by mouse
		/// location when it reaches the top or the bottom of the window.
		/// </summary>
		protected System.Windows.Forms.Timer m_scrollTimer;

		/// <summary>
		/// Location of the mouse when we started auto-scrolling
		/// </summary>
		protected Point m_autoScrollMouseLoc;

		// Windows fields
		private System.Windows.Forms.ToolTip m_toolbarTooltips;
		private System.Windows.Forms.Panel strokeListPanel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox m_cbNumStrokesPerSet;
		private System.Windows.Forms.Panel toolBar;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.TextBox m_textStrokeSetList;
		private System.Windows.Forms.Button m_butnAddStrokeSet;
		private System.Windows.Forms.ContextMenu m_menuAddStrokeSet;
		private System.Windows.Forms.Panel m_dropHighlightTop;
		private System.Windows.Forms.Panel m_dropHighlightLeft;
		private System.Windows.Forms.Panel m_dropHighlightBottom;
		private System.Windows.Forms.Panel m_dropHighlightRight;
		private System.Windows.Forms.ListBox m_strokeListBox;
		private System.Windows.Forms.ImageList iconsTable;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ToolTip m_iconTooltips;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox m_cbStrokeWidth;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion

		/// <summary>
		/// Design pane initialization.
		/// </summary>
		public StyleDesignPane()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//
			// Initialize control appearance
			//
			m_focusItemIndex = -1;
			m_topItemIndex = -1;
			m_lastToolTipFocus = UIStrokeItem.FocusType.eNoFocus;

			m_dragDropStarted = false;
			m_dragDropTargetIndex = -1;
			m_dropActionId = kDropActionNone;

			//
			// Initialize events handler
			//
			m_scrollTimer = new System.Windows.Forms.Timer();
			m_scrollTimer.Tick += new EventHandler(OnScrollTimerEvent);			

			m_strokeListBox.DrawItem += new DrawItemEventHandler(StrokeList_DrawItem);
			m_strokeListBox.MeasureItem += new MeasureItemEventHandler(StrokeList_MeasureItem);
			m_strokeListBox.MouseMove += new MouseEventHandler(StrokeList_MouseMove);
			m_strokeListBox.MouseDown += new MouseEventHandler(StrokeList_MouseDown);
			m_strokeListBox.MouseUp += new MouseEventHandler(StrokeList_MouseUp);
			m_strokeListBox.MouseLeave += new System.EventHandler(StrokeList_MouseLeave);
			m_cbNumStrokesPerSet.SelectionChangeCommitted += new EventHandler(NumStrokePerSet_SelectionChanged);
			m_cbStrokeWidth.SelectionChangeCommitted += new EventHandler(StrokeWidth_SelectionChanged);
		}

		/// <summary>
		/// Establish a link to the controller that is mediating activity between the
		/// model and the views of the application
		/// </summary>
		/// <param name="appController">The application's controller</param>
		public void SetAppController(ApplicationController appController)
		{
			m_appController = appController;
			m_cbStrokeWidth.DataBindings.Add("Text", 
				AppInterface.GetBindingDataSource(), 
				"StkWidthTxt");
		}

		/// <summary>
		/// Prepare the control to update its list of stroke sets.
		/// </summary>
		public void BeginUpdateStrokeSets()
		{
			// The scroll position is saved so EndUpdateStrokeSets can restore it after the items
			// have been cleared and rebuilt.
			m_topItemIndex = m_strokeListBox.TopIndex;
		}

		/// <summary>
		/// Finish updating the list of stroke sets, restore the list view position
		/// to the position before the update.
		/// </summary>
		public void EndUpdateStrokeSets()
		{
			// The saved top index is restored only if it still lies inside the rebuilt list; a
			// shorter list keeps the default position.
			if ((m_topItemIndex != -1) && (m_topItemIndex < m_strokeListBox.Items.Count))
			{
				m_strokeListBox.TopIndex = m_topItemIndex;
			}
		}

		/// <summary>
		/// Initialize the stroke set editor pane.
		/// </summary>
		/// <param name="strokeWidth"></param>
		public void Reset(Int32 strokeWidth)
		{
            m_strokeListBox.Items.Clear();
            // Rows are at least 18 pixels high and otherwise 4 pixels taller than the stroke,
            // matching the 2 pixel margin used in StrokeList_DrawItem; a 30 pixel stroke gives 34
            // pixel rows.
            m_strokeListBox.ItemHeight = Math.Max(kMinStrokeItemHeight, strokeWidth + kItemsYMargin);
            m_strokeListBox.HorizontalExtent = 0;
            m_focusItemIndex = -1;
			m_strokeWidth = strokeWidth;
		}

		/// <summary>
		/// Add a new stroke into the view.
		/// </summary>
		/// <param name="length">Length of the stroke</param>
		/// <param name="image">The thumbnail image of the stroke</param>
		/// <returns></returns>
		public void AddStroke(uint length, Bitmap image, uint id, bool blank)
		{
			Debug.Assert((image != null) && (length > 0));

            if (image != null)
			{
                // Create a new item for the specified stroke
                UIStrokeItem newItem = new UIStrokeItem(id, length, image, blank);

                // Find out where to insert the new item
                int newItemIndex = FindNewItemIndex(newItem);

				// If the item above belongs to the same set, hide the length of the
				// new item; otherwise separate the new item from the set above
                if ((newItemIndex > 0) &&
                    !ItemAt(newItemIndex - 1).IsSeparator)
				{
					if (ItemAt(newItemIndex - 1).Length == length)
					{
                        newItem.ShowLength = false;
					}
					else
					{
                        // The separator takes the slot the new item was meant to use, so the
                        // insert index moves down by one.
                        m_strokeListBox.Items.Insert(newItemIndex, new UIStrokeItem(UIStrokeItem.kSpecialItemGroupSeparator));
                        newItemIndex++;
					}
				}

                // Insert the item at the specific index in the view
                m_strokeListBox.Items.Insert(newItemIndex, newItem);

                // If the item below has a different length, insert a separator
                // between this one and the ones below
                if (newItemIndex < m_strokeListBox.Items.Count - 1)
                {
                    int belowItemIndex = newItemIndex + 1;
                    if (!ItemAt(belowItemIndex).IsSeparator &&
                        ItemAt(belowItemIndex).Length != length)
                    {
                        m_strokeListBox.Items.Insert(belowItemIndex, new UIStrokeItem(UIStrokeItem.kSpecialItemGroupSeparator));
                    }
                }

                // If the stroke image is wider than the current horizont extent
                // of the item list, adjust the horizontal extent so that we can fit
                // the thumbnail in the list.
                int itemWidth = image.Width + 100;
                if (itemWidth > m_strokeListBox.HorizontalExtent)
				{
					m_strokeListBox.HorizontalExtent = itemWidth;
                }
            }
        }

        /// <summary>
        /// Select a given number as the current number of strokes per set.
        /// </summary>
        /// <param name="numStrokes">Number of strokes per set.</param>
        public void UpdateNumStrokePerSetDisplay(UInt32 numStrokes)
        {
            // Only counts from 0 to 10 are pushed to the combo box; larger values leave the
            // current selection as it is.
            if (numStrokes <= 10)
            {
                m_cbNumStrokesPerSet.SelectedItem = numStrokes.ToString();
            }
        }

        /// <summary>
        /// Update the list of strings displayed at the bottom of the window.
        /// </summary>
        /// <param name="sets">List of stroke set.</param>
        public void UpdateListOfSetsDisplay(UInt32[] sets)
        {
            // This sorts the caller's array in place, so the caller's array is reordered as well.
            Array.Sort(sets);

            // Update stroke sets list
            int i;
            string strSetsList = "";
            for (i = 0; i < sets.Length; i++)
            {
                string strSet;
                UInt32 setNum = sets[i];
                // The last length uses the "end" format and every other length the "mid" format,
                // so separators can go between entries but not after the last one.
                if (i == sets.Length - 1)
                {
                    strSet = string.Format(MLocalizer.TheLocalizer.LocalizedString("Stroke-group-length combobox - end label"), 
                        setNum.ToString());
                }
                else
                {
                    strSet = string.Format(MLocalizer.TheLocalizer.LocalizedString("Stroke-group-length combobox - mid label"),
                        setNum.ToString());
                }
                strSetsList += strSet;
            }
            m_textStrokeSetList.Text = strSetsList;

            // Make sure the text fits in the tool tip.
            m_toolbarTooltips.SetToolTip(m_textStrokeSetList, strSetsList);
        }


		/// <summary>
		/// Return interface to our application data.
		/// </summary>
		protected IStyleMakerApp AppInterface
		{
			get
			{
				return m_appController.AppInterface;
			}
		}

		/// <summary>
		/// Find where to insert the item given its stroke length.
		/// </summary>
		/// <param name="item">The item to insert.</param>
		/// <returns>Index to the new item.</returns>
		protected int FindNewItemIndex(UIStrokeItem item)
		{
			// Items are kept sorted by ascending length. The new item goes just before the first
			// separator whose set is longer, or before the first longer stroke, so strokes of
			// equal length are appended after the existing ones.
			int index = 0;
			while (index < m_strokeListBox.Items.Count)
			{
				// If we find a separator, check if the stroke below it is 
				// greater length.  The new item should be inserted right
				// below the group separator.
                if (ItemAt(index).IsSeparator)
				{
					int belowItemIndex = index + 1;
					// A separator is never the last item, since AddStroke only adds one between
					// two strokes of different length.
					Debug.Assert(belowItemIndex < m_strokeListBox.Items.Count);
					if (ItemAt(belowItemIndex).Length > item.Length)
					{
						return index;
					}
					else
					{
						// the new item is greater than the stroke below the group
						// separator.  This means it belongs in a different group
					}
				}
				else
				{
					// If the new item is smaller than the item at the current
					// location, insert it in here
					if (item.Length < ItemAt(index).Length)
					{
						return index;
					}
					else
					{
						// The current item must be smaller than the new one,
						// nothing to do here.
					}
				}
				index++;
			}
			// A proper place to insert the new item is not found in the loop
			// Insert the item at the end;
			return m_strokeListBox.Items.Count;
		}

		/// <summary>
		/// Return the item at the given index
		/// </summary>
		/// <param name="index">The index to query</param>
		/// <returns>A UIStrokeItem</returns>
		protected UIStrokeItem ItemAt(int index)
		{
			Debug.Assert((index >= 0) && (index < m_strokeListBox.Items.Count));
			return (UIStrokeItem)m_strokeListBox.Items[index];
		}

		/// <summary>
		/// Invalidate the graphics area for the specified item index.
		/// </summary>
		/// <param name="index">Index of the item to repaint.</param>
		protected void RefreshItem(int index)
		{
			if ((index >= 0) && (index < m_strokeListBox.Items.Count))
			{
				Rectangle itemRect = m_strokeListBox.GetItemRectangle(index);
				m_strokeListBox.Invalidate(itemRect);
			}
		}

		/// <summary>
		/// Determine which part of the item that mouse location is on
		/// </summary>
		/// <param name="index">Item index to query</param>
		/// <param name="mouseLoc">Location of the mouse.</param>
		protected UIStrokeItem.FocusType GetFocusAreaFromMouseLoc(int index, System.Drawing.Point mouseLoc)
		{
			if (index == -1)
			{
				return UIStrokeItem.FocusType.eNoFocus;
			}

            UIStrokeItem item = ItemAt(index);
			Rectangle itemRect = m_strokeListBox.GetItemRectangle(index);
			if ((mouseLoc.Y >= itemRect.Top) && (mouseLoc.Y <= itemRect.Bottom))
			{
				// The columns are tested from right to left: x >= 80 is the thumbnail, 62..79 is
				// the erase icon, and 4..19 is the delete-set icon. Any other x, including the
				// length column, gives no focus.
				if (mouseLoc.X >= kImageItemXOffset)
				{
					return UIStrokeItem.FocusType.eFocusOnImage;
				}
				else if (mouseLoc.X >= kEraseStrokeItemXOffset)
				{
					return UIStrokeItem.FocusType.eFocusOnEraseStroke;
				}
				else if ((mouseLoc.X > kDeleteSetItemXOffset) && (mouseLoc.X < kLengthItemXOffset))
				{
					return UIStrokeItem.FocusType.eFocusOnDeleteSet;
				}
			}
			return UIStrokeItem.FocusType.eNoFocus;
		}

		/// <summary>
		/// Change the item focus to the new location.
		/// </summary>
		/// <param name="index"></param>
		protected void FocusItem(int index, UIStrokeItem.FocusType focus)
		{
			if ((index >= 0) && (index < m_strokeListBox.Items.Count))
			{
				UIStrokeItem item = ItemAt(index);
				if (item.FocusArea != focus)
				{
					item.FocusArea = focus;
					
					Rectangle itemRect = m_strokeListBox.GetItemRectangle(index);
					m_strokeListBox.Invalidate(itemRect);
				}
			}
		}

		protected void ChangeFocusToItem(int index, System.Drawing.Point mouseLoc)
		{
			// Focus moves to a new index only if that index is in range; the previous item is
			// cleared first so only one item is ever highlighted.
			if ( (m_focusItemIndex != index) &&
				 (index < m_strokeListBox.Items.Count))
			{
                FocusItem(m_focusItemIndex, UIStrokeItem.FocusType.eNoFocus);
				m_focusItemIndex = index;
			}
			FocusItem(m_focusItemIndex, GetFocusAreaFromMouseLoc(index, mouseLoc));
		}

		/// <summary>
		/// Update the current tool tip to match with current mouse location
		/// </summary>
		/// <param name="index">Item the mouse pointer is on</param>
		/// <param name="mouseLoc">Loc of the mouse relative to the list control.</param>
		protected void UpdateToolTip(int index, System.Drawing.Point mouseLoc)
		{
			string strTipDeleteSet = MLocalizer.TheLocalizer.LocalizedString("Click to remove this set of strokes from the style.");
			string strTipEraseStroke = MLocalizer.TheLocalizer.LocalizedString("Click to replace this stroke with a blank stroke.");

            UIStrokeItem.FocusType focusType = GetFocusAreaFromMouseLoc(index, mouseLoc);
			bool bShowDeleteSet = false;
			bool bShowEraseStroke = false;
			if (index != -1)
			{
                UIStrokeItem item = ItemAt(index);
                if (!item.IsSeparator)
				{
                    // do not allow the item to be deleted is there are not enough sets in the document
                    bShowDeleteSet = item.ShowLength && (focusType == UIStrokeItem.FocusType.eFocusOnDeleteSet) &&
                        AppInterface.CanDeleteSet((int)item.Length);
					bShowEraseStroke = (!item.IsBlankStroke) && 
						(focusType == UIStrokeItem.FocusType.eFocusOnEraseStroke);
				}

				// This prevents Windows from repeatedly reshowing the same item's tool tip over
				// and over again if the mouse is kept in the same location and we're switching
				// between tips.
				if (focusType != m_lastToolTipFocus)
				{
					if (bShowDeleteSet)
					{
                        m_iconTooltips.SetToolTip(m_strokeListBox, strTipDeleteSet);
                    }
					else if (bShowEraseStroke)
					{
                        m_iconTooltips.SetToolTip(m_strokeListBox, strTipEraseStroke);
                    }
					m_lastToolTipFocus = focusType;
				}
			}
			// The tip is active only over an icon that actually does something; over other areas
			// it is switched off.
			m_iconTooltips.Active = bShowDeleteSet || bShowEraseStroke;
		}

        /// <summary>
        /// Event handler when user change the global stroke width.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		protected void StrokeWidth_SelectionChanged(object sender, EventArgs e)
		{
			uint newWidth = uint.Parse((string)m_cbStrokeWidth.SelectedItem);
			bool scaleStrokes = AppInterface.GetPreference("ScaleToAdjustStrokeWidth", true);

			// Ask how to adjust the strokes unless the user chose not to be asked again.
			if (AppInterface.GetPreference("AskHowToAdjustStrokeWidth", true))
			{
				DlgChangeStrokeWidth dlg = new DlgChangeStrokeWidth();
				dlg.ResizeByScaling = scaleStrokes;
				if (dlg.ShowDialog() != DialogResult.OK)
				{
					m_cbStrokeWidth.SelectedItem = m_strokeWidth.ToString();
					return;
				}
				scaleStrokes = dlg.ResizeByScaling;
				if (dlg.DontAsk)
				{
					AppInterface.SetPreference("AskHowToAdjustStrokeWidth", false);
					AppInterface.SetPreference("ScaleToAdjustStrokeWidth", scaleStrokes);
				}
			}
			AppInterface.ChangeDocumentStrokeWidth(newWidth, scaleStrokes);
		}

		/// <summary>
		/// Event handler when user change the global number of stroke per set.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        protected void NumStrokePerSet_SelectionChanged(object sender, EventArgs e)
        {
            // The combo box holds strings, so the selected text is parsed into the new count.
            uint newNumStrokesPerSet = uint.Parse((string)m_cbNumStrokesPerSet.SelectedItem);

            AppInterface.ChangeNumberOfStrokesPerSet(newNumStrokesPerSet);
        }

		#region Event Listeners (Private)

		/// <summary>
		/// Custom drawing handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        protected void StrokeList_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index != -1)
            {
                UIStrokeItem item = ItemAt(e.Index);

				// Area available for the item content, inside a 2 pixel margin
				int itemHeight = e.Bounds.Height - kItemsYMargin;
				int itemTop = e.Bounds.Y + 2;

				// Clear the item background
				e.Graphics.FillRectangle(Brushes.White, e.Bounds);

				// If this is a group separator, just draw a line
				if (item.IsGroupSeparator)
				{
					// The separator line is drawn halfway down the content area and one pixel
					// lower.
					float lineY = (float)(itemTop + 1.0 + itemHeight * 0.5);

					// The line spans the whole width of the control
					float lineRight = this.Width - 4f;
					Pen grayPen = new Pen(Color.LightGray, 1);
					e.Graphics.DrawLine(grayPen, 4f, lineY, lineRight, lineY);
					grayPen.Dispose();
				}
				else
				{
					if (item.ShowLength)
					{
						// Draw the Delete Set button if the set can be removed
						if (AppInterface.CanDeleteSet((int)item.Length))
						{
							if (item.FocusArea == UIStrokeItem.FocusType.eFocusOnDeleteSet)
							{
								iconsTable.Draw(e.Graphics, kDeleteSetItemXOffset, itemTop, kIconIndexDeleteSet);
							}
							else
							{
								iconsTable.Draw(e.Graphics, kDeleteSetItemXOffset, itemTop, kIconIndexCanDeleteSet);
							}
						}
					}

					if (item.ShowLength)
					{
						// Draw the length the set cover
                        RectangleF length_rf = new RectangleF(kLengthItemXOffset, itemTop, kLengthItemWidth, itemHeight);
                        e.Graphics.DrawString(item.Length.ToString(), e.Font, Brushes.Black, length_rf);
					}

					// Draw the Erase Stroke button
					if (!item.IsBlankStroke)
					{
						// The icon is centred vertically in rows taller than the icon; in smaller
						// rows it is placed at the top instead of with a negative offset.
						int iconY = Math.Max(0, (itemHeight - iconsTable.ImageSize.Height) / 2) + itemTop;
						if (item.FocusArea == UIStrokeItem.FocusType.eFocusOnEraseStroke)
						{
							iconsTable.Draw(e.Graphics, kEraseStrokeItemXOffset, iconY, kIconIndexEraseStroke);
						}
						else
						{
							iconsTable.Draw(e.Graphics, kEraseStrokeItemXOffset, iconY, kIconIndexCanEraseStroke);
						}
					}

                    // Draw the thumbnail image
                    int imageY = Math.Max(0, (itemHeight - item.Image.Height) / 2) + itemTop;
                    Rectangle imageBounds = new Rectangle(kImageItemXOffset, imageY, item.Image.Width, item.Image.Height);
                    e.Graphics.DrawImage(item.Image, imageBounds);

					// The marker is drawn only on the current drag target row; the replace, above
					// and below actions each have their own shape.
					if (m_dragDropStarted && (m_dragDropTargetIndex == e.Index))
					{
						// Draw the drag-drop marker
						Rectangle ghostRect = new Rectangle(
							imageBounds.Left - 2, itemTop, imageBounds.Width + 4, imageBounds.Height);
						switch (m_dropActionId)
						{
							case kDropActionInsertAtEndOfSet:
							case kDropActionInsertBelowTarget:
								DrawInsertBelowMarker(ghostRect, e.Bounds, e.Graphics);
								break;
							case kDropActionReplaceTarget:
								DrawReplaceMarker(ghostRect, e.Bounds, e.Graphics);
								break;
							case kDropActionInsertAboveTarget:
								DrawInsertAboveMarker(ghostRect, e.Bounds, e.Graphics);
								break;
						}
					}
				}
            }
        }

		/// <summary>
		/// Determine the size of the item.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void StrokeList_MeasureItem(object sender, MeasureItemEventArgs e)
		{
            // Stroke separtor has fixed height
            // Stroke item height is the max height of the control.

            UIStrokeItem item = ItemAt(e.Index);
			// Separators have a fixed height and zero width so they never widen the horizontal
			// extent; stroke rows use the shared item height and are as wide as the thumbnail plus
			// its offset.
			if(item.IsGroupSeparator)
			{
				e.ItemHeight = kItemsGroupSeparatorHeight;
				e.ItemWidth = 0;
			}
			else if (item.IsDuplicateSeparator)
			{
				e.ItemHeight = kItemsDuplicateSeparatorHeight;
				e.ItemWidth = 0;
			}
			else
			{
				e.ItemHeight = m_strokeListBox.ItemHeight;
				e.ItemWidth = item.Image.Width + kImageItemXOffset;
			}
		}

		/// <summary>
		/// Toggle the focused item under the mouse. If the mouse is above an item,
		/// raise a Focus event on that item. If the mouse move outside from any item,
		/// raise a LostFocus event on the item with focus.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        protected void StrokeList_MouseMove(object sender, MouseEventArgs e)
        {
            Point mouseLoc = new System.Drawing.Point(e.X, e.Y);

            int index = m_strokeListBox.IndexFromPoint(mouseLoc);
			// No item under the mouse
			if (index == 65535)
			{
				index = -1;
			}

            UpdateToolTip(index, mouseLoc);
			ChangeFocusToItem(index, mouseLoc);
        }

		/// <summary>
		/// Mouse down handler; no action is taken.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        protected void StrokeList_MouseDown(object sender, MouseEventArgs e)
        {
        }

		/// <summary>
		/// Process the mouse up message.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void StrokeList_MouseUp(object sender, MouseEventArgs e)
		{
			Point mouseLoc = new System.Drawing.Point(e.X, e.Y);

			//
			// Check for delete or erase stroke
			//

            int index = m_strokeListBox.IndexFromPoint(mouseLoc);
			// Both 65535 and -1 mean the click missed every item, and ItemAt must not be called
			// with either.
			if (index != 65535 && index != -1 &&
				e.Button == System.Windows.Forms.MouseButtons.Left)
			{
			// See which part of the item has focus, look for removing
			// set button and erasing stroke button
                UIStrokeItem.FocusType focusType = 
					GetFocusAreaFromMouseLoc(index, mouseLoc);
                UIStrokeItem item = ItemAt(index);
                if (focusType == UIStrokeItem.FocusType.eFocusOnEraseStroke)
				{
					// Erasing a blank stroke does nothing, which matches the missing erase icon on
					// such rows.
					if (!item.IsBlankStroke)
					{
                    AppInterface.EraseStroke((int)item.Length, (int)item.id);
					}
				}
				else if (focusType == UIStrokeItem.FocusType.eFocusOnDeleteSet)
				{
                    // CanDeleteSet is checked again here, because the click is handled even where
                    // no delete icon is drawn.
                    if (AppInterface.CanDeleteSet((int)item.Length))
                    {
                        AppInterface.DeleteSet((int)item.Length);
                    }
                }
            }
		}

		/// <summary>
		/// Remove focus from any item when the mouse leave the control.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void StrokeList_MouseLeave(object sender, EventArgs e)
		{
			Point mouseLoc = new System.Drawing.Point(0, 0);
			ChangeFocusToItem(-1, mouseLoc);
		}

		protected void m_strokeListBox_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (SetupDragDropData(e.Data))
			{
				m_dragDropStarted = true;

				UpdateDropTarget(e);

				if (m_dropActionId == kDropActionNone)
				{
					e.Effect = System.Windows.Forms.DragDropEffects.None;
				}
				else
				{
					e.Effect = System.Windows.Forms.DragDropEffects.Copy;
				}
			}
			else
			{
				m_dragDropStarted = false;
				e.Effect = System.Windows.Forms.DragDropEffects.None;
			}
		}

		protected void m_strokeListBox_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (m_dragDropStarted)
			{
				DoAutoScroll(e.X, e.Y);

				UpdateDropTarget(e);

				if (m_dropActionId == kDropActionNone)
				{
					e.Effect = System.Windows.Forms.DragDropEffects.None;
				}
				else
				{
					e.Effect = System.Windows.Forms.DragDropEffects.Copy;
				}
			}
		}

		protected void m_strokeListBox_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (m_dragDropStarted)
			{
				// The action is copied before the state is cleared so ImportDropData still sees
				// the action chosen during the last DragOver.
				int actionId = m_dropActionId;
				if (actionId != kDropActionNone)
				{
					ImportDropData(e.Data, m_dragDropTargetIndex, actionId);

					// clear the state
					m_dragDropStarted = false;
					m_dragDropTargetIndex = -1;
					m_dropActionId = kDropActionNone;

					e.Effect = DragDropEffects.Copy;
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
			// The whole-list highlight is hidden on every drop outcome, accepted or not.
			ShowDropAnywhereHighlight(false);
		}

		protected void m_strokeListBox_DragLeave(object sender, System.EventArgs e)
		{
			// Remove the highlighting we could have added from previous drag-drop
			// indicator
			if (m_dragDropTargetIndex != -1)
			{
				RefreshItem(m_dragDropTargetIndex);
			}

			// clear the state
			m_dragDropStarted = false;
			m_dragDropTargetIndex = -1;
			m_dropActionId = kDropActionNone;

			ShowDropAnywhereHighlight(false);
		}
		
		#endregion

		#region Event Listeners (Private) - Left Click Tool Bar

		/// <summary>
		/// Event handler when the [Add Stroke Set] button is clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void AddStrokeSetButton_Click(object sender, EventArgs e)
		{
			Point pointMenu = new Point(m_butnAddStrokeSet.Left, m_butnAddStrokeSet.Bottom + 1);
			m_menuAddStrokeSet.Show(this, pointMenu);
		}


		/// <summary>
		/// Event handler when a new length is selected and added to the document
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void AddStrokeSetMenu_Select(object sender, EventArgs e)
		{
			// The menu item text is the set length, so each menu item's text must parse as an
			// integer.
			int length = int.Parse(((MenuItem)sender).Text);
			AppInterface.AddStrokeSetToDocument(length);
		}

		/// <summary>
		/// Event handler when [Other] item in the [Add Stroke Set] menu is selected 
		/// by the user.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void AddStrokeSetMenu_SelectOther(object sender, EventArgs e)
		{
			DlgAddCustomStrokeSet	dlg = new DlgAddCustomStrokeSet();
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				AppInterface.AddStrokeSetToDocument((int)dlg.StrokeLength);
			}
		}

		#endregion

		#region Drawing Helper Methods (Protected)

		protected void DrawInsertBelowMarker(Rectangle thumbnailRect,
			Rectangle itemRect,
			System.Drawing.Graphics g)
		{
			// The marker width is clipped to the row so a thumbnail wider than the visible row
			// does not draw past its right edge.
			thumbnailRect.Width = Math.Min(thumbnailRect.Width, itemRect.Right - thumbnailRect.Left);
			Point knobLoc = new Point((thumbnailRect.Left + thumbnailRect.Right)/2, thumbnailRect.Bottom-2);

			// Erase the region right below the bottom of the ghost image where we will
			// draw the marker
			SolidBrush br = new SolidBrush(Color.FromArgb(210, Color.White));
			g.FillRectangle(br, knobLoc.X - 7, knobLoc.Y - 7, 14, 10);
			br.Dispose();

			// Draw the marker
			Point[] points = new Point[3];
			points[0] = new Point(knobLoc.X, knobLoc.Y);
			points[1] = new Point(knobLoc.X - 5, knobLoc.Y - 5);
			points[2] = new Point(knobLoc.X + 5, knobLoc.Y - 5);
			g.FillPolygon(SystemBrushes.Highlight, points);

			// Draw a line emanating from the arrow
			Pen highlight_pen = new Pen(SystemColors.Highlight, 2);
			g.DrawLine(highlight_pen, thumbnailRect.Left, thumbnailRect.Bottom, thumbnailRect.Right, thumbnailRect.Bottom);
			highlight_pen.Dispose();
		}

		protected void DrawInsertAboveMarker(Rectangle thumbnailRect,
			Rectangle itemRect,
			System.Drawing.Graphics g)
		{
			thumbnailRect.Width = Math.Min(thumbnailRect.Width, itemRect.Right - thumbnailRect.Left);
			Point knobLoc = new Point((thumbnailRect.Left + thumbnailRect.Right)/2, thumbnailRect.Top+1);

			// Erase the region right above the top of the ghost image where we will
			// draw the marker
			SolidBrush br = new SolidBrush(Color.FromArgb(210, Color.White));
			g.FillRectangle(br, knobLoc.X - 7, knobLoc.Y - 1, 14, 10);
			br.Dispose();

			// Draw the marker
			Point[] points = new Point[3];
			points[0] = new Point(knobLoc.X, knobLoc.Y);
			points[1] = new Point(knobLoc.X - 6, knobLoc.Y + 6);
			points[2] = new Point(knobLoc.X + 6, knobLoc.Y + 6);
			g.FillPolygon(SystemBrushes.Highlight, points);

			// Draw a line emanating from the arrow
			Pen highlight_pen = new Pen(SystemColors.Highlight, 2);
			g.DrawLine(highlight_pen, thumbnailRect.Left, thumbnailRect.Top, thumbnailRect.Right, thumbnailRect.Top);
			highlight_pen.Dispose();
		}

		protected void DrawReplaceMarker(Rectangle thumbnailRect,
			Rectangle itemRect,
			System.Drawing.Graphics g)
		{
			thumbnailRect.Width = Math.Min(thumbnailRect.Width, itemRect.Right - thumbnailRect.Left);
			Point knobLoc = new Point(thumbnailRect.Left - 2, (thumbnailRect.Bottom + thumbnailRect.Top)/2);

			// Draw background clear mark
			Point[] clear_points = new Point[3];
			clear_points[0] = new Point(knobLoc.X+1, knobLoc.Y);
			clear_points[1] = new Point(knobLoc.X-6, knobLoc.Y+6);
			clear_points[2] = new Point(knobLoc.X-6, knobLoc.Y-6);
			g.FillPolygon(Brushes.White, clear_points);

			// Draw the marker
			Point[] points = new Point[3];
			points[0] = new Point(knobLoc.X, knobLoc.Y);
			points[1] = new Point(knobLoc.X - 5, knobLoc.Y + 5);
			points[2] = new Point(knobLoc.X - 5, knobLoc.Y - 5);
			g.FillPolygon(SystemBrushes.Highlight, points);

			Pen highlight_pen = new Pen(SystemColors.Highlight, 2);
			g.DrawRectangle(highlight_pen, thumbnailRect);
			highlight_pen.Dispose();
		}

		protected void DrawCreateNewSetMarker(UInt32 setLength, DrawItemEventArgs e)
		{
			SolidBrush brSolid = new SolidBrush(SystemColors.Highlight);

			// Draw the length the set cover
			int y = m_strokeListBox.ItemHeight + e.Bounds.Top;
			int height = e.Bounds.Height - m_strokeListBox.ItemHeight;
			RectangleF length_rf = new RectangleF(kLengthItemXOffset, y, kLengthItemWidth, height);
			e.Graphics.DrawString(setLength.ToString(), e.Font, brSolid, length_rf);
		}

		protected void ShowDropAnywhereHighlight(bool show)
		{
			m_dropHighlightTop.Visible = show;
			m_dropHighlightLeft.Visible = show;
			m_dropHighlightBottom.Visible = show;
			m_dropHighlightRight.Visible = show;
		}

		#endregion

		#region Scrolling Helper Methods

		protected void DoAutoScroll(int mouseLocX, int mouseLocY)
		{
			if (m_scrollTimer != null)
			{
				Point mouseLoc = new Point(mouseLocX, mouseLocY);
				// DragEventArgs give screen coordinates, so the point is converted to list box
				// client coordinates before it is tested against the scroll bands.
				m_autoScrollMouseLoc = m_strokeListBox.PointToClient(mouseLoc);
				Size clientSize = m_strokeListBox.ClientSize;

				// If the mouse leave the scroll-active area,
				// disable the autoscroll timer.
				// Otherwise, start scrolling
				if (m_autoScrollMouseLoc.Y < (clientSize.Height - kAutoScrollAreaheight)
					&& m_autoScrollMouseLoc.Y > (kAutoScrollAreaheight))
				{
					m_scrollTimer.Enabled = false;
					return;
				}
				else if (!m_scrollTimer.Enabled)
				{
					m_scrollTimer.Interval = kAutoScrollDelay;
					m_scrollTimer.Enabled = true;
					m_scrollTimer.Start();
				}
			}
		}

		protected void OnScrollTimerEvent(object sender, EventArgs eventArgs)
		{
			Size clientSize = m_strokeListBox.ClientSize;

			// We only want to start the scrolling timer if we are dragging over the list box
			if (m_dragDropStarted)
			{
				// Keep scrolling while the mouse stays inside the scrolling area.
				if (m_autoScrollMouseLoc.Y >= (clientSize.Height - kAutoScrollAreaheight)
					|| m_autoScrollMouseLoc.Y <= (kAutoScrollAreaheight))
				{
					// Scrol up
					if (m_autoScrollMouseLoc.Y <= (kAutoScrollAreaheight))
					{
						// Scrolling up stops at the first item; the timer is only restarted while
						// there is still room to move.
						if (m_strokeListBox.TopIndex > 0)
						{
							m_strokeListBox.TopIndex = m_strokeListBox.TopIndex - 1;

							m_scrollTimer.Start();
						}
					}
					else
					{
						// Scroll down
						// Scroll down while the last item in the list box is not fully visible
						Rectangle itemRect = m_strokeListBox.GetItemRectangle(m_strokeListBox.Items.Count - 1);
						if (itemRect.Bottom > clientSize.Height)
						{
							m_strokeListBox.TopIndex = m_strokeListBox.TopIndex + 1;

							m_scrollTimer.Start();
						}
					}
					return;
				}
			}
			// Reached when the drag ended or the mouse left both scroll bands, so the timer stops
			// until DoAutoScroll enables it again.
			m_scrollTimer.Enabled = false;
		}

		#endregion

		#region Drag and Drop Helper Methods

		/// <summary>
		/// Find out the correct place to insert the drop image and its associated action
		/// </summary>
		/// <param name="e"></param>
		protected void UpdateDropTarget(DragEventArgs e)
		{
			// Several dragged images always go through the list-wide target logic; a single image
			// can also target one stroke.
			if (m_dragDropItemCount > 1)
			{
				UpdateManyItemDropTarget(e, ref m_dropActionId, ref m_dragDropTargetIndex);
			}
			else
			{
				UpdateOneItemDropTarget(e);
			}
		}

		/// <summary>
		/// Find out the correct place to appends the importable images
		/// </summary>
		/// <param name="e"></param>
		protected void UpdateOneItemDropTarget(DragEventArgs e)
		{
			Point dropLoc = new System.Drawing.Point(e.X, e.Y);
			Point localDropLoc = m_strokeListBox.PointToClient(dropLoc);

			// Find out where to insert the import images
			int hitIndex = m_strokeListBox.IndexFromPoint(localDropLoc);
			int newDropActionId = m_dropActionId;
			int newDragDropTargetIndex = m_dragDropTargetIndex;

			// Figure out which kind of drop to perform depending on the location
			// of the drop target.
    		UIStrokeItem hitItem = null;
			// Both 65535 and -1 mean the point missed every item.
			if (hitIndex != -1 && hitIndex != 65535)
			{
				Rectangle hitRect = m_strokeListBox.GetItemRectangle(hitIndex);
				hitItem = ItemAt(hitIndex);
				// A hit to the left of the erase icon column, or below the last item's rectangle,
				// is treated as no item so the drop falls back to the whole-list handling in
				// UpdateManyItemDropTarget.
				if ((localDropLoc.X < kEraseStrokeItemXOffset) ||
					(hitIndex == m_strokeListBox.Items.Count - 1 && localDropLoc.Y > hitRect.Bottom))
				{
					hitItem = null;
				}
			}

			if (hitItem != null)
			{
				if (hitItem.IsSeparator)
				{
					hitItem = null;
				}
			}

			if (hitItem != null)
			{
				Rectangle itemRect = m_strokeListBox.GetItemRectangle(hitIndex);
				newDragDropTargetIndex = hitIndex;

				// Where the drag-drop is taking place determines what is to do
				// with the import image.
				//
				// Over the top of an item: 
				// InsertAbove which should insert the target image above the hit item
				int insertAboveBoundary = itemRect.Top+4;
				// Over the bottom of an item:
				// InsertBelow which should insert the first item below the hit image
				int insertBelowBoundary = itemRect.Bottom-4;
				// The top and bottom 4 pixels of a stroke row choose insert above or below;
				// everything between them replaces the stroke. For an 18 pixel row starting at
				// y=100, 100..104 inserts above, 114..118 inserts below and 105..113 replaces.
				if (localDropLoc.Y >= itemRect.Top && localDropLoc.Y <= insertAboveBoundary)
				{
					newDropActionId = kDropActionInsertAboveTarget;
				}
				else if (localDropLoc.Y >= insertBelowBoundary && localDropLoc.Y <= itemRect.Bottom)
				{
					newDropActionId = kDropActionInsertBelowTarget;
				}
				else
				{
					// Over the middle of an item
					// Replace which should replace the hit image with the drop items
					newDropActionId = kDropActionReplaceTarget;
				}

				// InsertAbove and InsertBelow are undefined if the
				// sets already hold the maximum number of strokes
				if (newDropActionId != kDropActionReplaceTarget &&
					m_appController.AppInterface.GetNumberOfStrokesPerSet() >= 10)
				{
					newDropActionId = kDropActionNone;
					newDragDropTargetIndex = -1;
				}

				ShowDropAnywhereHighlight(false);
			}
			else
			{
				UpdateManyItemDropTarget(e, ref newDropActionId, ref newDragDropTargetIndex);
			}

			// Recalculate the target image when the mouse bounce around
			// in the list box
			// Refresh the current target item so that it will paint again without
			// the drag drop ghost.
			int oldTargetIndex = m_dragDropTargetIndex;
			// The old target is repainted before the index moves so its drop marker is erased,
			// then the new target is repainted so StrokeList_DrawItem draws the marker there.
			if (newDragDropTargetIndex != oldTargetIndex)
			{
				RefreshItem(oldTargetIndex);
				m_dragDropTargetIndex = newDragDropTargetIndex;
				m_dropActionId = newDropActionId;
				RefreshItem(newDragDropTargetIndex);
			}
			else if (newDropActionId != m_dropActionId)
			{
				m_dropActionId = newDropActionId;
				RefreshItem(oldTargetIndex);
			}
		}

		/// <summary>
		/// Import images to the section defined by the given item.
		/// </summary>
		/// <param name="data"></param>
		/// <param name="targetIndex"></param>
		/// <param name="actionId"></param>
		protected void ImportDropData(IDataObject data, int targetIndex, int actionId)
		{
			if (actionId == kDropActionAnywhere)
			{
				DropDataAnywhere(data);
			}
			else
			{
				DropDataOntoTarget(data, targetIndex, actionId);
			}
		}

		/// <summary>
		/// Do the drop and perform the action logic
		/// </summary>
		/// <param name="dropData"></param>
		/// <param name="targetIndex"></param>
		/// <param name="actionId"></param>
		protected void DropDataOntoTarget(IDataObject dropData, int targetIndex, int actionId)
		{
			Bitmap strokeBmp;
			UInt32[] packedData;

			DragDropImageItem dropItemData = new DragDropImageItem();

			// Don't bother doing a drop if there aren't acceptable drop data at all.
			if (dropData.GetDataPresent(DragDropImageItem.meDropFormat))
			{
				// In StyleBuilder, we generate a stream of UInt32 from a number of Bitmap object and
				// then expect the enclosing application to regenerat the bitmap objects from the
				// stream of UInt32 so that some editing can take place.  Here, we retrieve such
				// stream object and change it back to a number of bitmaps.
				packedData = dropData.GetData(DragDropImageItem.meDropFormat) as UInt32[];
				dropItemData.LoadFromUIntStream(packedData);

				// Don't try to insert a blank stroke into the document
				if (dropItemData.firstImageIsBlank)
				{
					return;
				}

				// See if any importable items were dropped on this control
				uint importCount = dropItemData.ImportableItemCount;
				style_maker.AddStrokeRecord[] records = new style_maker.AddStrokeRecord[importCount];
				for (int i = 0; i < importCount; i++)
				{
					// We shouldn't be doing it here but ...
					Debug.Assert(dropData.GetDataPresent(DragDropImageItem.meDropFormat));

					// Grab a bitmap of the stroke out of the DnD item
					strokeBmp = dropItemData.GetImageAt(i) as Bitmap;

					// Prepare and fill in all the info about this stroke boundle and give it to
					// the application -- it will decide where to stick the stroke.
					style_maker.AddStrokeRecord addStrokeRecord = new style_maker.AddStrokeRecord();
					// The target length and id come from the row under the drop; with no target
					// both are -1 and the app picks the location.
					InitAddStrokeRecord(ref addStrokeRecord, strokeBmp, dropItemData, i, targetIndex);
					addStrokeRecord.actionId = DropActionToAddStrokeAction(actionId);
					records[i] = addStrokeRecord;
				}

				// now add them all in one go, which renders a single update
				AppInterface.AddStrokesToDocument(records);
			}
		}

		/// <summary>
		/// Read the dragged images: how many can be imported and the size of the first one.
		/// </summary>
		/// <returns>true when at least one image can be imported.</returns>
		protected bool SetupDragDropData(IDataObject data)
		{
			m_dragDropItemCount = 0;
			UInt32[] packedData = data.GetData(DragDropImageItem.meDropFormat) as UInt32[];
			if (packedData == null)
			{
				return false;
			}

			DragDropImageItem dropItemData = new DragDropImageItem();
			dropItemData.LoadFromUIntStream(packedData);
			m_dragDropItemCount = dropItemData.ImportableItemCount;
			if (m_dragDropItemCount > 0)
			{
				// A stroke's length is its image's width, its width the image's height.
				Image firstImage = dropItemData.GetImageAt(0);
				m_dragDropFirstItemWidth = (uint)firstImage.Width;
				m_dragDropFirstItemHeight = (uint)firstImage.Height;
			}
			return m_dragDropItemCount > 0;
		}

		/// <summary>
		/// Target the end of the set as long as the dragged strokes, or else anywhere in the list.
		/// </summary>
		protected void UpdateManyItemDropTarget(DragEventArgs e, ref int actionId, ref int targetIndex)
		{
			int firstIndex = FindFirstStrokeInSetFromLength(m_dragDropFirstItemWidth);
			int lastIndex = (firstIndex != -1) ? FindLastNonDuplicateStrokeInSetFromIndex(firstIndex) : -1;
			if (lastIndex != -1)
			{
				actionId = kDropActionInsertAtEndOfSet;
				targetIndex = lastIndex;
			}
			else
			{
				actionId = kDropActionAnywhere;
				targetIndex = -1;
			}
			ShowDropAnywhereHighlight(actionId == kDropActionAnywhere);
		}

		/// <summary>
		/// Let the application find the best place for each dropped stroke, after asking about
		/// resizing when the strokes don't fit.
		/// </summary>
		protected void DropDataAnywhere(IDataObject dropData)
		{
			DragDropImageItem dropItemData = new DragDropImageItem();
			dropItemData.LoadFromUIntStream(dropData.GetData(DragDropImageItem.meDropFormat) as UInt32[]);
			if (dropItemData.firstImageIsBlank)
			{
				return;
			}

			style_maker.AddStrokeRecord[] records = new style_maker.AddStrokeRecord[dropItemData.ImportableItemCount];
			for (int i = 0; i < records.Length; i++)
			{
				InitAddStrokeRecord(ref records[i], dropItemData.GetImageAt(i) as Bitmap, dropItemData, i, -1);
				records[i].actionId = AddStrokeActionId.eUIFindBestUse;
			}

			int tooNarrow, tooWide, tooLong, tooShort;
			bool willAccept;
			unsafe
			{
				AppInterface.GetInsertStrokesStatistics(records, &tooNarrow, &tooWide, &tooLong, &tooShort, &willAccept);
			}
			if (!willAccept)
			{
				return;
			}

			bool mustAdjustWidth = (tooNarrow + tooWide) > 0;
			bool mustAdjustLength = (tooLong + tooShort) > 0;
			if ((mustAdjustWidth && AppInterface.GetPreference("AskHowToAdjustStrokeWidth", true)) ||
				(mustAdjustLength && AppInterface.GetPreference("ShowAdjustStrokeLengthWarning", true)))
			{
				DlgStrokeResizeWarning dlg = new DlgStrokeResizeWarning();
				dlg.Setup(AppInterface, mustAdjustWidth, mustAdjustLength, records.Length);
				if (dlg.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				dlg.ReadOut(AppInterface);
			}
			AppInterface.AddStrokesToDocument(records);
		}

		protected int FindFirstStrokeInSetFromLength(UInt32 length)
		{
			int currIdx = 0;
			while (currIdx < m_strokeListBox.Items.Count)
			{
                UIStrokeItem item = ItemAt(currIdx);
				Debug.Assert(item != null);

				// The index of the first stroke row whose length matches is returned, or -1 when
				// no set has that length.
				if ((item != null) && !(item.IsSeparator) && (item.Length == length))
				{
					return currIdx;
				}
				currIdx++;
			}
			return -1;
		}

		protected int FindLastNonDuplicateStrokeInSetFromIndex(int index)
		{
			// Ignore whatever is in the target itemRect and go with the one in the target item
            UIStrokeItem item = ItemAt(index);
			Debug.Assert(item != null && !item.IsSeparator);

			// The scan starts at the given stroke and moves down until it meets a blank stroke, a
			// separator or the end of the list; the last stroke before that is returned. A blank
			// or separator start gives -1.
			if (item != null && !item.IsBlankStroke && !item.IsSeparator)
			{
				int retVal = index;

                // Move the drop poin to the bottom of the target item duplicate list
				index++;
				if (index < m_strokeListBox.Items.Count)
				{
					while (index < m_strokeListBox.Items.Count)
					{
						item = ItemAt(index);
						if (item == null || item.IsBlankStroke || item.IsSeparator)
						{
							break;
						}
						retVal = index;
						index++;
					}
				}
				return retVal;
			}
			return -1;	// out of range
		}

		/// <summary>
		/// Create and initialize the AddStrokeRecord object
		/// </summary>
		/// <param name="addStrokeRecord"></param>
		/// <param name="strokeBmp"></param>
		/// <param name="dropItemData"></param>
		/// <param name="dropItemIndex"></param>
		/// <param name="targetIndex"></param>
		protected void InitAddStrokeRecord(ref style_maker.AddStrokeRecord addStrokeRecord, Bitmap strokeBmp, DragDropImageItem dropItemData, int dropItemIndex, int targetIndex)
		{
            UIStrokeItem targetItem = null;
			if (targetIndex != -1)
			{
				targetItem = ItemAt(targetIndex);
			}

			addStrokeRecord.bitmap = strokeBmp;
			// With no drop data the collection id is -1 and the name null.
			addStrokeRecord.img.collectionId = (dropItemData != null) ? dropItemData.GetCollectionId(dropItemIndex) : -1;
			addStrokeRecord.img.imgName = (dropItemData != null) ? dropItemData[dropItemIndex] : null;
			addStrokeRecord.targetSetStrokeLength = (targetItem != null) ? (int)(targetItem.Length) : -1;
			addStrokeRecord.targetStrokeId = (targetItem != null) ? (int)(targetItem.id) : -1;
		}

		/// <summary>
		/// Convert a drop action into the corresponding AddStrokAction
		/// </summary>
		/// <param name="dropActionId"></param>
		/// <returns></returns>
		protected static style_maker.AddStrokeActionId DropActionToAddStrokeAction(int dropActionId)
		{
			// Convert from the user interface level to the app level
			switch (dropActionId)
			{
				case kDropActionInsertAtEndOfSet:
					// If the target item is the last one in this set of strokes, insert the
					// imported images at the end of the set
					return AddStrokeActionId.eUIAddToSpecificSet;

				case kDropActionReplaceTarget:
					// If the target item is the one being dragged over, 
					// replace it with the first image being dropped
					return AddStrokeActionId.eUIReplaceExistingStroke;

				case kDropActionInsertAboveTarget:
					return AddStrokeActionId.eUIAddBeforeExistingStroke;

				case kDropActionInsertBelowTarget:
					return AddStrokeActionId.eUIAddAfterExistingStroke;

				case kDropActionInsertNewSet: // add to doc and make the set
					return AddStrokeActionId.eUIDefaultAddStrokeToDocument;

				case kDropActionAnywhere: // find best place
					return AddStrokeActionId.eUIFindBestUse;

				// An unknown action asserts in debug builds and falls back to the default document
				// insert in release builds.
				default:
					Debug.Fail("Unexpected drop action in DropActionToAddStrokeAction");
					break;
			}

			return AddStrokeActionId.eUIDefaultAddStrokeToDocument;
		}


		#endregion


        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StyleDesignPane));
			this.strokeListPanel = new System.Windows.Forms.Panel();
			this.m_dropHighlightRight = new System.Windows.Forms.Panel();
			this.m_dropHighlightBottom = new System.Windows.Forms.Panel();
			this.m_dropHighlightLeft = new System.Windows.Forms.Panel();
			this.m_dropHighlightTop = new System.Windows.Forms.Panel();
			this.toolBar = new System.Windows.Forms.Panel();
			this.m_cbStrokeWidth = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.m_textStrokeSetList = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.m_butnAddStrokeSet = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.m_cbNumStrokesPerSet = new System.Windows.Forms.ComboBox();
			this.m_strokeListBox = new System.Windows.Forms.ListBox();
			this.iconsTable = new System.Windows.Forms.ImageList(this.components);
			this.m_iconTooltips = new System.Windows.Forms.ToolTip(this.components);
			this.m_menuAddStrokeSet = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.m_toolbarTooltips = new System.Windows.Forms.ToolTip(this.components);
			this.strokeListPanel.SuspendLayout();
			this.toolBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// strokeListPanel
			// 
			this.strokeListPanel.BackColor = System.Drawing.SystemColors.Window;
			this.strokeListPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.strokeListPanel.Controls.Add(this.m_dropHighlightRight);
			this.strokeListPanel.Controls.Add(this.m_dropHighlightBottom);
			this.strokeListPanel.Controls.Add(this.m_dropHighlightLeft);
			this.strokeListPanel.Controls.Add(this.m_dropHighlightTop);
			this.strokeListPanel.Controls.Add(this.toolBar);
			this.strokeListPanel.Controls.Add(this.m_strokeListBox);
			resources.ApplyResources(this.strokeListPanel, "strokeListPanel");
			this.strokeListPanel.Name = "strokeListPanel";
			// 
			// m_dropHighlightRight
			// 
			resources.ApplyResources(this.m_dropHighlightRight, "m_dropHighlightRight");
			this.m_dropHighlightRight.BackColor = System.Drawing.SystemColors.Highlight;
			this.m_dropHighlightRight.Name = "m_dropHighlightRight";
			// 
			// m_dropHighlightBottom
			// 
			resources.ApplyResources(this.m_dropHighlightBottom, "m_dropHighlightBottom");
			this.m_dropHighlightBottom.BackColor = System.Drawing.SystemColors.Highlight;
			this.m_dropHighlightBottom.Name = "m_dropHighlightBottom";
			// 
			// m_dropHighlightLeft
			// 
			resources.ApplyResources(this.m_dropHighlightLeft, "m_dropHighlightLeft");
			this.m_dropHighlightLeft.BackColor = System.Drawing.SystemColors.Highlight;
			this.m_dropHighlightLeft.Name = "m_dropHighlightLeft";
			// 
			// m_dropHighlightTop
			// 
			resources.ApplyResources(this.m_dropHighlightTop, "m_dropHighlightTop");
			this.m_dropHighlightTop.BackColor = System.Drawing.SystemColors.Highlight;
			this.m_dropHighlightTop.Name = "m_dropHighlightTop";
			// 
			// toolBar
			// 
			resources.ApplyResources(this.toolBar, "toolBar");
			this.toolBar.Controls.Add(this.m_cbStrokeWidth);
			this.toolBar.Controls.Add(this.label4);
			this.toolBar.Controls.Add(this.m_textStrokeSetList);
			this.toolBar.Controls.Add(this.label3);
			this.toolBar.Controls.Add(this.label1);
			this.toolBar.Controls.Add(this.m_butnAddStrokeSet);
			this.toolBar.Controls.Add(this.label2);
			this.toolBar.Controls.Add(this.m_cbNumStrokesPerSet);
			this.toolBar.Name = "toolBar";
			// 
			// m_cbStrokeWidth
			// 
			this.m_cbStrokeWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.m_cbStrokeWidth, "m_cbStrokeWidth");
			this.m_cbStrokeWidth.Items.AddRange(new object[] {
															 resources.GetString("m_cbStrokeWidth.Items"),
															 resources.GetString("m_cbStrokeWidth.Items1"),
															 resources.GetString("m_cbStrokeWidth.Items2"),
															 resources.GetString("m_cbStrokeWidth.Items3")});
			this.m_cbStrokeWidth.Name = "m_cbStrokeWidth";
			this.m_toolbarTooltips.SetToolTip(this.m_cbStrokeWidth, resources.GetString("m_cbStrokeWidth.ToolTip"));
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// m_textStrokeSetList
			// 
			resources.ApplyResources(this.m_textStrokeSetList, "m_textStrokeSetList");
			this.m_textStrokeSetList.Name = "m_textStrokeSetList";
			this.m_textStrokeSetList.ReadOnly = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// m_butnAddStrokeSet
			// 
			resources.ApplyResources(this.m_butnAddStrokeSet, "m_butnAddStrokeSet");
			this.m_butnAddStrokeSet.Name = "m_butnAddStrokeSet";
			this.m_butnAddStrokeSet.UseVisualStyleBackColor = true;
			this.m_butnAddStrokeSet.Click += new System.EventHandler(this.AddStrokeSetButton_Click);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// m_cbNumStrokesPerSet
			// 
			this.m_cbNumStrokesPerSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.m_cbNumStrokesPerSet, "m_cbNumStrokesPerSet");
			this.m_cbNumStrokesPerSet.Items.AddRange(new object[] {
																  resources.GetString("m_cbNumStrokesPerSet.Items"),
																  resources.GetString("m_cbNumStrokesPerSet.Items1"),
																  resources.GetString("m_cbNumStrokesPerSet.Items2"),
																  resources.GetString("m_cbNumStrokesPerSet.Items3"),
																  resources.GetString("m_cbNumStrokesPerSet.Items4"),
																  resources.GetString("m_cbNumStrokesPerSet.Items5"),
																  resources.GetString("m_cbNumStrokesPerSet.Items6"),
																  resources.GetString("m_cbNumStrokesPerSet.Items7"),
																  resources.GetString("m_cbNumStrokesPerSet.Items8"),
																  resources.GetString("m_cbNumStrokesPerSet.Items9")});
			this.m_cbNumStrokesPerSet.Name = "m_cbNumStrokesPerSet";
			this.m_toolbarTooltips.SetToolTip(this.m_cbNumStrokesPerSet, resources.GetString("m_cbNumStrokesPerSet.ToolTip"));
			// 
			// m_strokeListBox
			// 
			this.m_strokeListBox.AllowDrop = true;
			resources.ApplyResources(this.m_strokeListBox, "m_strokeListBox");
			this.m_strokeListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_strokeListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.m_strokeListBox.Name = "m_strokeListBox";
			this.m_strokeListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.m_strokeListBox.DragOver += new System.Windows.Forms.DragEventHandler(this.m_strokeListBox_DragOver);
			this.m_strokeListBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.m_strokeListBox_DragDrop);
			this.m_strokeListBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.m_strokeListBox_DragEnter);
			this.m_strokeListBox.DragLeave += new System.EventHandler(this.m_strokeListBox_DragLeave);
			// 
			// iconsTable
			// 
			this.iconsTable.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iconsTable.ImageStream")));
			this.iconsTable.TransparentColor = System.Drawing.Color.Transparent;
			this.iconsTable.Images.SetKeyName(0, "");
			this.iconsTable.Images.SetKeyName(1, "");
			this.iconsTable.Images.SetKeyName(2, "");
			this.iconsTable.Images.SetKeyName(3, "");
			// 
			// m_menuAddStrokeSet
			// 
			this.m_menuAddStrokeSet.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.menuItem1,
																						   this.menuItem2,
																						   this.menuItem3,
																						   this.menuItem4,
																						   this.menuItem5,
																						   this.menuItem6,
																						   this.menuItem7});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			resources.ApplyResources(this.menuItem1, "menuItem1");
			this.menuItem1.Click += new System.EventHandler(this.AddStrokeSetMenu_Select);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			resources.ApplyResources(this.menuItem2, "menuItem2");
			this.menuItem2.Click += new System.EventHandler(this.AddStrokeSetMenu_Select);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			resources.ApplyResources(this.menuItem3, "menuItem3");
			this.menuItem3.Click += new System.EventHandler(this.AddStrokeSetMenu_Select);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 3;
			resources.ApplyResources(this.menuItem4, "menuItem4");
			this.menuItem4.Click += new System.EventHandler(this.AddStrokeSetMenu_Select);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			resources.ApplyResources(this.menuItem5, "menuItem5");
			this.menuItem5.Click += new System.EventHandler(this.AddStrokeSetMenu_Select);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 5;
			resources.ApplyResources(this.menuItem6, "menuItem6");
			this.menuItem6.Click += new System.EventHandler(this.AddStrokeSetMenu_Select);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 6;
			resources.ApplyResources(this.menuItem7, "menuItem7");
			this.menuItem7.Click += new System.EventHandler(this.AddStrokeSetMenu_SelectOther);
			// 
			// StyleDesignPane
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.strokeListPanel);
			this.Name = "StyleDesignPane";
			resources.ApplyResources(this, "$this");
			this.strokeListPanel.ResumeLayout(false);
			this.toolBar.ResumeLayout(false);
			this.toolBar.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
