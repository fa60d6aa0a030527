using System;
using System.Windows.Forms;
using Xunit;

namespace StyleBuilderUI.Tests
{
	public class SmokeTests
	{
		[Fact]
		public void MessageBoxAnswered()
		{
			var seen = TestSupport.Answer(DialogResult.No);
			var r = MessageBox.Show("hello there", "cap", MessageBoxButtons.YesNoCancel);
			Assert.Equal(DialogResult.No, r);
			Assert.Contains("hello", seen[0]);
		}
	}
}
