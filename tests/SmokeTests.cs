using System;
using System.Configuration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StyleBuilderUI.Tests
{
	public class SmokeTests
	{
		[Fact]
		public void ConfigIsRead()
		{
			Assert.Equal("test-home", ConfigurationManager.AppSettings["ConfigFolder"]);
		}
	}
}
