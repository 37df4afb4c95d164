/*
 * Abstract base for chart canvases: each subclass implements Draw to render a ChartEngine chart
 * into a rectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace JalriVia.Canvas
{
	/// <summary>
	/// Summary description for BaseCanvas.
	/// </summary>
	public abstract class BaseCanvas
	{
		protected BaseCanvas()
		{
		}
		
		public abstract void Draw(ChartEngine chart, Graphics g, Rectangle rect);
	}
}
