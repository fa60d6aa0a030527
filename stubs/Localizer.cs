// Stand-in for the localization library Microsoft.StylusInternational.Localization: looks a key up in
// the program's string table (src/StringTable.resx) and gives the key itself where the table has no entry.
using System.Resources;

namespace Microsoft.StylusInternational.Localization
{
	public class Localizer
	{
		private static Localizer s_theLocalizer;
		private readonly ResourceManager m_table =
			new ResourceManager("StyleBuilderUI.StringTable", typeof(Localizer).Assembly);

		public static Localizer TheLocalizer
		{
			get
			{
				if (s_theLocalizer == null)
					s_theLocalizer = new Localizer();
				return s_theLocalizer;
			}
		}

		public string LocalizedString(string key)
		{
			return m_table.GetString(key) ?? key;
		}
	}
}
