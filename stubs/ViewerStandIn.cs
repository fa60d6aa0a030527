// Stand-in for the 3D viewer library SKETCHUPREADERLib, which renders the preview model: only the
// members that StylePreviewPane calls. It keeps what it is told and paints a plain placeholder.
using System.Drawing;
using System.Windows.Forms;

namespace SKETCHUPREADERLib
{
	public interface ISkpMaterial
	{
	}

	public interface ISkpStyleStrokeProperties
	{
		double FadeOutFactor { get; set; }
		double DropOutPercent { get; set; }
		int StrokeWidth { get; set; }
	}

	public interface ISkpDocument
	{
		bool ShowShadows { get; set; }
		ISkpStyleStrokeProperties StrokeProperties { get; }
	}

	public interface ISketchupViewer
	{
		ISkpDocument Document { get; }
		int Tool { get; set; }
		void SetSize(int width, int height);
		void ZoomExtents();
		void Refresh();
	}

	public class ViewerStandIn : Control, ISketchupViewer, ISkpDocument, ISkpStyleStrokeProperties
	{
		public ISkpDocument Document { get { return this; } }
		public ISkpStyleStrokeProperties StrokeProperties { get { return this; } }
		private int m_tool;
		public int Tool { get { return m_tool; } set { m_tool = value; Invalidate(); } }
		public bool ShowShadows { get; set; }
		public double FadeOutFactor { get; set; }
		public double DropOutPercent { get; set; }
		public int StrokeWidth { get; set; }
		public int ZoomExtentsCount { get; private set; }

		public void SetSize(int width, int height)
		{
			Size = new Size(width, height);
		}

		public void ZoomExtents()
		{
			ZoomExtentsCount++;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(Color.White);
			e.Graphics.DrawRectangle(Pens.Gray, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
			string text = string.Format("Preview placeholder\ntool {0}, shadows {1}\nstroke width {2}, fade-out {3}, drop-out {4}",
				Tool, ShowShadows ? "on" : "off", StrokeWidth, FadeOutFactor, DropOutPercent);
			e.Graphics.DrawString(text, Font, Brushes.Gray, 8, 8);
		}
	}
}
