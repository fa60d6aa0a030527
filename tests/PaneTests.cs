/*
 * Exercises the panes and dialogs of the running program by calling their private handlers and
 * menu items through TestSupport, with mouse and drag events built by hand. Each test starts from
 * the state ProgramTest sets up. After each action it checks the core's document, preferences and
 * undo labels. The cases cover stroke sets in the design pane, stroke width changes, the settings
 * inspector, image collections in the tree view, dropped strokes, the preview's viewer and
 * generated templates.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using SKETCHUPREADERLib;
using style_maker;
using Xunit;

namespace StyleBuilderUI.Tests
{
	/// <summary>
	/// What the panes and dialogs do, in the program as Main builds it.
	/// </summary>
	public class PaneTests : ProgramTest
	{
		private StyleDesignPane Design { get { return Pane<StyleDesignPane>("m_designPane"); } }
		private ListBox StrokeList { get { return TestSupport.Get<ListBox>(Design, "m_strokeListBox"); } }

		private static Bitmap Ink(int length, int width)
		{
			return StyleMakerAppTests.Ink(length, width);
		}

		/// <summary>
		/// A left click released at x on the design pane's row.
		/// </summary>
		private void ClickRow(int row, int x)
		{
			Rectangle rect = StrokeList.GetItemRectangle(row);
			// The event is aimed at the vertical middle of the row while x picks the spot within
			// it; the tests below get different actions at x 10 and x 70.
			TestSupport.Call(Design, "StrokeList_MouseUp", StrokeList, new MouseEventArgs(MouseButtons.Left, 1, x, rect.Top + rect.Height / 2, 0));
		}

		private void Choose(ComboBox box, string item, string handler)
		{
			box.SelectedItem = item;
			// The handler is called directly after the selection changes, as the combo box event
			// would call it.
			TestSupport.Call(Design, handler, box, EventArgs.Empty);
		}

		[Fact]
		public void StrokeSetsAreAddedDeletedErasedAndResized()
		{
			TestSupport.Get<MenuItem>(Design, "menuItem3").PerformClick();
			TestSupport.Answer(DialogResult.OK, delegate(Form dlg) {
				TestSupport.Get<NumericUpDown>(dlg, "m_numericStrokeLength").Value = 300; });
			TestSupport.Get<MenuItem>(Design, "menuItem7").PerformClick();
			// The first menu item adds a set without a question and the second asks for a length,
			// answered 300, so the sets read 256, 300 and 512.
			Assert.Equal("256, 300, 512", TestSupport.Get<TextBox>(Design, "m_textStrokeSetList").Text);

			Choose(TestSupport.Get<ComboBox>(Design, "m_cbNumStrokesPerSet"), "5", "NumStrokePerSet_SelectionChanged");
			Assert.Equal(5, m_app.GetNumberOfStrokesPerSet());
			Assert.Equal(17, StrokeList.Items.Count);

			// x 10 on row 0 removes the 256 set.
			ClickRow(0, 10);
			Assert.Equal("300, 512", TestSupport.Get<TextBox>(Design, "m_textStrokeSetList").Text);
			m_app.AddStrokesToDocument(new[] { StyleMakerAppTests.Record(Ink(300, 32), 0) });
			Assert.False(((UIStrokeItem)StrokeList.Items[0]).IsBlankStroke);
			// x 70 on a row with ink erases its stroke back to blank, as an undoable step.
			ClickRow(0, 70);
			Assert.True(((UIStrokeItem)StrokeList.Items[0]).IsBlankStroke);
			Assert.Equal("&Undo Erase Stroke", m_app.UndoMenuText);
		}

		[Fact]
		public void StrokeWidthChangeAsksHowAndCancelKeepsTheWidth()
		{
			ComboBox widths = TestSupport.Get<ComboBox>(Design, "m_cbStrokeWidth");
			m_app.AddStrokesToDocument(new[] { StyleMakerAppTests.Record(Ink(512, 32), 0) });

			TestSupport.Answer(DialogResult.Cancel);
			// Cancel keeps the width and sets the combo box back to 32.
			Choose(widths, "16", "StrokeWidth_SelectionChanged");
			Assert.Equal(32, m_app.Document.Width);
			Assert.Equal("32", widths.Text);

			TestSupport.Answer(DialogResult.OK, delegate(Form dlg) {
				TestSupport.Get<RadioButton>(dlg, "m_radioButtonCrop").Checked = true;
				TestSupport.Get<CheckBox>(dlg, "m_cbDontAsk").Checked = true; });
			Choose(widths, "16", "StrokeWidth_SelectionChanged");
			Assert.Equal(16, m_app.Document.Width);
			Assert.False(m_app.GetPreference("AskHowToAdjustStrokeWidth", true));
			Assert.False(m_app.GetPreference("ScaleToAdjustStrokeWidth", true));

			// Not asked again: padded as the preference says.
			Choose(widths, "48", "StrokeWidth_SelectionChanged");
			Assert.Equal(48, m_app.Document.Width);
			Assert.Equal(Color.White.ToArgb(), m_app.Document.Sets[512][0].GetPixel(5, 2).ToArgb());
			Assert.Equal("&Undo Change Stroke Width", m_app.UndoMenuText);
		}

		[Fact]
		public void SettingsEditTheDocumentAndEnterCommitsATypedValue()
		{
			SettingsInspector inspector = Pane<SettingsInspector>("m_settingsInspector");
			NumericUpDown dropOut = TestSupport.Get<NumericUpDown>(inspector, "m_ncDropOutLength");
			dropOut.Focus();
			dropOut.Text = "7.5";
			// A typed value counts only after Enter, delivered here as a key-up.
			TestSupport.Call(dropOut, "OnKeyUp", new KeyEventArgs(Keys.Return));
			Assert.Equal(7.5m, ((StyleSettings)m_app.GetBindingDataSource()).StkDropOutLength);
			Assert.True(m_app.GetDocumentIsDirtyState());

			CheckBox halo = TestSupport.Get<CheckBox>(inspector, "m_useHalo");
			TestSupport.Call(halo, "OnClick", EventArgs.Empty);
			Assert.True(((StyleSettings)m_app.GetBindingDataSource()).UseHalo);
			Assert.Equal("&Undo Change Halo", m_app.UndoMenuText);
			// Two undos take back the halo change and then the drop-out change, which returns to
			// 3.0.
			m_app.Undo();
			m_app.Undo();
			Assert.False(halo.Checked);
			Assert.Equal(3.0m, dropOut.Value);
		}

		private static string[] Texts(ListView rows)
		{
			string[] texts = new string[rows.Items.Count];
			for (int i = 0; i < texts.Length; i++)
				texts[i] = rows.Items[i].Text;
			return texts;
		}

		[Fact]
		public unsafe void CollectionsOpenExpandLoseImagesAndClose()
		{
			string folder = TestSupport.NewFolder("strokes");
			Ink(64, 32).Save(Path.Combine(folder, "a.png"), ImageFormat.Png);
			Ink(128, 32).Save(Path.Combine(folder, "b.png"), ImageFormat.Png);
			int id;
			// LoadImageCollection reports whether the folder could be loaded: true for the new
			// folder, false for the missing one.
			Assert.True(m_app.LoadImageCollection(folder, "Mine", false, true, true, false, &id));
			Assert.False(m_app.LoadImageCollection(folder + "-missing", "None", false, true, true, false, &id));
			SMTreeView tree = Pane<SMTreeView>("m_treeView");
			ListView rows = TestSupport.Get<ListView>(tree, "m_listView");
			Assert.Equal("Mine", rows.Items[1].Text);

			// Expanding the collection lists its images right below it.
			TestSupport.Call(tree, "ToggleCollectionExpandedState", 1);
			Assert.Equal(new[] { "My Strokes", "Mine", "a.png", "b.png" }, Texts(rows));
			Application.DoEvents();

			Rectangle row = rows.GetItemRect(2);
			// A left mouse-up at x 5 on an image row deletes the image file and its row.
			TestSupport.Call(tree, "MouseUp", rows, new MouseEventArgs(MouseButtons.Left, 1, 5, row.Top + 2, 0));
			Assert.False(File.Exists(Path.Combine(folder, "a.png")));
			Assert.Equal(3, rows.Items.Count);

			// A mouse-down selects Mine, and the add-to-style command then adds its one remaining
			// image, 128 long, as a set of that length.
			TestSupport.Call(tree, "MouseDown", rows, new MouseEventArgs(MouseButtons.Left, 1, 40, rows.GetItemRect(1).Top + 2, 0));
			TestSupport.Call(tree, "DoMenuAddStrokesToStyle", null, EventArgs.Empty);
			Assert.True(m_app.Document.Sets.ContainsKey(128));

			// The locked "My Strokes" has no close icon.
			TestSupport.Call(tree, "MouseUp", rows, new MouseEventArgs(MouseButtons.Left, 1, 20, rows.GetItemRect(1).Top + 2, 0));
			TestSupport.Call(tree, "MouseUp", rows, new MouseEventArgs(MouseButtons.Left, 1, 20, rows.GetItemRect(0).Top + 2, 0));
			// x 20 closes Mine, the only collection that can be closed.
			Assert.Equal(new[] { "My Strokes" }, Texts(rows));
			Assert.Equal(1, m_app.GetNumImageCollections());
		}

		private static DataObject Dragged(params Bitmap[] images)
		{
			DragDropImageItem items = new DragDropImageItem();
			foreach (Bitmap image in images)
				items.AddItem(-1, "dragged", image);
			// The items are serialized with SaveToUIntStream and packed under DragDropImageItem's
			// own format name.
			return new DataObject(DragDropImageItem.meDropFormat, items.SaveToUIntStream());
		}

		/// <summary>
		/// Drags the data over the design pane's list to the point, and drops it there.
		/// </summary>
		private void Drop(DataObject data, Point point)
		{
			Point screen = StrokeList.PointToScreen(point);
			// One event object passes through enter, over and drop, as in a real drag.
			DragEventArgs e = new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.None);
			TestSupport.Call(Design, "m_strokeListBox_DragEnter", StrokeList, e);
			TestSupport.Call(Design, "m_strokeListBox_DragOver", StrokeList, e);
			TestSupport.Call(Design, "m_strokeListBox_DragDrop", StrokeList, e);
		}

		private Point RowPoint(int row, int dy)
		{
			Rectangle rect = StrokeList.GetItemRectangle(row);
			// x 200 lies well inside the row; dy moves the point from the row's middle, so height
			// / 2 - 1 reaches its last pixel.
			return new Point(200, rect.Top + rect.Height / 2 + dy);
		}

		[Fact]
		public void DroppedStrokesReplaceInsertOrFindTheirPlace()
		{
			// A stroke dropped in a row's middle replaces that row: of the three blanks, the
			// middle one is filled.
			Drop(Dragged(Ink(512, 32)), RowPoint(1, 0));
			Assert.Equal(new[] { true, false, true }, m_app.Document.Sets[512].ConvertAll(s => s == null));
			// A stroke dropped at the row's bottom edge is inserted after that row, making four.
			Drop(Dragged(Ink(512, 32)), RowPoint(1, StrokeList.GetItemRectangle(1).Height / 2 - 1));
			Assert.Equal(new[] { true, false, false, true }, m_app.Document.Sets[512].ConvertAll(s => s == null));

			// Several strokes of a set's length go to the end of that set.
			Drop(Dragged(Ink(512, 32), Ink(512, 32)), new Point(200, 1));
			Assert.DoesNotContain(null, m_app.Document.Sets[512]);

			// A blank image is no stroke, wherever it is dropped: it is refused without a question.
			string title = m_window.Text;
			Drop(Dragged(StrokeImage.Blank(100, 20)), new Point(200, StrokeList.ClientSize.Height - 20));
			// Strokes per set stays at 4, so nothing was added.
			Assert.Equal(4, m_app.GetNumberOfStrokesPerSet());
			Assert.Equal(title, m_window.Text);

			// Strokes that fit nowhere ask first; Cancel adds nothing.
			var asked = TestSupport.Answer(DialogResult.Cancel);
			Drop(Dragged(Ink(100, 20), Ink(100, 20)), new Point(200, StrokeList.ClientSize.Height - 20));
			Assert.Contains("DlgStrokeResizeWarning", asked[0]);
			TestSupport.Answer(DialogResult.OK);
			// OK resizes both strokes to 512 × 32 and adds them, raising the strokes per set from
			// 4 to 6.
			Drop(Dragged(Ink(100, 20), Ink(100, 20)), new Point(200, StrokeList.ClientSize.Height - 20));
			Assert.Equal(6, m_app.GetNumberOfStrokesPerSet());
			Assert.Equal(new Size(512, 32), m_app.Document.Sets[512][5].Size);
		}

		[Fact]
		public void PreviewToolsShadowsAndSettingsReachTheViewer()
		{
			StylePreviewPane preview = Pane<StylePreviewPane>("m_previewPane");
			ViewerStandIn viewer = (ViewerStandIn)TestSupport.Get<ISketchupViewer>(preview, "m_skpViewer");
			preview.DoToolbarClick(TestSupport.Get<CheckBox>(preview, "m_buttonZoomTool"));
			Assert.Equal(102, viewer.Tool);
			Assert.True(TestSupport.Get<CheckBox>(preview, "m_buttonZoomTool").Checked);
			preview.DoToolbarClick(TestSupport.Get<CheckBox>(preview, "m_buttonZoomExtents"));
			Assert.Equal(1, viewer.ZoomExtentsCount);

			Assert.True(viewer.ShowShadows);
			preview.DoToolbarClick(TestSupport.Get<CheckBox>(preview, "m_buttonToggleShadows"));
			// Turning shadows off changes the viewer and the stored preference together.
			Assert.False(viewer.ShowShadows || m_app.GetPreference("PreviewWithShadow", true));

			((StyleSettings)m_app.GetBindingDataSource()).StkFadeOutFactor = 4m;
			m_app.ChangeDocumentStrokeWidth(16, true);
			// Settings and width reach the viewer only at idle time, so DoIdleTasks runs before
			// the checks.
			m_app.DoIdleTasks();
			Assert.Equal(4.0, viewer.FadeOutFactor);
			Assert.Equal(16, viewer.StrokeWidth);
			Assert.Equal(previewSize(preview), viewer.Size);
		}

		private static Size previewSize(StylePreviewPane preview)
		{
			return TestSupport.Get<Panel>(preview, "previewPane").ClientSize;
		}

		[Fact]
		public void GeneratedTemplateOpensAsANewStyle()
		{
			string file = Path.Combine(TestSupport.NewFolder("templates"), "groups.png");
			// The template dialog gets the lengths 64 and 128, and its save-as button is pressed;
			// the file answer below goes to the file dialog that button opens.
			TestSupport.Answer(DialogResult.None, delegate(Form dlg) {
				TestSupport.Get<ComboBox>(dlg, "combobox_stroke_length_").Text = "64, 128";
				TestSupport.Get<Button>(dlg, "button_save_as_").PerformClick(); });
			TestSupport.AnswerFile(file);
			Click("&File", "&Generate Template");

			TestSupport.AnswerFile(file);
			Click("&File", "Open &Template");
			// Opening the template builds a new style from it: sets 64 and 128, three strokes per
			// set, width 32.
			Assert.Equal(new[] { 64, 128 }, m_app.Document.Sets.Keys);
			Assert.Equal(3, m_app.GetNumberOfStrokesPerSet());
			Assert.Equal(32, m_app.Document.Width);
		}

		[Fact]
		public void HelpOpensTheTopicOnTheHelpSite()
		{
			string opened = Browser(true);
			Click("&Help", "&Help");
			Assert.Equal("file:///nonexistent/index\n", Opened(opened));

			// With no browser on PATH, the core reports that the address could not be opened.
			Browser(false);
			var told = TestSupport.Answer(DialogResult.OK);
			Click("&Help", "&Help");
			Assert.Contains("Could not open file:///nonexistent/index", told[0]);
		}
	}
}
