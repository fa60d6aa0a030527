/*
 * Keeps the current style document and two stacks of earlier and later documents for undo and
 * redo, each entry tagged with the label of its change. Every change arrives through Commit, Step
 * or Replace. All three end in Show, which swaps in the new document, tells the settings object
 * which values differ, redraws the design pane and marks the preview stale. The preview itself is
 * rebuilt only in DoIdleTasks, which the main window calls at idle time. Preferences live in a
 * dictionary of strings, read from and written to preferences.txt in the configuration folder.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using StyleBuilderUI;

using MLocalizer = Microsoft.StylusInternational.Localization.Localizer;

namespace style_maker
{
	/// <summary>
	/// The program's core: the style document with its undo history, the image collections and
	/// the preferences. It shows the document in the panes handed to it by SetViews.
	/// </summary>
	public partial class StyleMakerApp : IStyleMakerApp
	{
		private StyleDocument m_document = new StyleDocument();
		private readonly StyleSettings m_settings;
		private readonly Stack<KeyValuePair<string, StyleDocument>> m_undo = new Stack<KeyValuePair<string, StyleDocument>>();
		private readonly Stack<KeyValuePair<string, StyleDocument>> m_redo = new Stack<KeyValuePair<string, StyleDocument>>();
		private bool m_dirty;
		private string m_filename = "";
		private bool m_previewIsStale;
		private readonly Dictionary<string, string> m_preferences = new Dictionary<string, string>();

		private SMTreeView m_treeView;
		private StyleDesignPane m_designPane;
		private StylePreviewPane m_previewPane;

		public StyleMakerApp()
		{
			m_settings = new StyleSettings(this);
			// A fresh core starts with one stroke set of length 512, the same as
			// CreateNewBlankDocument makes.
			m_document.AddSet(512);
		}

		/// <summary>
		/// The panes that show the collections, the document and its preview.
		/// </summary>
		public void SetViews(SMTreeView treeView, StyleDesignPane designPane, StylePreviewPane previewPane)
		{
			m_treeView = treeView;
			m_designPane = designPane;
			m_previewPane = previewPane;
		}

		/// <summary>
		/// A value of the program's settings (the .config file), or the default where it has none.
		/// </summary>
		public static string Setting(string name, string defaultValue)
		{
			string value = ConfigurationManager.AppSettings[name];
			// An empty value counts as absent and yields the default.
			return String.IsNullOrEmpty(value) ? defaultValue : value;
		}

		/// <summary>
		/// The per-user folder of the configuration file and the user's own strokes.
		/// </summary>
		public string ConfigurationFolder
		{
			get
			{
				return Setting("ConfigFolder", Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "StyleBuilder"));
			}
		}

		internal StyleDocument Document
		{
			get { return m_document; }
		}

		internal static string Localized(string text)
		{
			return MLocalizer.TheLocalizer.LocalizedString(text);
		}

		#region Document state and undo
		/// <summary>
		/// Makes the changed state the document's, as one undo step named by the label.
		/// </summary>
		internal void Commit(string label, StyleDocument changed)
		{
			// The undo stack keeps a reference to the current document, so changed must be a
			// separate object; editing m_document in place and committing it would leave undo
			// nothing to return to.
			m_undo.Push(new KeyValuePair<string, StyleDocument>(label, m_document));
			// A new change makes the redo steps unreachable, so they are dropped.
			m_redo.Clear();
			m_dirty = true;
			Show(changed);
		}

		/// <summary>
		/// A new document: no undo history, not dirty.
		/// </summary>
		private void Replace(StyleDocument document, string filename, bool dirty)
		{
			m_undo.Clear();
			m_redo.Clear();
			m_filename = filename;
			m_dirty = dirty;
			Show(document);
		}

		private void Show(StyleDocument document)
		{
			StyleDocument previous = m_document;
			m_document = document;
			// Only values that differ from the previous document are announced. The width is not
			// among the values, so it is announced under StkWidthTxt.
			foreach (KeyValuePair<string, object> value in document.Values)
			{
				if (!value.Value.Equals(previous.Values[value.Key]))
					m_settings.NotifyChanged(value.Key);
			}
			if (document.Width != previous.Width)
				m_settings.NotifyChanged("StkWidthTxt");
			UpdateDesignPane();
			RefreshStylePreview();
		}

		private void UpdateDesignPane()
		{
			if (m_designPane == null)
				return;
			m_designPane.Reset(m_document.Width);
			m_designPane.BeginUpdateStrokeSets();
			foreach (KeyValuePair<int, List<Bitmap>> set in m_document.Sets)
			{
				// A blank stroke shows as an empty frame.
				Bitmap blank = StrokeImage.Blank(set.Key, m_document.Width);
				// The frame is drawn one pixel inside the image: for a 512-long set at width 32 it
				// runs from (0,0) to (511,31).
				using (Graphics g = Graphics.FromImage(blank))
					g.DrawRectangle(Pens.LightGray, 0, 0, set.Key - 1, m_document.Width - 1);
				// Null entries show the frame and are flagged as blank; one frame bitmap serves
				// every blank stroke of the set.
				for (int i = 0; i < set.Value.Count; i++)
					m_designPane.AddStroke((uint)set.Key, set.Value[i] ?? blank, (uint)i, set.Value[i] == null);
			}
			m_designPane.EndUpdateStrokeSets();
			// The lengths go out in the order Sets enumerates its keys.
			uint[] lengths = new uint[m_document.Sets.Count];
			int index = 0;
			foreach (int length in m_document.Sets.Keys)
				lengths[index++] = (uint)length;
			m_designPane.UpdateListOfSetsDisplay(lengths);
			m_designPane.UpdateNumStrokePerSetDisplay((uint)m_document.StrokesPerSet);
		}

		public bool CanUndo() { return m_undo.Count > 0; }
		public bool CanRedo() { return m_redo.Count > 0; }

		public void Undo()
		{
			Step(m_undo, m_redo);
		}

		public void Redo()
		{
			Step(m_redo, m_undo);
		}

		private void Step(Stack<KeyValuePair<string, StyleDocument>> from, Stack<KeyValuePair<string, StyleDocument>> to)
		{
			if (from.Count == 0)
				return;
			KeyValuePair<string, StyleDocument> step = from.Pop();
			// The label moves with the step, so undoing Add Stroke Set makes it the Redo entry
			// under the same label.
			to.Push(new KeyValuePair<string, StyleDocument>(step.Key, m_document));
			// Any undo or redo marks the document dirty, even one that returns to the saved state.
			m_dirty = true;
			Show(step.Value);
		}

		public string UndoMenuText
		{
			get { return MenuText("Undo", m_undo); }
		}

		public string RedoMenuText
		{
			get { return MenuText("Redo", m_redo); }
		}

		private static string MenuText(string verb, Stack<KeyValuePair<string, StyleDocument>> steps)
		{
			if (steps.Count == 0)
				return Localized("&" + verb);
			// With a step waiting, its label is localized and placed in the localized verb
			// pattern, e.g. Add Stroke Set gives &Undo Add Stroke Set; with none, the result is
			// just &Undo.
			return String.Format(Localized("&" + verb + " {0}"), Localized(steps.Peek().Key));
		}

		public void CreateNewBlankDocument()
		{
			StyleDocument document = new StyleDocument();
			document.AddSet(512);
			Replace(document, "", false);
		}

		public bool GetDocumentIsDirtyState() { return m_dirty; }
		public void ResetDocumentDirtyState() { m_dirty = false; }
		public void ResetDocumentFilename(String filename) { m_filename = filename ?? ""; }
		public String GetDocumentFilename() { return m_filename; }

		public String GetDocumentTitle()
		{
			// Without a filename the title is Untitled; otherwise only the file's name is used,
			// e.g. saved.style.
			return m_filename.Length > 0 ? Path.GetFileName(m_filename) : Localized("Untitled");
		}

		public String GetStyleName()
		{
			return m_settings.StyleName;
		}

		public object GetBindingDataSource()
		{
			return m_settings;
		}

		/// <summary>
		/// Writes through the caller's pointers; the decimal settings are converted to double.
		/// </summary>
		public unsafe void GetStrokeInfo(double* fadeOutFactor, double* dropOutPercent, int* width)
		{
			*fadeOutFactor = (double)m_settings.StkFadeOutFactor;
			*dropOutPercent = (double)m_settings.StkDropOutLength;
			*width = m_document.Width;
		}
		#endregion

		#region Preview and idle tasks
		public void RefreshStylePreview()
		{
			// Only a flag is set, so many changes between idle passes cost a single viewer update.
			m_previewIsStale = true;
		}

		public void DoIdleTasks()
		{
			if (m_previewIsStale && m_previewPane != null)
			{
				// The flag is cleared before the update, so a change made during the update is
				// picked up at the next idle pass.
				m_previewIsStale = false;
				m_previewPane.UpdateViewerRenderingOptions();
			}
		}
		#endregion

		#region System
		public string GetVersionString()
		{
			// Three parts, major.minor.build, e.g. 1.2.3, which CheckForUpdates compares with the
			// service's reply.
			return Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
		}

		/// <summary>
		/// Opens the help site's page for the topic in the browser.
		/// </summary>
		public void OpenUrl(string helpTopic)
		{
			// HelpUrl is a format pattern with {0} for the escaped topic; without the setting, the
			// escaped topic alone is the address.
			string url = String.Format(Setting("HelpUrl", "{0}"), Uri.EscapeDataString(helpTopic));
			try
			{
				// Mono on Linux no longer hands a URL to the desktop's browser itself.
				if (Environment.OSVersion.Platform == PlatformID.Unix)
				{
					// xdg-open is looked up on PATH, which is how the tests catch the address.
					Process.Start("xdg-open", url);
				}
				else
				{
					Process.Start(url);
				}
			}
			catch (Exception e)
			{
				// A failure to start either process is reported in a message, not thrown.
				MessageBox.Show(String.Format(Localized("Could not open {0}: {1}"), url, e.Message), "",
								MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		public unsafe void* GetAppCursor(uint cursorID)
		{
			const uint cHandOpen = 1024;
			// Only ID 1024 has a cursor; any other ID gets null.
			return (cursorID == cHandOpen) ? Cursors.Hand.Handle.ToPointer() : null;
		}

		public string GetSketchUpExePath()
		{
			return Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
		}

		public void ShutDown()
		{
			SaveApplicationConfiguration();
		}
		#endregion

		#region Preferences
		public void SetPreference(string name, string value) { m_preferences[name] = value; }
		/// <summary>
		/// Ints and bools are stored as their ToString text and parsed back by the matching
		/// GetPreference, so bools are stored as True or False.
		/// </summary>
		public void SetPreference(string name, int value) { m_preferences[name] = value.ToString(); }
		public void SetPreference(string name, bool value) { m_preferences[name] = value.ToString(); }

		public string GetPreference(string name, string defaultValue)
		{
			string value;
			return m_preferences.TryGetValue(name, out value) ? value : defaultValue;
		}

		public int GetPreference(string name, int defaultValue)
		{
			int value;
			// A missing or unparsable entry yields the default.
			return Int32.TryParse(GetPreference(name, ""), out value) ? value : defaultValue;
		}

		public bool GetPreference(string name, bool defaultValue)
		{
			bool value;
			return Boolean.TryParse(GetPreference(name, ""), out value) ? value : defaultValue;
		}

		private string ConfigurationFile
		{
			get { return Path.Combine(ConfigurationFolder, "preferences.txt"); }
		}

		/// <summary>
		/// Writes the preferences, one "name=value" a line.
		/// </summary>
		public void SaveApplicationConfiguration()
		{
			// The folder is created first, so saving works on a first run.
			Directory.CreateDirectory(ConfigurationFolder);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> preference in m_preferences)
				lines.Add(preference.Key + "=" + preference.Value);
			// Restoring splits each line at its first '=', so a value may contain '=' but a name
			// cannot.
			File.WriteAllLines(ConfigurationFile, lines.ToArray());
		}

		public void RestoreApplicationConfiguration()
		{
			// Clearing first means only the file's entries remain; with no file, every preference
			// falls back to its default.
			m_preferences.Clear();
			if (!File.Exists(ConfigurationFile))
				return;
			foreach (string line in File.ReadAllLines(ConfigurationFile))
			{
				int separator = line.IndexOf('=');
				// Lines without '=', or starting with it, are skipped.
				if (separator > 0)
					m_preferences[line.Substring(0, separator)] = line.Substring(separator + 1);
			}
		}
		#endregion
	}
}
