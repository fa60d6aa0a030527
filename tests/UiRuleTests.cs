/*
 * Checks UI-layer rules through the UI classes alone. One test round-trips a DragDropImageItem
 * through its uint stream and checks ids, names, pixels and the blank-first-image flag. Another
 * feeds group-length text to DlgGenerateTemplate's private validator and compares the cancel flag,
 * error text and parsed array. The last adds strokes out of order to a StyleDesignPane and reads
 * back the list order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using style_maker;
using Xunit;

namespace StyleBuilderUI.Tests
{
	/// <summary>
	/// The UI layer's own rules, without the core.
	/// </summary>
	public class UiRuleTests
	{
		[Fact]
		public void DragStreamKeepsIdsNamesSizesAndPixels()
		{
			Bitmap stroke = new Bitmap(5, 3);
			stroke.SetPixel(4, 2, Color.FromArgb(100, 1, 2, 3));
			DragDropImageItem items = new DragDropImageItem();
			items.AddItem(7, "stroke.png", stroke);
			// The negative-id item with no image must survive the stream, and ImportableItemCount
			// later counts only the one item that has an image.
			items.AddItem(-2, "no image");

			DragDropImageItem read = new DragDropImageItem();
			read.LoadFromUIntStream(items.SaveToUIntStream());

			Assert.Equal(2, read.NumItems);
			Assert.Equal(7, read.GetCollectionId(0));
			Assert.Equal(-2, read.GetCollectionId(1));
			Assert.Equal("no image", read[1]);
			Assert.Null(read.GetImageAt(1));
			Assert.Equal(1u, read.ImportableItemCount);
			Assert.Equal(StrokeImage.GetPixels(stroke), StrokeImage.GetPixels((Bitmap)read.GetImageAt(0)));
			Assert.False(read.firstImageIsBlank);

			Bitmap paper = new Bitmap(4, 4);
			paper.SetPixel(1, 1, Color.White);
			items = new DragDropImageItem();
			// A bitmap whose only set pixel is white counts as blank, unlike the stroke above with
			// its translucent dark pixel.
			items.AddItem(1, "blank", paper);
			Assert.True(items.firstImageIsBlank);
		}

		[Theory]
		[InlineData("64, 128 256", true)]
		[InlineData("", false)]
		[InlineData("64, 130", false)]
		[InlineData("0", false)]
		[InlineData("64, x", false)]
		public void GroupLengthsAreMultiplesOfFourFrom4To8192(string text, bool valid)
		{
			using (DlgGenerateTemplate dlg = new DlgGenerateTemplate(null))
			{
				TestSupport.Get<ComboBox>(dlg, "combobox_stroke_length_").Text = text;
				CancelEventArgs e = new CancelEventArgs();
				TestSupport.Call(dlg, "ValidateGroupLengthText", e);
				Assert.Equal(valid, !e.Cancel);
				string error = TestSupport.Get<ErrorProvider>(dlg, "error_provider_").GetError(TestSupport.Get<ComboBox>(dlg, "combobox_stroke_length_"));
				Assert.Equal(valid, error == "");
				if (valid)
					Assert.Equal(Array.ConvertAll(text.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries), UInt32.Parse),
								 TestSupport.Get<uint[]>(dlg, "group_length_"));
			}
		}

		[Fact]
		public void DesignPaneKeepsStrokesInLengthOrderWithSeparatorsBetweenSets()
		{
			using (StyleDesignPane pane = new StyleDesignPane())
			{
				pane.Reset(8);
				pane.AddStroke(128, new Bitmap(128, 8), 0, false);
				pane.AddStroke(64, new Bitmap(64, 8), 0, true);
				pane.AddStroke(256, new Bitmap(256, 8), 0, false);
				pane.AddStroke(128, new Bitmap(128, 8), 1, false);

				ListBox list = TestSupport.Get<ListBox>(pane, "m_strokeListBox");
				string order = "";
				foreach (UIStrokeItem item in list.Items)
					order += item.IsGroupSeparator ? "| " : item.Length + "." + item.id + (item.ShowLength ? "L " : " ");
				// Strokes come back sorted by length with a separator between lengths, the two 128
				// strokes keep add order, and only each set's first shows its length.
				Assert.Equal("64.0L | 128.0L 128.1 | 256.0L ", order);
			}
		}
	}
}
