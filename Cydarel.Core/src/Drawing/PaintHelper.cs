/*
 * Builds a closed rounded-rectangle path of four edges joined by quarter arcs whose bounding
 * squares have side 2 × radius, running clockwise from the top edge. Example: X=0, Y=0, width=100,
 * height=50, radius=10 puts the top-right arc in the square at (80, 0) with side 20.
 */
using System.Drawing.Drawing2D;

namespace Cydarel.Core.Drawing
{
	public class PaintHelper
	{
		public static GraphicsPath CreateRoundRectPath(float X, float Y, float width, float height, float radius)
		{
			GraphicsPath path = new GraphicsPath();

			path.AddLine(X + radius, Y, X + width - (radius * 2), Y);
			path.AddArc(X + width - (radius * 2), Y, radius * 2, radius * 2,270,90);
			path.AddLine(X + width, Y + radius, X + width, Y + height - (radius * 2));
			path.AddArc(X+width-(radius*2), Y+height-(radius*2), radius*2, radius*2,0f, 90f);
			path.AddLine(X+width-(radius*2), Y+height, X+radius, Y+height);
			path.AddArc(X, Y+height-(radius*2), radius*2, radius*2,90,90);
			path.AddLine(X, Y+height-(radius*2), X, Y+radius);
			path.AddArc(X, Y, radius*2, radius*2,180,90);
			path.CloseFigure();

			return path;
		}
	}
}
