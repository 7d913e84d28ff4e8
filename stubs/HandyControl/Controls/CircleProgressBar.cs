// HandyControl 的替身：把 Value 画成圆环上的一段弧的环形进度条，默认范围 0 到 100。
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace HandyControl.Controls
{
    /// <summary>
    /// Drawn in code with fixed gray and blue pens, a fixed 6-unit ring and no percentage text,
    /// unlike HandyControl's templated CircleProgressBar, which has properties for arc thickness
    /// and for showing text.
    /// </summary>
    public class CircleProgressBar : RangeBase
    {
        private const double RingThickness = 6;

        static CircleProgressBar()
        {
            MaximumProperty.OverrideMetadata(typeof(CircleProgressBar), new FrameworkPropertyMetadata(100.0));
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            InvalidateVisual();
        }

        protected override Size MeasureOverride(Size constraint)
        {
            return new Size(Math.Min(100, constraint.Width), Math.Min(100, constraint.Height));
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            double radius = (Math.Min(RenderSize.Width, RenderSize.Height) - RingThickness) / 2;
            if (radius <= 0)
            {
                return;
            }
            var center = new Point(RenderSize.Width / 2, RenderSize.Height / 2);
            drawingContext.DrawEllipse(null, new Pen(Brushes.LightGray, RingThickness), center, radius, radius);

            double span = Maximum - Minimum;
            double ratio = span > 0 ? Math.Clamp((Value - Minimum) / span, 0, 1) : 0;
            var pen = new Pen(Brushes.DodgerBlue, RingThickness);
            if (ratio >= 1)
            {
                drawingContext.DrawEllipse(null, pen, center, radius, radius);
                return;
            }
            if (ratio <= 0)
            {
                return;
            }
            // 从正上方顺时针画弧
            double angle = ratio * 2 * Math.PI;
            var start = new Point(center.X, center.Y - radius);
            var end = new Point(center.X + radius * Math.Sin(angle), center.Y - radius * Math.Cos(angle));
            var figure = new PathFigure { StartPoint = start };
            figure.Segments.Add(new ArcSegment(end, new Size(radius, radius), 0, ratio > 0.5, SweepDirection.Clockwise, true));
            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            drawingContext.DrawGeometry(null, pen, geometry);
        }
    }
}
