using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace style_maker
{
	/// <summary>
	/// The style's settings as the panes bind them. Each change made through a property is one
	/// undo step of the document; the property's "Changed" event tells the bound controls of every
	/// change (the bindings of Mono and of .NET both listen to these).
	/// </summary>
	public class StyleSettings
	{
		private readonly StyleMakerApp m_app;

		internal StyleSettings(StyleMakerApp app)
		{
			m_app = app;
		}

		public event EventHandler StyleNameChanged, StkDropOutLengthChanged, StkFadeOutFactorChanged, StkColorChanged,
			UseHaloChanged, HaloLengthChanged, UseExtensionsChanged, ExtensionLengthChanged, AccentedProfilesChanged,
			DepthCueingChanged, StkWidthTxtChanged;

		/// <summary>
		/// The settings of a new style, by property name.
		/// </summary>
		internal static Dictionary<string, object> Defaults()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			values["StyleName"] = "";
			values["StkDropOutLength"] = 3.0m;
			values["StkFadeOutFactor"] = 1.5m;
			values["StkColor"] = Color.Black;
			values["UseHalo"] = false;
			values["HaloLength"] = 5m;
			values["UseExtensions"] = false;
			values["ExtensionLength"] = 5m;
			values["AccentedProfiles"] = false;
			values["DepthCueing"] = false;
			return values;
		}

		public string StyleName { get { return Get<string>(); } set { Set(value ?? "", "Style Name"); } }
		public decimal StkDropOutLength { get { return Get<decimal>(); } set { Set(value, "Drop-Out Length"); } }
		public decimal StkFadeOutFactor { get { return Get<decimal>(); } set { Set(value, "Fade-Out Factor"); } }
		public Color StkColor { get { return Get<Color>(); } set { Set(value, "Stroke Color"); } }
		public bool UseHalo { get { return Get<bool>(); } set { Set(value, "Halo"); } }
		public decimal HaloLength { get { return Get<decimal>(); } set { Set(value, "Halo Length"); } }
		public bool UseExtensions { get { return Get<bool>(); } set { Set(value, "Extensions"); } }
		public decimal ExtensionLength { get { return Get<decimal>(); } set { Set(value, "Extension Length"); } }
		public bool AccentedProfiles { get { return Get<bool>(); } set { Set(value, "Accented Profiles"); } }
		public bool DepthCueing { get { return Get<bool>(); } set { Set(value, "Depth Cueing"); } }

		/// <summary>
		/// The lowest fade-out factor.
		/// </summary>
		public decimal StkFadeOutMin { get { return 1m; } }

		/// <summary>
		/// The stroke width as the design pane's width box shows it. The box changes the width
		/// itself when the user picks one, so a width the document already has is left alone.
		/// </summary>
		public string StkWidthTxt
		{
			get { return m_app.Document.Width.ToString(); }
			set
			{
				uint width;
				if (UInt32.TryParse(value, out width) && width != m_app.Document.Width)
					m_app.ChangeDocumentStrokeWidth(width, m_app.GetPreference("ScaleToAdjustStrokeWidth", true));
			}
		}

		internal void NotifyChanged(string name)
		{
			EventHandler changed = (EventHandler)GetType().GetField(name + "Changed", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this);
			if (changed != null)
				changed(this, EventArgs.Empty);
		}

		private T Get<T>([CallerMemberName] string name = null)
		{
			return (T)m_app.Document.Values[name];
		}

		private void Set(object value, string label, [CallerMemberName] string name = null)
		{
			if (!value.Equals(m_app.Document.Values[name]))
			{
				StyleDocument changed = m_app.Document.Clone();
				changed.Values[name] = value;
				m_app.Commit("Change " + label, changed);
			}
		}
	}
}
