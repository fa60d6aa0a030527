/*
 * Shows image collections as a one-column owner-drawn ListView made to look like a tree. Each
 * collection is a header row, and expanding it inserts one row per image directly beneath it, so a
 * collection's image rows run from just after its header to the next header or the end. Per-row
 * state lives in bit flags on SMListItem. Which row and which part of it is under the mouse is
 * kept in m_focusItemIndex and m_focusHint, and the draw methods pick hover icons from these.
 * MouseDown records the pressed row and part; MouseMove updates the cursor and the pressed look
 * and may start a drag; MouseUp acts when the release lands on a qualifying part. Image sizes,
 * pictures and permissions are read from the application interface on every draw and hit test.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using MLocalizer = Microsoft.StylusInternational.Localization.Localizer;

namespace StyleBuilderUI {
public partial class SMTreeView : System.Windows.Forms.UserControl {
    /// <summary>
    /// Tag bits are OR-ed into an SMListItem, each a distinct bit so a row can carry several at
    /// once; TestTags requires every requested bit to be set.
    /// </summary>
    protected static int kItemTagExpanded =  1;  // means we've expanded this collection already
    protected static int kItemTagClickOnExpander =  2;  // means we're expanding on mouse down, until mouse up  
    protected static int kItemTagLocked =  4;  // means user can't click the 'X' to close this Style
    /// <summary>
    /// The header bit is kept apart from the low state bits; only AddCollection sets it, and
    /// SMListItem.Header reads it.
    /// </summary>
    protected static int kItemTagHeader =  0x00010000;
    /// <summary>
    /// These widths set both where icons are drawn and where GetFocusHintFromMouseLoc splits a row
    /// into click regions.
    /// </summary>
    protected static int kCloseCollIconWidth =  16;   // pixels
    protected static int kExpandCollIconWidth =  16;   // pixels
    protected static int kMinTextWidth =  30;  // pixels
    protected static int kRemoveStrokeIconWidth =  16;  // pixels   // so total width of a stroke item is larger than this
    protected static int kHorizontalMargin =  2;  // pixels
    /// <summary>
    /// Indices into m_iconTable follow the order of the SetKeyName calls in InitializeComponent (0
    /// expansion_right through 4 DeleteIcon_16x16), so reordering the image list changes which icon
    /// each state draws.
    /// </summary>
    protected static int kIconIndexCollapsed =  0;
    protected static int kIconIndexExpanded =  1;
    protected static int kIconIndexExpanding =  2;
    protected static int kIconIndexCanRemove =  3;
    protected static int kIconIndexClickToRemove =  4;
    /// <summary>
    /// Focus hints say which part of the focused row is under the mouse; GetFocusHintFromMouseLoc
    /// produces them.
    /// </summary>
    protected static int kFocusNone =  0;
    protected static int kFocusOnExpander =  1;
    protected static int kFocusOnHeader =  2;
    protected static int kFocusOnCloseCollection =  3;
    protected static int kFocusOnRemoveStroke =  4;
    protected static int kFocusOnStrokeThumbnail =  5;
    private ApplicationController m_appController;
    private string m_defaultToolTip;
    private Font m_labelFont;
    private System.Drawing.Point m_mouseDownLoc;
    /// <summary>
    /// -1 means no row has hover focus.
    /// </summary>
    private int m_focusItemIndex;   // index of item that currently has focus
    private int m_focusHint;  // where specially does it currently have focus
    private int m_mouseDownItemIndex;   // index of item where mouse last went down
    /// <summary>
    /// Copied from m_focusHint in MouseDown and reset to kFocusNone in MouseUp; MouseMove and
    /// MouseUp compare against it so that expander presses complete only over the part where they
    /// started.
    /// </summary>
    private int m_mouseDownFocusHint;  // where in item did the mouse go down
    private System.Resources.ResourceManager m_resources;
    private MenuItem menuItem1;
    private ListView m_listView;
    private ColumnHeader columnHeader;
    private ImageList m_iconTable;
    private IContainer components;
    private ToolTip toolTip;
    private ContextMenu m_contextMenu;
    private MenuItem menuItem2;

    /// <summary>
    /// Must run before any collection is added or drawn, because AddCollection, the draw methods
    /// and hit testing reach the application through AppInterface, which reads m_appController. It
    /// also keeps the tooltip text the designer set on the list view.
    /// </summary>
    public void Init(ApplicationController appController) {
        m_appController = appController;
        m_defaultToolTip = toolTip.GetToolTip(m_listView);
    }

    /// <summary>
    /// Widens the single column to the control's width less a vertical scrollbar, so rows span the
    /// view even when a scrollbar appears, then appends the header row at the end of the list.
    /// </summary>
    public void AddCollectionUI(string name, int id) {
        System.Drawing.Rectangle listViewSize = m_listView.Bounds;
        m_listView.Columns[0].Width = listViewSize.Width - SystemInformation.VerticalScrollBarWidth;

        int added = AddCollection(name, id);
        Debug.Assert(added != -1);
    }

    /// <summary>
    /// Removes the image rows that follow the collection's header and leaves the header in place.
    /// Example: rows [H1, a, b, H2] with H1's id remove a and b, leaving [H1, H2]. BeginUpdate and
    /// EndUpdate keep the list from repainting after each removal.
    /// </summary>
    public void RemoveAllImagesFromCollection(int collectionId) {
        int index = FindCollectionItem(collectionId);
        Debug.Assert(index != -1);
        if (index != -1) {
            m_listView.BeginUpdate();
            index += 1;     // header item should already be there
            if (index < m_listView.Items.Count) {
                // now rip out all the stroke items
                while (!(ListItemAt(index) as SMListItem).Header) {
                    // Each RemoveAt shifts the next row into index, so index is never advanced.
                    m_listView.Items.RemoveAt(index);
                    if (index >= m_listView.Items.Count) {
                        break;
                    }
                }
            }
            m_listView.EndUpdate();
        }
    }

    public void RemoveCollectionUI(int collectionId) {
        int index = FindCollectionItem(collectionId);
        if (index != -1) {
            // The image rows sit after the header, so removing them first leaves the header's
            // index found above valid for the final RemoveAt.
            RemoveAllImagesFromCollection(collectionId);
            m_listView.Items.RemoveAt(index);
        }
    }
#region stuff generated by Visual Studio

    /// <summary>
    /// Marks no row as focused or pressed, then hooks the list view's owner-draw and mouse events,
    /// because all drawing and hit handling is done here.
    /// </summary>
    public SMTreeView() {
        InitializeComponent();

        m_focusItemIndex = -1;
        m_focusHint = kFocusNone;
        m_mouseDownItemIndex = -1;

        // add stroke-draw callback
        m_listView.DrawSubItem += new DrawListViewSubItemEventHandler(DrawItem);
        m_listView.MouseMove += new MouseEventHandler(MouseMove);
        m_listView.MouseDown += new MouseEventHandler(MouseDown);
        m_listView.MouseUp += new MouseEventHandler(MouseUp);
        m_resources = new System.Resources.ResourceManager(typeof(SMTreeView));
    }

    /// <summary> Clean up any resources being used. </summary>
    protected override void Dispose( bool disposing ) {
        if( disposing ) {
            if (components != null) {
                components.Dispose();
            }
        }
        base.Dispose( disposing );
    }
#endregion

#region event utility methods
    /// <summary>
    /// Owner-draw entry point. It paints the bounds white, then hands off by row kind; with a
    /// single column this runs once per row repaint.
    /// </summary>
    protected void DrawItem(Object sender, DrawListViewSubItemEventArgs e) {
        SMListItem item = (SMListItem)e.Item;
        System.Drawing.Rectangle r = e.Bounds;

        // clear it out
        e.Graphics.FillRectangle(Brushes.White, r);

        if (item.Header) {
            DrawHeaderItem(item, e);
        }
        else {
            DrawStrokeItem(item, e);
        }
    }

    /// <summary>
    /// Runs on every move, pressed or not. It sets the open-hand cursor over a thumbnail while
    /// something is selected, keeps an expander's pressed icon only while the mouse stays on the
    /// expander it went down on, may start a drag, and finally moves hover focus to the row under
    /// the mouse.
    /// </summary>
    protected void MouseMove(Object sender, MouseEventArgs e) {
        int index;
        int focus;
        System.Drawing.Point mouseLoc = new System.Drawing.Point(e.X, e.Y);

        index = GetMouseDownItemIndexFromLoc(mouseLoc);
        focus = GetFocusHintFromMouseLoc(index, mouseLoc);

        if (m_listView.SelectedIndices.Count > 0 && index != -1 && focus == kFocusOnStrokeThumbnail) {
			unsafe
			{
				// Asks the application for a cursor handle by the id cHandOpen; if it returns
				// null, the current cursor is left unchanged.
				const uint cHandOpen = 1024;
				void * handOpen = AppInterface.GetAppCursor(cHandOpen);
				if (handOpen != null) {
					System.IntPtr ip = new System.IntPtr(handOpen);  // assume cursors are 32-bit ptrs
					m_listView.Cursor = new Cursor(ip);
				}
			}
        } else {
            m_listView.Cursor = Cursors.Arrow;
        }

        // m_mouseDownFocusHint is kFocusNone whenever no press is pending, so this runs only
        // between an expander press and its release.
        if (m_mouseDownFocusHint == kFocusOnExpander) {
            if (index != m_focusItemIndex || focus != m_focusHint) {
                // redraw prev item since we're not hoving over it - remove the pressed look
                bool hilite = (index == m_mouseDownItemIndex) && (focus == kFocusOnExpander);  // true = turn on highlight
                // SetClickOnExpanderTag redraws only when the flag actually changes, so repeated
                // moves don't repaint.
                SetClickOnExpanderTag(m_mouseDownItemIndex, hilite);
            }
        }

        if ((e.Button & MouseButtons.Left) == MouseButtons.Left) {
            if (m_listView.SelectedIndices.Count > 0) {
                int dragDeltaX = Math.Abs(e.X - m_mouseDownLoc.X);
                int dragDeltaY = Math.Abs(e.Y - m_mouseDownLoc.Y);
                Size dragThreshold = SystemInformation.DragSize;

                // A drag starts only for a mostly horizontal move: at least the system drag width,
                // and more than three times the vertical distance. Example: from (10,10) to
                // (22,13) gives dx 12 and dy 3; with a drag width of 4, both 12 ≥ 4 and 12 > 9
                // hold, so the drag starts. At (22,16) dy is 6 and 12 > 18 fails.
                if (dragDeltaX >= dragThreshold.Width && dragDeltaX > dragDeltaY * 3) {
                    StartDragOperation();

                    // cancel mouse-down actions
                    index = -1;
                }
            }
        }

        // After a drag, index is -1, so hover focus is dropped from every row.
        ChangeFocusToItem(index, mouseLoc);
    }

    /// <summary>
    /// Records where, and on which row and part, the button went down. The hint is read from
    /// m_focusHint after ChangeFocusToItem updates it, so it describes the point just pressed.
    /// </summary>
    protected void MouseDown(Object sender, MouseEventArgs e) {
        int index;
        System.Drawing.Point mouseLoc = new System.Drawing.Point(e.X, e.Y);

        m_mouseDownLoc = mouseLoc;

        index = GetMouseDownItemIndexFromLoc(m_mouseDownLoc);
        m_mouseDownItemIndex = index;
        ChangeFocusToItem(index, m_mouseDownLoc);

        m_mouseDownFocusHint = m_focusHint;
        // A right press on a header's text opens the context menu; its handlers read
        // m_mouseDownItemIndex, the row recorded here.
        if (e.Button == MouseButtons.Right && m_mouseDownFocusHint == kFocusOnHeader) {
            m_contextMenu.Show(this, m_mouseDownLoc);
        }
        else if (e.Button == MouseButtons.Left && m_mouseDownFocusHint == kFocusOnExpander) {
            // set tag that says this item has been clicked on and not released yet
            SetClickOnExpanderTag(m_mouseDownItemIndex, true);
        }
    }

    /// <summary>
    /// An expander toggles only if it was pressed and released on the same expander. Close and
    /// remove act on the part under the release. The pressed state is cleared at the end whichever
    /// branch ran.
    /// </summary>
    protected void MouseUp(Object sender, MouseEventArgs e) {
        SMListItem item;
        int curMouseDownIndex;
        System.Drawing.Point mouseLoc = new System.Drawing.Point(e.X, e.Y);

        curMouseDownIndex = GetMouseDownItemIndexFromLoc(mouseLoc);

        int curFocusHint = GetFocusHintFromMouseLoc(curMouseDownIndex, mouseLoc);

        if (m_mouseDownFocusHint == kFocusOnExpander) {
            // we're done with expanding, so clear the tag
            SetClickOnExpanderTag(m_mouseDownItemIndex, false);

            if (curMouseDownIndex == m_mouseDownItemIndex && curFocusHint == kFocusOnExpander) {
                // we clicked on the expander, and released on the expander, so toggle expand state
                ToggleCollectionExpandedState(m_mouseDownItemIndex);
            }
        }

        if (e.Button == MouseButtons.Left && curMouseDownIndex != -1) {  // left button & over item
            item = ListItemAt(curMouseDownIndex);
            // Only header rows from AddCollection ever carry kItemTagLocked, set when the
            // collection can't be removed; image rows pass this test and are gated by
            // CanModifyCollection instead.
            if (!item.TestTags(kItemTagLocked)) {
                // Dropping focus first leaves m_focusItemIndex at -1, rather than at an index the
                // removals below would shift.
                ChangeFocusToItem(-1, mouseLoc);   // stop highlighting
                if (curFocusHint == kFocusOnCloseCollection) {
                    Debug.Assert(item.Header);
                    // The list rows are removed before the application drops the collection.
                    RemoveCollectionUI(item.CollectionId);
                    AppInterface.RemoveImageCollection(item.CollectionId);
                } else if (curFocusHint == kFocusOnRemoveStroke && CanModifyCollection(item.CollectionId)) {
                    // The application identifies the image by collection id and by the row's text,
                    // which PopulateCollection set to the image name.
                    AppInterface.DeleteImageFromCollection(item.CollectionId, item.Text);
                    m_listView.Items.RemoveAt(curMouseDownIndex);
                }
            }
        }

        m_mouseDownItemIndex = -1;   // no item is considered moused down anymore
        m_mouseDownFocusHint = kFocusNone;
    }
#endregion

#region stroke draw-type methods

    protected style_maker.IStyleMakerApp AppInterface {
        get {
            // This fails until Init has set m_appController.
            return m_appController.AppInterface;
        }
    }

    /// <summary>
    /// Paints a header left to right, each part vertically centred in the row. First comes the
    /// expander icon: midway while pressed, otherwise down or right by expanded state. Then, unless
    /// the header is locked, the faint close icon, which switches to the full one while hovered.
    /// Last comes the text.
    /// </summary>
    protected void DrawHeaderItem(SMListItem item, DrawListViewSubItemEventArgs e) {
        Point pt;

        System.Drawing.Rectangle rect = e.Bounds;
        int x = rect.Left;
        int iconheight = item.Bounds.Height;
        // Example: a 20-pixel row with 16-pixel icons puts the icons at Top + 2.
        int icontop = e.Bounds.Top + (Math.Abs(iconheight - m_iconTable.ImageSize.Height) / 2);
        int iconIndex;
        if (item.TestTags(kItemTagClickOnExpander)) {   // mouse is also over it
            iconIndex = kIconIndexExpanding;
        } else {
            iconIndex = item.Expanded ? kIconIndexExpanded : kIconIndexCollapsed;
        }

        // draw it
        pt = new System.Drawing.Point(e.Bounds.Left, icontop);
        e.Graphics.DrawImage(m_iconTable.Images[iconIndex], pt);
        x += kExpandCollIconWidth;

        if (!item.TestTags(kItemTagLocked)) {
            // draw the close-collection icon
            iconIndex = kIconIndexCanRemove;
            if (m_focusItemIndex == e.ItemIndex && m_focusHint == kFocusOnCloseCollection) {
                iconIndex = kIconIndexClickToRemove;
            }
            pt = new System.Drawing.Point(x, icontop);
            e.Graphics.DrawImage(m_iconTable.Images[iconIndex], pt);
            x += kCloseCollIconWidth;
        }

        // draw the text
        System.Drawing.SizeF textSize = e.Graphics.MeasureString(item.Text, item.Font);
        double vOffset = (iconheight - textSize.Height) / 2;
        System.Drawing.PointF textLoc = new PointF(x + rect.Left + 2, (float)(rect.Top + vOffset));
        e.Graphics.DrawString(item.Text, item.Font, Brushes.Black, textLoc);
    }

    /// <summary>
    /// Draws an image row: the remove icon for a modifiable collection, the size label and the
    /// picture scaled to the row's height.
    /// </summary>
    protected void DrawStrokeItem(SMListItem item, DrawListViewSubItemEventArgs e) {
        System.Drawing.Rectangle rowRect = e.Bounds;
        // The highlight covers only the label-and-picture area, not the remove icon at the left.
        System.Drawing.Rectangle strokeRect = GetItemStrokeRectangle(item);
        if (item.Selected) {
            e.Graphics.FillRectangle(SystemBrushes.Highlight, strokeRect);
        }

        // The remove icon appears only when the application says the collection can be modified,
        // the same test MouseUp applies before deleting.
        if (CanModifyCollection(item.CollectionId)) {
            int iconIndex = kIconIndexCanRemove;
            if (m_focusItemIndex == e.ItemIndex && m_focusHint == kFocusOnRemoveStroke) {
                iconIndex = kIconIndexClickToRemove;
            }
            e.Graphics.DrawImage(m_iconTable.Images[iconIndex], rowRect.Left, rowRect.Top);
        }

        uint pixHeight = 0, pixWidth = 0;
        Bitmap image = null;
        // Size and picture are fetched on every paint; the height is passed before the width.
        AppInterface.GetImageInfo(item.CollectionId, item.Text, ref pixHeight, ref pixWidth, ref image);
        string label = GetStrokeItemLabel(item, (int)pixWidth, (int)pixHeight);
        Brush textBrush = item.Selected ? SystemBrushes.HighlightText : Brushes.Black;
        e.Graphics.DrawString(label, GetLabelFont(), textBrush, strokeRect.Left, strokeRect.Top);

        // The picture is scaled to the row height less 2, keeping its aspect ratio, and placed
        // after the label. Example: a 200x100 image in a 22-pixel row draws at 40x20, at Top + 1.
        // The pixHeight check avoids dividing by zero, and Max keeps very narrow images at least
        // one pixel wide.
        if (image != null && pixHeight > 0) {
            int pictureHeight = rowRect.Height - 2;
            int pictureWidth = Math.Max(1, (int)(pixWidth * pictureHeight / pixHeight));
            int pictureLeft = strokeRect.Left + (int)e.Graphics.MeasureString(label, GetLabelFont()).Width + kHorizontalMargin;
            e.Graphics.DrawImage(image, new System.Drawing.Rectangle(pictureLeft, rowRect.Top + 1, pictureWidth, pictureHeight));
        }
    }

    /// <summary>
    /// Only the canModify flag decides the result; canRemove is fetched but not used here.
    /// </summary>
    protected bool CanModifyCollection(int collectionId) {
        bool canRemove, canModify;
        unsafe {
            AppInterface.GetCollectionInfo(collectionId, &canRemove, &canModify);
        }
        return canModify;
    }

    /// <summary>
    /// Adds a collection's header row and returns its index.
    /// </summary>
    protected int AddCollection(string name, int id) {
        SMListItem item = new SMListItem();
        item.Text = name;
        item.CollectionId = id;
        item.SetTags(kItemTagHeader);
        bool canRemove, canModify;
        unsafe {
            AppInterface.GetCollectionInfo(id, &canRemove, &canModify);
        }
        // A collection that can't be removed gets the locked tag, which hides its close icon and
        // blocks close clicks in MouseUp.
        if (!canRemove) {
            item.SetTags(kItemTagLocked);
        }
        return m_listView.Items.Add(item).Index;
    }

    /// <summary>
    /// Inserts one image row per image of the collection right after its header.
    /// </summary>
    protected void PopulateCollection(SMListItem header) {
        // The array is sized from the image count and filled in place by the application.
        string[] names = new string[AppInterface.GetCollectionImageCount(header.CollectionId)];
        AppInterface.GetCollectionImageList(header.CollectionId, names);
        m_listView.BeginUpdate();
        int index = header.Index;
        foreach (string name in names) {
            SMListItem item = new SMListItem();
            item.Text = name;
            item.CollectionId = header.CollectionId;
            // Pre-increment inserts at header+1, header+2 and so on, so the images keep the
            // application's order directly under the header.
            m_listView.Items.Insert(++index, item);
        }
        m_listView.EndUpdate();
    }

    /// <summary>
    /// Linear scan for the first header with this id, returning -1 when none matches. Image rows
    /// share the id, so the Header check is what selects the header.
    /// </summary>
    protected int FindCollectionItem(int collectionId) {
        for (int i = 0; i < m_listView.Items.Count; i++) {
            SMListItem item = ListItemAt(i);
            if (item.Header && (item.CollectionId == collectionId)) {
                return i;
            }
        }
        return -1;
    }

    protected SMListItem ListItemAt(int index) {
        // -1 maps to null, which callers treat as no row; any other index must be in range for the
        // ListView indexer.
        return (index == -1) ? null : (m_listView.Items[index] as SMListItem);
    }

    protected int GetFocusHintFromMouseLoc(int index, System.Drawing.Point mouseLoc) {
              // return a different hint to tell us where in the item the mouse is at
              // so that we can customize where the focus should go,
              // and what hints we should show
        if (index == -1)
        {
            return kFocusNone;   // no focus -- we're not even over an item
        }

        SMListItem item = ListItemAt(index);
        if (item == null) {
            return kFocusNone;
        }

        // Header rows are split by X: from the text's left edge onward is the header, from
        // kExpandCollIconWidth up to the text is the close icon, and below that is the expander.
        // Example: an unlocked header at Left 0 starts its text at 34, so X 10 is the expander, 20
        // is close and 40 is the header.
        if (item.Header) {
            System.Drawing.Rectangle textRect = GetItemTextRectangle(item);
            if (mouseLoc.X >= textRect.Left) {
                return kFocusOnHeader;
            } else if (mouseLoc.X >= kExpandCollIconWidth) {
                return kFocusOnCloseCollection;
            }
            // else
            return kFocusOnExpander;
        }
        // On image rows, the leftmost kExpandCollIconWidth pixels are the remove icon, the
        // label-and-picture rectangle is the thumbnail, and anything else is no focus.
        System.Drawing.Rectangle strokeRect = GetItemStrokeRectangle(item);
        if (mouseLoc.X < kExpandCollIconWidth) {
            return kFocusOnRemoveStroke;
        }
        // else
        if (strokeRect.Contains(mouseLoc)) {
            return kFocusOnStrokeThumbnail;
        }
        return kFocusNone;
    }

    /// <summary>
    /// Ignores -1 and redraws only when the hint changes; m_focusHint is a single value shared by
    /// whichever row is focused.
    /// </summary>
    protected void FocusItem(int index, int focus) {
        if (index >= 0 && m_focusHint != focus) {
            m_focusHint = focus;
            RedrawItem(index);
        }
    }

    /// <summary>
    /// Leaving a row first resets the hint to kFocusNone through FocusItem, so the newly entered
    /// row sees a changed hint and is redrawn unless its own hint is kFocusNone.
    /// </summary>
    protected void ChangeFocusToItem(int index, System.Drawing.Point mouseLoc) {
        int prevIndex = m_focusItemIndex;

        // unfocus prev item
        if (prevIndex != index) {
            FocusItem(prevIndex, kFocusNone);
            m_focusItemIndex = index;
        }

        // focus new item
        FocusItem(m_focusItemIndex, GetFocusHintFromMouseLoc(index, mouseLoc));
    }
#endregion

#region methods for when user tries to start dragging objects

    /// <summary>
    /// Gathers every selected image row, skipping headers, with its picture into one
    /// DragDropImageItem and starts a copy drag; DoDragDrop blocks until the drop ends. The
    /// selection is cleared only when the target accepted a copy, and the pressed row is reset
    /// afterwards.
    /// </summary>
    protected void StartDragOperation() {
        int i;
        SMListItem item;

        DragDropImageItem dragItem = new DragDropImageItem();
        for (i = 0; i < m_listView.SelectedItems.Count; i++) {
            item = (SMListItem)m_listView.SelectedItems[i];
            if (!item.Header) {
                // prepare drag/drop info
                uint pixHeight = 0, pixWidth = 0;
                Bitmap image = null;
                AppInterface.GetImageInfo(item.CollectionId, item.Text, ref pixHeight, ref pixWidth, ref image);
                dragItem.AddItem(item.CollectionId, item.Text, image);
            }
        }
        // do the drag!
        if (dragItem.NumItems > 0 &&
            DoDragDrop(new DataObject(DragDropImageItem.meDropFormat, dragItem.SaveToUIntStream()), DragDropEffects.Copy) == DragDropEffects.Copy) {
            // item was dragged, so remove selection
            m_listView.SelectedItems.Clear();
        }
        m_mouseDownItemIndex = -1;
    }
#endregion

    /// <summary>
    /// The caller owns the returned Graphics and disposes it, as the measuring methods below do.
    /// </summary>
    protected System.Drawing.Graphics GetGraphics() {
        return System.Drawing.Graphics.FromHwnd(Handle);
    }

    /// <summary>
    /// Created on first use from the list view's font family at 8 points, then reused for every
    /// label.
    /// </summary>
    protected Font GetLabelFont() {
        if (m_labelFont == null) {
            m_labelFont = new Font(m_listView.Font.FontFamily, 8);
        }
        return m_labelFont;
    }

    /// <summary>
    /// The label text comes from a localized format string, with width passed first and height
    /// second.
    /// </summary>
    protected string GetStrokeItemLabel(SMListItem item, int imgPixWidth, int imgPixHeight) {
        Debug.Assert(item.Header != true);
        return string.Format
        (
          MLocalizer.TheLocalizer.LocalizedString("Image-label format string {width}x{height}"),
          imgPixWidth,
          imgPixHeight
        );
    }

    /// <summary>
    /// The header text starts after the expander, the close icon when the header is not locked, and
    /// the margin: 34 pixels in when unlocked, 18 when locked. It is vertically centred: a row
    /// height of 20 and a text height of 14 give vOffset -3, so the text top is Top + 3. Non-header
    /// rows get Rectangle.Empty.
    /// </summary>
    protected System.Drawing.Rectangle GetItemTextRectangle(SMListItem item) {
        if (item.Header) {
            int extraX = kHorizontalMargin + kExpandCollIconWidth + kCloseCollIconWidth;
            if (item.TestTags(kItemTagLocked)) {
                extraX = kHorizontalMargin + kExpandCollIconWidth;
            }
            System.Drawing.Graphics g = GetGraphics();
            System.Drawing.SizeF sz = g.MeasureString(item.Text, item.Font);
            g.Dispose();
            System.Drawing.Rectangle displayRect = m_listView.GetItemRect(item.Index);
            System.Drawing.Rectangle tweakRect = item.Bounds;
            int vOffset = (int)((tweakRect.Height - sz.Height) * -0.5);
            System.Drawing.Point textLoc = new System.Drawing.Point(displayRect.Left + extraX, displayRect.Top - vOffset);
            System.Drawing.Size textSize = new System.Drawing.Size((int)sz.Width, (int)sz.Height);
            System.Drawing.Rectangle textRect = new System.Drawing.Rectangle(textLoc, textSize);
            return textRect;
        } else {
            Debug.Assert(false);  // is this for a stroke or header item?
        }
        return System.Drawing.Rectangle.Empty;
    }

    /// <summary>
    /// The thumbnail hit area starts after the remove icon and margin, and spans the label width, a
    /// margin and the image's unscaled pixel width. Headers get Rectangle.Empty.
    /// </summary>
    protected System.Drawing.Rectangle GetItemStrokeRectangle(SMListItem item) {
        if (!item.Header) {
            System.Drawing.Rectangle displayRect = m_listView.GetItemRect(m_listView.Items.IndexOf(item));
            uint imgPixWidth = 0;
            uint imgPixHeight = 0;
            Bitmap thumbnail = null;
            AppInterface.GetImageInfo(item.CollectionId, item.Text, ref imgPixHeight, ref imgPixWidth, ref thumbnail);
            string text = GetStrokeItemLabel(item, (int)imgPixWidth, (int)imgPixHeight);
            System.Drawing.Graphics g = GetGraphics();
            float itemTextWidth = g.MeasureString(text, GetLabelFont()).Width;
            g.Dispose();

            System.Drawing.Rectangle r = new System.Drawing.Rectangle
            (
                displayRect.Left + kRemoveStrokeIconWidth + kHorizontalMargin,
                displayRect.Top,
                (int)(itemTextWidth + kHorizontalMargin + imgPixWidth),
                displayRect.Height
            );
            return r;
        }
        return System.Drawing.Rectangle.Empty;
    }

    /// <summary>
    /// GetItemAt returns null where no row lies under the point, and IndexOf then yields -1.
    /// </summary>
    protected int GetMouseDownItemIndexFromLoc(System.Drawing.Point q) {
        ListViewItem item = m_listView.GetItemAt(q.X, q.Y);
        return m_listView.Items.IndexOf(item);
    }

    /// <summary>
    /// Flips the expanded tag first, then either inserts the images or removes them; -1 and
    /// non-header rows are ignored.
    /// </summary>
    protected void ToggleCollectionExpandedState(int collItemIndex) {
        if (collItemIndex != -1) {
            SMListItem item = ListItemAt(collItemIndex);
            Debug.Assert(item != null && item.Header);
            if (item != null && item.Header) {
                bool newState = !item.TestTags(kItemTagExpanded);
                SetItemTagsState(collItemIndex, kItemTagExpanded, newState, true);  // flip it
                if (newState) {   // Expanded
                    PopulateCollection(item);
                } else {
                    RemoveAllImagesFromCollection(item.CollectionId);
                }
            }
        }
    }

    /// <summary>
    /// Changes the tag, and optionally redraws, only when its state differs from set; calls that
    /// would change nothing leave the row alone.
    /// </summary>
    protected void SetItemTagsState(int itemIndex, int tags, bool set, bool redraw) {
        SMListItem item = ListItemAt(itemIndex);
        Debug.Assert(item != null);
        if (item != null)
        {
            if (item.TestTags(tags) && !set) {
                item.ClearTags(tags);
                if (redraw) {
                    RedrawItem(itemIndex);
                }
            }
            else if (!item.TestTags(tags) && set) {
                item.SetTags(tags);
                if (redraw) {
                    RedrawItem(itemIndex);
                }
            }
        }
    }

    /// <summary>
    /// Follows the same change-only rule for the pressed-expander flag; -1 yields a null item and
    /// is ignored, as happens after a drag resets the pressed row.
    /// </summary>
    protected void SetClickOnExpanderTag(int itemIndex, bool setExpanderTag) {
        SMListItem item = ListItemAt(itemIndex);
        if (item != null) {
            Debug.Assert(item.Header);
            if (item.Header) {
                if (item.TestTags(kItemTagClickOnExpander) && !setExpanderTag) {
                    item.ClearTags(kItemTagClickOnExpander);
                    RedrawItem(itemIndex);
                }
                else if (!item.TestTags(kItemTagClickOnExpander) && setExpanderTag) {
                    item.SetTags(kItemTagClickOnExpander);
                    RedrawItem(itemIndex);
                }
            }
        }
    }

    protected void RedrawItem(int index) {
        // Passing true only invalidates the row, so it repaints on the next paint pass.
        m_listView.RedrawItems(index, index, true);
    }

#region Context sensitive menu methods
    /// <summary>
    /// The menu handlers act on the row pressed in MouseDown, which opened the menu only when that
    /// press was on a header.
    /// </summary>
    protected void DoMenuAddStrokesToStyle(Object sender, EventArgs e) {
        SMListItem item = ListItemAt(m_mouseDownItemIndex);
        if (item.Header) {
            AppInterface.AddEntireCollectionToDocument(item.CollectionId);
        }
    }

    protected void DoMenuCreateNewStyle(Object sender, EventArgs e) {
        SMListItem item = ListItemAt(m_mouseDownItemIndex);
        if (item.Header) {
            m_appController.CreateNewDocumentFromCollection(item.CollectionId);
        }
    }
#endregion

    /// <summary>
    /// A ListViewItem with a collection id and an int of tag bits. SetTags ORs bits in, ClearTags
    /// masks them out, and TestTags is true only when every requested bit is set.
    /// </summary>
    protected class SMListItem : ListViewItem {
        private int collection_id_;
        private int tags_;

        public SMListItem() {
            tags_ = 0;
        }

        public void SetTags(int tags) {
            tags_ |= tags;
        }

        public void ClearTags(int tags) {
            tags_ &= ~tags;
        }

        public bool TestTags(int tags) {
            return ((tags_ & tags) == tags);
        }

        public int CollectionId {
            get { return collection_id_; }
            set { collection_id_ = value; }
        }

        public bool Header {
            get { return TestTags(kItemTagHeader); }
        }

        public bool Expanded {
            get { return TestTags(kItemTagExpanded); }
        }
    }

#region generated by Visual Studio designer
      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
    private void InitializeComponent() {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMTreeView));
        this.m_contextMenu = new System.Windows.Forms.ContextMenu();
        this.menuItem1 = new System.Windows.Forms.MenuItem();
        this.menuItem2 = new System.Windows.Forms.MenuItem();
        this.toolTip = new System.Windows.Forms.ToolTip(this.components);
        this.m_listView = new System.Windows.Forms.ListView();
        this.columnHeader = new System.Windows.Forms.ColumnHeader();
        this.m_iconTable = new System.Windows.Forms.ImageList(this.components);
        this.SuspendLayout();
        // 
        // m_contextMenu
        // 
        this.m_contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem2});
        // 
        // menuItem1
        // 
        this.menuItem1.Index = 0;
        resources.ApplyResources(this.menuItem1, "menuItem1");
        this.menuItem1.Click += new System.EventHandler(this.DoMenuAddStrokesToStyle);
        // 
        // menuItem2
        // 
        this.menuItem2.Index = 1;
        resources.ApplyResources(this.menuItem2, "menuItem2");
        this.menuItem2.Click += new System.EventHandler(this.DoMenuCreateNewStyle);
        // 
        // m_listView
        // 
        resources.ApplyResources(this.m_listView, "m_listView");
        this.m_listView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.m_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader});
        this.m_listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
        this.m_listView.Name = "m_listView";
        this.m_listView.OwnerDraw = true;
        this.m_listView.ShowItemToolTips = true;
        this.toolTip.SetToolTip(this.m_listView, resources.GetString("m_listView.ToolTip"));
        this.m_listView.UseCompatibleStateImageBehavior = false;
        this.m_listView.View = System.Windows.Forms.View.Details;
        // 
        // columnHeader
        // 
        resources.ApplyResources(this.columnHeader, "columnHeader");
        // 
        // m_iconTable
        // 
        this.m_iconTable.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_iconTable.ImageStream")));
        this.m_iconTable.TransparentColor = System.Drawing.Color.Transparent;
        this.m_iconTable.Images.SetKeyName(0, "expansion_right.png");
        this.m_iconTable.Images.SetKeyName(1, "expansion_down.png");
        this.m_iconTable.Images.SetKeyName(2, "expansion_midway.png");
        this.m_iconTable.Images.SetKeyName(3, "FaintDeleteIcon_16x16.png");
        this.m_iconTable.Images.SetKeyName(4, "DeleteIcon_16x16.png");
        // 
        // $this
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.m_listView);
        this.Name = "SMTreeView";
        this.ResumeLayout(false);
    }
#endregion
}
}
