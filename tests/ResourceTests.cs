using System;
using System.Windows.Forms;
using Xunit;

namespace StyleBuilderUI.Tests
{
	public class ResourceTests
	{
		/// <summary>
		/// Each designer class builds itself from its resources, with every text, item and image
		/// that its code asks for.
		/// </summary>
		[Fact]
		public void EveryDialogAndPaneBuildsFromItsResources()
		{
			// The order matters: indexes 2, 9 and 10 are used below.
			Control[] built = {
				new DlgAddCustomStrokeSet(), new DlgChangeStrokeWidth(), new DlgGenerateTemplate(null),
				new DlgSaveWarnings(true, true), new DlgStrokeResizeWarning(), new Preferences(),
				new UpdateCurrent(), new UpdateNotification(), new SettingsInspector(), new SMTreeView(),
				new StyleDesignPane(), new StylePreviewPane() };
			foreach (Control control in built)
			{
				Assert.False(control.Size.IsEmpty, control.Name);
				foreach (Control child in TestSupport.All(control))
				{
					// Every button must have text, except m_strokeColor.
					if (child is ButtonBase)
						Assert.False(String.IsNullOrEmpty(child.Text) && child.Name != "m_strokeColor", control.Name + "." + child.Name);
				}
			}
			Assert.Equal(5, TestSupport.Get<ImageList>(built[9], "m_iconTable").Images.Count);
			Assert.Equal(4, TestSupport.Get<ImageList>(built[10], "iconsTable").Images.Count);
			ComboBox templateWidths = TestSupport.Get<ComboBox>(built[2], "combobox_stroke_width_");
			ComboBox paneWidths = TestSupport.Get<ComboBox>(built[10], "m_cbStrokeWidth");
			// Both width lists must match value for value. They are compared as numbers, so their
			// formatting may differ.
			Assert.Equal(paneWidths.Items.Count, templateWidths.Items.Count);
			for (int i = 0; i < paneWidths.Items.Count; i++)
				Assert.Equal(UInt32.Parse((string)paneWidths.Items[i]), UInt32.Parse((string)templateWidths.Items[i]));
			Assert.Equal("Other...", TestSupport.Get<MenuItem>(built[10], "menuItem7").Text);
			// menuItem1 to menuItem6 carry fixed set lengths, each from 4 to 8192.
			for (int i = 1; i <= 6; i++)
				Assert.InRange(Int32.Parse(TestSupport.Get<MenuItem>(built[10], "menuItem" + i).Text), 4, 8192);
			foreach (Control control in built)
				control.Dispose();
		}
	}
}
