using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using style_maker;
using Xunit;

namespace StyleBuilderUI.Tests
{
	/// <summary>
	/// The core's rules, through StyleMakerApp alone.
	/// </summary>
	public class StyleMakerAppTests
	{
		/// <summary>
		/// Solid black, with length along x and width along y.
		/// </summary>
		public static Bitmap Ink(int length, int width)
		{
			Bitmap image = new Bitmap(length, width);
			using (Graphics g = Graphics.FromImage(image))
				g.Clear(Color.Black);
			return image;
		}

		/// <summary>
		/// -1 for the set length and the stroke id means no target.
		/// </summary>
		public static AddStrokeRecord Record(Bitmap image, AddStrokeActionId action, int setLength = -1, int strokeId = -1)
		{
			AddStrokeRecord record = new AddStrokeRecord();
			record.bitmap = image;
			record.actionId = action;
			record.targetSetStrokeLength = setLength;
			record.targetStrokeId = strokeId;
			return record;
		}

		public static List<Bitmap> Strokes(StyleMakerApp app, int length)
		{
			return app.Document.Sets[length];
		}

		/// <summary>
		/// Returns narrow, wide, too long, too short, and then accepted as 1 or 0.
		/// </summary>
		private static unsafe int[] Statistics(StyleMakerApp app, params AddStrokeRecord[] records)
		{
			int narrow, wide, tooLong, tooShort;
			bool accepted;
			app.GetInsertStrokesStatistics(records, &narrow, &wide, &tooLong, &tooShort, &accepted);
			return new int[] { narrow, wide, tooLong, tooShort, accepted ? 1 : 0 };
		}

		[Fact]
		public void BestUseTakesTheNearestSetsFirstBlankThenOneMoreStroke()
		{
			StyleMakerApp app = new StyleMakerApp();
			app.AddStrokeSetToDocument(256);
			AddStrokeRecord nearest = Record(Ink(500, 32), AddStrokeActionId.eUIFindBestUse);

			// 500 is shorter than the nearest set, 512, so it counts as too short and is still
			// accepted.
			Assert.Equal(new[] { 0, 0, 0, 1, 1 }, Statistics(app, nearest));
			// The 256x40 stroke fills the 256 set, narrowed to 32. The three 500-long strokes fill
			// the 512 set's blanks.
			app.AddStrokesToDocument(new[] { Record(Ink(256, 40), AddStrokeActionId.eUIFindBestUse), nearest, nearest, nearest });

			Assert.Equal(Size(256, 32), Strokes(app, 256)[0].Size);
			Assert.Equal(3, Strokes(app, 512).FindAll(s => s != null && s.Size == Size(512, 32)).Count);
			Assert.Equal(3, app.GetNumberOfStrokesPerSet());
			// With no blank left, one more stroke adds a slot to every set. Only the 512 set gets
			// the stroke, and the 256 set gets a blank.
			app.AddStrokesToDocument(new[] { nearest });
			Assert.Equal(4, app.GetNumberOfStrokesPerSet());
			Assert.NotNull(Strokes(app, 512)[3]);
			Assert.Null(Strokes(app, 256)[3]);
			Assert.Equal("&Undo Add Strokes", app.UndoMenuText);
		}

		private static Size Size(int length, int width)
		{
			return new Size(length, width);
		}

		[Fact]
		public void InsertBeforeOrAfterAddsAStrokeToEverySetUpToTen()
		{
			StyleMakerApp app = new StyleMakerApp();
			app.AddStrokeSetToDocument(256);
			Bitmap first = Ink(512, 32), second = Ink(512, 32);
			app.AddStrokesToDocument(new[] { Record(first, AddStrokeActionId.eUIReplaceExistingStroke, 512, 1) });
			// Inserting after id 1 puts the stroke at index 2 and grows every set from 3 to 4.
			app.AddStrokesToDocument(new[] { Record(second, AddStrokeActionId.eUIAddAfterExistingStroke, 512, 1) });
			Assert.Equal(new[] { null, first, second, null }, Strokes(app, 512));
			app.AddStrokesToDocument(new[] { Record(second, AddStrokeActionId.eUIAddBeforeExistingStroke, 512, 0) });
			Assert.Equal(new[] { second, null, first, second, null }, Strokes(app, 512));
			Assert.Equal(5, Strokes(app, 256).Count);

			// 10 strokes per set is the upper limit. An insert there is refused, and the set is
			// left unchanged.
			app.ChangeNumberOfStrokesPerSet(10);
			AddStrokeRecord insert = Record(Ink(512, 32), AddStrokeActionId.eUIAddBeforeExistingStroke, 512, 0);
			Assert.Equal(0, Statistics(app, insert)[4]);
			app.AddStrokesToDocument(new[] { insert });
			Assert.Equal(10, Strokes(app, 512).Count);
			Assert.Same(second, Strokes(app, 512)[0]);
		}

		[Fact]
		public void WidthIsScaledOrCroppedAsThePreferenceSays()
		{
			StyleMakerApp app = new StyleMakerApp();
			app.AddStrokeSetToDocument(64);
			// 16 is narrower than the document width of 32, so the stroke counts as narrow.
			Assert.Equal(new[] { 1, 0, 0, 0, 1 }, Statistics(app, Record(Ink(64, 16), 0)));
			app.AddStrokesToDocument(new[] { Record(Ink(64, 16), 0) });
			// The first stroke above was scaled by default. This one is cropped.
			app.SetPreference("ScaleToAdjustStrokeWidth", false);
			app.AddStrokesToDocument(new[] { Record(Ink(64, 16), 0) });

			Bitmap scaled = Strokes(app, 64)[0], cropped = Strokes(app, 64)[1];
			Assert.Equal(Color.Black.ToArgb(), scaled.GetPixel(10, 2).ToArgb());
			// The cropped 16 rows sit in the middle of the 32-row width: row 2 is white padding
			// and row 16 is ink.
			Assert.Equal(Color.White.ToArgb(), cropped.GetPixel(10, 2).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), cropped.GetPixel(10, 16).ToArgb());

			// false crops. The 8 middle rows of the padded stroke are all ink, so row 0 is black.
			app.ChangeDocumentStrokeWidth(8, false);
			Assert.Equal(Color.Black.ToArgb(), Strokes(app, 64)[1].GetPixel(10, 0).ToArgb());
			Assert.Equal(Size(64, 8), Strokes(app, 64)[0].Size);
		}

		[Fact]
		public void SavedStyleOpensAgainTheSame()
		{
			string file = Path.Combine(TestSupport.NewFolder("round-trip"), "a.style");
			StyleMakerApp app = new StyleMakerApp();
			StyleSettings settings = (StyleSettings)app.GetBindingDataSource();
			settings.StyleName = "Pencil";
			settings.StkColor = Color.FromArgb(10, 20, 30);
			settings.UseHalo = true;
			settings.StkFadeOutFactor = 2.25m;
			app.ChangeNumberOfStrokesPerSet(2);
			Bitmap stroke = Ink(100, 32);
			// This half-transparent pixel checks that alpha survives the file.
			stroke.SetPixel(3, 4, Color.FromArgb(128, 200, 100, 50));
			app.AddStrokesToDocument(new[] { Record(stroke, 0) });
			app.SaveStyleToFile(file);

			StyleMakerApp opened = new StyleMakerApp();
			Assert.True(opened.NewDocumentFromStyleFile(file));
			Assert.Equal(app.Document.Values, opened.Document.Values);
			Assert.Equal(new[] { 100, 512 }, new List<int>(opened.Document.Sets.Keys));
			Assert.Equal(2, opened.GetNumberOfStrokesPerSet());
			Assert.Null(Strokes(opened, 100)[1]);
			Assert.Equal(StrokeImage.GetPixels(stroke), StrokeImage.GetPixels(Strokes(opened, 100)[0]));
			Assert.False(opened.GetDocumentIsDirtyState());
			Assert.Equal("a.style", opened.GetDocumentTitle());

			// Only the stroke that is not blank becomes an image in collection 1.
			Assert.True(opened.OpenStyleAsCollection(file));
			Assert.Equal(1, opened.GetCollectionImageCount(1));
		}

		[Fact]
		public unsafe void TemplateDrawnOnOpensAsStyleAndAsCollection()
		{
			string file = Path.Combine(TestSupport.NewFolder("template"), "t.png");
			StyleMakerApp app = new StyleMakerApp();
			uint[] lengths = { 128, 64 };
			// fixed pins the array for the pointer. The lengths are given out of order and come
			// back sorted.
			fixed (uint* groups = lengths)
				Assert.True(app.GenerateTemplate(file, 24, 2, 2, groups));

			// Draw into the first slot, found at the first frame pixel.
			using (Bitmap template = new Bitmap(file))
			using (Bitmap drawn = new Bitmap(template))
			{
				int[] pixels = StrokeImage.GetPixels(drawn);
				// The index counts pixels row by row, so x = index % width and y = index / width.
				// Alpha is masked off.
				int corner = Array.FindIndex(pixels, p => (p & 0xFFFFFF) == 0xFF00FF);
				using (Graphics g = Graphics.FromImage(drawn))
					g.FillRectangle(Brushes.Black, corner % drawn.Width + 5, corner / drawn.Width + 5, 50, 10);
				drawn.Save(file);
			}

			Assert.True(app.NewDocumentFromTemplate(file));
			Assert.Equal(24, app.Document.Width);
			Assert.Equal(new[] { 64, 128 }, new List<int>(app.Document.Sets.Keys));
			Assert.Equal(2, app.GetNumberOfStrokesPerSet());
			// The first slot belongs to the 128 group. Pixel (20, 10) lies inside the drawn
			// rectangle.
			Assert.Equal(Color.Black.ToArgb(), Strokes(app, 128)[0].GetPixel(20, 10).ToArgb());
			Assert.Equal(new Bitmap[] { null, null }, Strokes(app, 64));

			app.OpenTemplateAsCollection(file);
			Assert.Equal(1, app.GetCollectionImageCount(1));
		}

		[Fact]
		public void SettingChangeIsUndoneAndRedone()
		{
			StyleMakerApp app = new StyleMakerApp();
			StyleSettings settings = (StyleSettings)app.GetBindingDataSource();
			List<string> changed = new List<string>();
			// Set, undo and redo each raise the event once. StyleName is never raised.
			settings.StkDropOutLengthChanged += (sender, e) => changed.Add("StkDropOutLength");
			settings.StyleNameChanged += (sender, e) => changed.Add("StyleName");

			settings.StkDropOutLength = 7.5m;
			Assert.True(app.GetDocumentIsDirtyState());
			Assert.Equal("&Undo Change Drop-Out Length", app.UndoMenuText);
			app.Undo();
			Assert.Equal(3.0m, settings.StkDropOutLength);
			Assert.Equal("&Redo Change Drop-Out Length", app.RedoMenuText);
			Assert.False(app.CanUndo());
			app.Redo();
			Assert.Equal(7.5m, settings.StkDropOutLength);
			Assert.Equal(new[] { "StkDropOutLength", "StkDropOutLength", "StkDropOutLength" }, changed);
		}

		[Fact]
		public void PreferencesAreKeptAcrossRuns()
		{
			TestSupport.NewFolder("test-home");
			StyleMakerApp app = new StyleMakerApp();
			app.SetPreference("Name", "a=b");
			app.SetPreference("Count", 7);
			app.SetPreference("Flag", false);
			app.ShutDown();

			StyleMakerApp next = new StyleMakerApp();
			Assert.True(next.GetPreference("Flag", true));
			next.RestoreApplicationConfiguration();
			Assert.Equal("a=b", next.GetPreference("Name", ""));
			Assert.Equal(7, next.GetPreference("Count", 0));
			Assert.False(next.GetPreference("Flag", true));
			// The default is an int, so the stored bool is not returned.
			Assert.Equal(3, next.GetPreference("Flag", 3));
		}

		[Fact]
		public void UnreadableFilesLeaveTheDocumentAsItWas()
		{
			string file = Path.Combine(TestSupport.NewFolder("unreadable"), "bad.style");
			// The header line is there, but the width is not a number.
			File.WriteAllText(file, "StyleBuilder style 1\nWidth=abc\n");
			StyleMakerApp app = new StyleMakerApp();
			// These edits make the document dirty, so the test can show the failed opens kept it.
			app.EraseStroke(512, 0);
			app.AddStrokeSetToDocument(64);
			StyleDocument before = app.Document;

			Assert.False(app.NewDocumentFromStyleFile(file));
			Assert.False(app.NewDocumentFromTemplate(file));
			Assert.False(app.OpenStyleAsCollection(file));
			Assert.Same(before, app.Document);
			Assert.True(app.GetDocumentIsDirtyState());
			Assert.Equal(0, app.GetNumImageCollections());
		}
	}
}
