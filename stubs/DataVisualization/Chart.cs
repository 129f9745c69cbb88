// A plain stand-in for the chart control of System.Windows.Forms.DataVisualization,
// written from the program's calls (MainForm and its designer part), painting lines and
// markers only. It keeps the areas, series and points it is given and gives them back; it is
// not the real renderer (no legends, grid lines, cursors, scroll bars or interval logic).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Line }
    public enum AxisType { Primary, Secondary }
    public enum MarkerStyle { None, Square, Circle, Triangle }
    public enum DateTimeIntervalType { Auto, Days }
    public enum ChartElementType { Nothing, DataPoint, PlottingArea, Gridlines, DataPointLabel, ScrollBarThumbTracker }

    public class ChartPaintEventArgs : EventArgs
    {
        internal ChartPaintEventArgs() { }
    }

    public class HitTestResult
    {
        internal HitTestResult(ChartElementType type, int pointIndex) { ChartElementType = type; PointIndex = pointIndex; }
        public ChartElementType ChartElementType { get; private set; }
        public int PointIndex { get; private set; }
    }

    public class Chart : Control, ISupportInitialize
    {
        // Room around the plotting area for the min/max numbers of the axes.
        const int MarginLeft = 60, MarginRight = 60, MarginTop = 20, MarginBottom = 30;
        const float HitRadius = 5f;

        public Chart()
        {
            ChartAreas = new ChartAreaCollection(this);
            Series = new SeriesCollection(this);
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public ChartAreaCollection ChartAreas { get; private set; }
        public SeriesCollection Series { get; private set; }
        public event EventHandler<ChartPaintEventArgs> PrePaint;

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        // The one pixel<->value mapping used by painting, HitTest and PixelPositionToValue.
        internal RectangleF PlotRect()
        {
            return new RectangleF(MarginLeft, MarginTop,
                Math.Max(1, ClientSize.Width - MarginLeft - MarginRight),
                Math.Max(1, ClientSize.Height - MarginTop - MarginBottom));
        }

        internal Scale ScaleOf(Axis axis)
        {
            double lo, hi;
            axis.View(out lo, out hi);
            return new Scale(lo, hi, PlotRect(), axis.IsX);
        }

        internal bool InArea(ChartArea area, Series s)
        {
            return string.IsNullOrEmpty(s.ChartArea) || s.ChartArea == area.Name || ChartAreas.Count == 1;
        }

        /// <summary>
        /// Only the first chart area is searched, and the result is always DataPoint, PlottingArea
        /// or Nothing; the library's HitTest also reports axes, grid lines, legends and other
        /// elements, and it names the series that was hit.
        /// </summary>
        public HitTestResult HitTest(int x, int y)
        {
            RectangleF r = PlotRect();
            if (ChartAreas.Count > 0)
            {
                ChartArea area = ChartAreas[0];
                for (int n = 0; n < Series.Count; n++)
                {
                    Series s = Series[n];
                    if (!s.Enabled || !InArea(area, s)) continue;
                    Scale sx = ScaleOf(area.AxisX), sy = ScaleOf(s.YAxisType == AxisType.Secondary ? area.AxisY2 : area.AxisY);
                    int best = -1;
                    double bestDist = double.MaxValue;
                    for (int i = 0; i < s.Points.Count; i++)
                    {
                        DataPoint p = s.Points[i];
                        if (p.IsEmpty) continue;
                        float px = sx.ToPixel(p.XAt(i)), py = sy.ToPixel(p.YValues[0]);
                        if (!Near(r, px, py, 0.5f)) continue;
                        double d = Math.Sqrt((px - x) * (px - x) + (py - y) * (py - y));
                        double radius = Math.Max(HitRadius, p.MarkerStyle == MarkerStyle.None ? 0 : p.MarkerSize / 2.0 + 1);
                        if (d <= radius && d < bestDist) { best = i; bestDist = d; }
                    }
                    if (best >= 0) return new HitTestResult(ChartElementType.DataPoint, best);
                }
            }
            if (r.Contains(x, y)) return new HitTestResult(ChartElementType.PlottingArea, -1);
            return new HitTestResult(ChartElementType.Nothing, -1);
        }

        static bool Near(RectangleF r, float x, float y, float slack)
        {
            return x >= r.Left - slack && x <= r.Right + slack && y >= r.Top - slack && y <= r.Bottom + slack;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // PrePaint is raised once per paint, before anything is drawn, with empty arguments;
            // the library raises it for each chart element and passes that element and its
            // graphics.
            PrePaint?.Invoke(this, new ChartPaintEventArgs());
            Graphics g = e.Graphics;
            g.Clear(Color.White);
            RectangleF r = PlotRect();
            // Only ChartAreas[0] is drawn here, whereas the library lays out and paints every
            // chart area.
            if (ChartAreas.Count > 0)
            {
                ChartArea area = ChartAreas[0];
                using (Pen frame = new Pen(Color.Gray))
                    g.DrawRectangle(frame, r.X, r.Y, r.Width, r.Height);
                bool secondary = false;
                foreach (Series s in Series)
                {
                    if (!s.Enabled || !InArea(area, s)) continue;
                    if (s.YAxisType == AxisType.Secondary) secondary = true;
                    PaintSeries(g, r, area, s);
                }
                PaintNumbers(g, r, area, secondary);
            }
            base.OnPaint(e);
        }

        void PaintSeries(Graphics g, RectangleF r, ChartArea area, Series s)
        {
            Scale sx = ScaleOf(area.AxisX), sy = ScaleOf(s.YAxisType == AxisType.Secondary ? area.AxisY2 : area.AxisY);
            int count = s.Points.Count;
            PointF[] pts = new PointF[count];
            for (int i = 0; i < count; i++)
                if (!s.Points[i].IsEmpty)
                    pts[i] = new PointF(sx.ToPixel(s.Points[i].XAt(i)), sy.ToPixel(s.Points[i].YValues[0]));

            // Lines: one polyline per run of non-empty points (an empty point breaks the line).
            g.SetClip(r);
            // A series with no color is drawn in blue here; the library gives such a series a
            // color from its palette.
            using (Pen pen = new Pen(s.Color.IsEmpty ? Color.Blue : s.Color))
            {
                int start = 0;
                for (int i = 0; i <= count; i++)
                {
                    if (i < count && !s.Points[i].IsEmpty) continue;
                    if (i - start >= 2)
                    {
                        PointF[] run = new PointF[i - start];
                        Array.Copy(pts, start, run, 0, run.Length);
                        g.DrawLines(pen, run);
                    }
                    start = i + 1;
                }
            }
            g.ResetClip();

            // Markers and labels of the points inside the plotting area.
            for (int i = 0; i < count; i++)
            {
                DataPoint p = s.Points[i];
                if (p.IsEmpty || !Near(r, pts[i].X, pts[i].Y, 0.5f)) continue;
                float half = p.MarkerSize / 2f;
                if (p.MarkerStyle != MarkerStyle.None && p.MarkerSize > 0)
                {
                    float x = pts[i].X, y = pts[i].Y;
                    using (Brush b = new SolidBrush(p.MarkerColor.IsEmpty ? s.Color : p.MarkerColor))
                    {
                        if (p.MarkerStyle == MarkerStyle.Square) g.FillRectangle(b, x - half, y - half, p.MarkerSize, p.MarkerSize);
                        else if (p.MarkerStyle == MarkerStyle.Circle) g.FillEllipse(b, x - half, y - half, p.MarkerSize, p.MarkerSize);
                        else g.FillPolygon(b, new[] { new PointF(x, y - half), new PointF(x + half, y + half), new PointF(x - half, y + half) });
                    }
                }
                // The label is drawn exactly as given; the library also replaces keywords in it
                // with the point's values.
                if (!string.IsNullOrEmpty(p.Label))
                {
                    SizeF size = g.MeasureString(p.Label, Font);
                    float lx = Math.Max(0, Math.Min(ClientSize.Width - size.Width, pts[i].X - size.Width / 2));
                    float ly = pts[i].Y - half - 2 - size.Height;
                    if (ly < 0) ly = pts[i].Y + half + 2;   // no room above: below the point
                    g.DrawString(p.Label, Font, Brushes.Black, lx, ly);
                }
            }
        }

        void PaintNumbers(Graphics g, RectangleF r, ChartArea area, bool secondary)
        {
            double lo, hi;
            area.AxisX.View(out lo, out hi);
            using (Brush b = new SolidBrush(area.AxisX.LabelStyle.ForeColor))
            {
                g.DrawString(Format(lo), Font, b, r.Left, r.Bottom + 4);
                string text = Format(hi);
                g.DrawString(text, Font, b, r.Right - g.MeasureString(text, Font).Width, r.Bottom + 4);
            }
            PaintYNumbers(g, r, area.AxisY, true);
            if (secondary) PaintYNumbers(g, r, area.AxisY2, false);
        }

        void PaintYNumbers(Graphics g, RectangleF r, Axis axis, bool left)
        {
            double lo, hi;
            axis.View(out lo, out hi);
            using (Brush b = new SolidBrush(axis.LabelStyle.ForeColor))
            {
                string top = Format(hi), bottom = Format(lo);
                float h = Font.Height;
                float xTop = left ? r.Left - 4 - g.MeasureString(top, Font).Width : r.Right + 4;
                float xBottom = left ? r.Left - 4 - g.MeasureString(bottom, Font).Width : r.Right + 4;
                g.DrawString(top, Font, b, xTop, r.Top);
                g.DrawString(bottom, Font, b, xBottom, r.Bottom - h);
                if (!left && !string.IsNullOrEmpty(axis.Title))
                {
                    float w = g.MeasureString(axis.Title, Font).Width;
                    g.DrawString(axis.Title, Font, b, Math.Max(0, ClientSize.Width - w - 2), Math.Max(0, r.Top - h - 2));
                }
            }
        }

        static string Format(double v)
        {
            return v.ToString("0.###", CultureInfo.CurrentCulture);
        }
    }

    // The pixel<->value mapping of one axis over the plotting area, for one paint or hit test.
    internal struct Scale
    {
        readonly double lo, hi;
        readonly RectangleF r;
        readonly bool isX;
        public Scale(double lo, double hi, RectangleF r, bool isX) { this.lo = lo; this.hi = hi; this.r = r; this.isX = isX; }

        public float ToPixel(double value)
        {
            double f = (value - lo) / (hi - lo);
            double p = isX ? r.Left + f * r.Width : r.Bottom - f * r.Height;
            return (float)Math.Max(-100000, Math.Min(100000, p));
        }

        public double ToValue(double pixel)
        {
            double f = isX ? (pixel - r.Left) / r.Width : (r.Bottom - pixel) / r.Height;
            return lo + f * (hi - lo);
        }
    }

    /// <summary>
    /// These collections are indexed by position only; the library's chart collections also accept
    /// a name, as in Series["name"].
    /// </summary>
    public class ChartAreaCollection : Collection<ChartArea>
    {
        readonly Chart chart;
        internal ChartAreaCollection(Chart chart) { this.chart = chart; }
        protected override void InsertItem(int index, ChartArea item)
        {
            item.Chart = chart;
            base.InsertItem(index, item);
        }
    }

    // The chart repaints when its series, their points or the points' markers change.
    public class SeriesCollection : Collection<Series>
    {
        readonly Chart chart;
        internal SeriesCollection(Chart chart) { this.chart = chart; }
        protected override void InsertItem(int index, Series item)
        {
            item.Chart = chart;
            base.InsertItem(index, item);
            chart.Invalidate();
        }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        readonly Series series;
        internal DataPointCollection(Series series) { this.series = series; }
        protected override void InsertItem(int index, DataPoint item)
        {
            item.Owner = series;
            base.InsertItem(index, item);
            series.Repaint();
        }
        protected override void ClearItems()
        {
            base.ClearItems();
            series.Repaint();
        }
    }

    public class ChartArea
    {
        public ChartArea()
        {
            AxisX = new Axis(this, 0);
            AxisY = new Axis(this, 1);
            AxisY2 = new Axis(this, 2);
            CursorX = new Cursor();
            CursorY = new Cursor();
        }
        internal Chart Chart { get; set; }
        public string Name { get; set; }
        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
        public Axis AxisY2 { get; private set; }
        public Cursor CursorX { get; private set; }
        public Cursor CursorY { get; private set; }
    }

    public class Cursor
    {
        internal Cursor() { LineWidth = 1; }
        public int LineWidth { get; set; }
        // The stand-in draws no cursor line, so the position is not kept.
        public void SetCursorPosition(double newPosition) { }
    }

    public class LabelStyle
    {
        internal LabelStyle() { ForeColor = Color.Black; }
        public Color ForeColor { get; set; }
    }

    public class Axis
    {
        readonly ChartArea area;
        readonly int kind;              // 0 = X, 1 = Y, 2 = Y2

        internal Axis(ChartArea area, int kind)
        {
            this.area = area;
            this.kind = kind;
            ScaleView = new AxisScaleView(this);
            LabelStyle = new LabelStyle();
        }

        internal bool IsX { get { return kind == 0; } }
        public DateTimeIntervalType IntervalType { get; set; }
        public bool IsStartedFromZero { get; set; }
        public string Title { get; set; }
        public LabelStyle LabelStyle { get; private set; }
        public AxisScaleView ScaleView { get; private set; }

        // The range of the points of the enabled series on this axis (the program never sets it).
        public double Minimum { get { double lo, hi; Range(out lo, out hi); return lo; } }
        /// <summary>
        /// Both are read-only here, while the library's Axis.Minimum and Maximum can also be set to
        /// fix the axis.
        /// </summary>
        public double Maximum { get { double lo, hi; Range(out lo, out hi); return hi; } }

        public double PixelPositionToValue(double position)
        {
            return area.Chart == null ? double.NaN : area.Chart.ScaleOf(this).ToValue(position);
        }

        /// <summary>
        /// IsStartedFromZero and IntervalType are never read, so the range is the bare lowest and
        /// highest value without rounding; the library rounds to its intervals and by default
        /// includes zero.
        /// </summary>
        internal void Range(out double lo, out double hi)
        {
            lo = double.MaxValue;
            hi = double.MinValue;
            Chart chart = area.Chart;
            if (chart != null)
            {
                foreach (Series s in chart.Series)
                {
                    if (!s.Enabled || !chart.InArea(area, s)) continue;
                    if (kind != 0 && (s.YAxisType == AxisType.Secondary) != (kind == 2)) continue;
                    for (int i = 0; i < s.Points.Count; i++)
                    {
                        DataPoint p = s.Points[i];
                        if (kind != 0 && (p.IsEmpty || p.YValues.Length == 0)) continue;
                        double v = kind == 0 ? p.XAt(i) : p.YValues[0];
                        if (v < lo) lo = v;
                        if (v > hi) hi = v;
                    }
                }
            }
            if (lo > hi) { lo = 0; hi = 1; }
            else if (lo == hi) { lo -= 1; hi += 1; }
        }

        // The range shown: the zoomed range, or the axis range.
        internal void View(out double lo, out double hi)
        {
            if (ScaleView.IsZoomed) { lo = ScaleView.ZoomMin; hi = ScaleView.ZoomMax; }
            else Range(out lo, out hi);
            if (!(hi > lo)) hi = lo + 1;
        }

        internal void Repaint()
        {
            if (area.Chart != null) area.Chart.Invalidate();
        }
    }

    public class AxisScaleView
    {
        readonly Axis axis;
        internal AxisScaleView(Axis axis) { this.axis = axis; }
        internal bool IsZoomed { get; private set; }
        internal double ZoomMin { get; private set; }
        internal double ZoomMax { get; private set; }

        public double ViewMinimum { get { double lo, hi; View(out lo, out hi); return lo; } }
        public double ViewMaximum { get { double lo, hi; View(out lo, out hi); return hi; } }

        void View(out double lo, out double hi)
        {
            if (IsZoomed) { lo = ZoomMin; hi = ZoomMax; }
            else axis.Range(out lo, out hi);
        }

        public void Zoom(double viewStart, double viewEnd)
        {
            ZoomMin = viewStart;
            ZoomMax = viewEnd;
            IsZoomed = true;
            axis.Repaint();
        }

        public void ZoomReset()
        {
            IsZoomed = false;
            axis.Repaint();
        }
    }

    public class Series
    {
        bool enabled = true;

        public Series()
        {
            IsVisibleInLegend = true;
            Points = new DataPointCollection(this);
        }
        internal Chart Chart { get; set; }
        internal void Repaint()
        {
            if (Chart != null) Chart.Invalidate();
        }
        public string Name { get; set; }
        public string ChartArea { get; set; }
        /// <summary>
        /// ChartType is not read, and every series is drawn as a line; the library draws many chart
        /// types.
        /// </summary>
        public SeriesChartType ChartType { get; set; }
        public Color Color { get; set; }
        public AxisType YAxisType { get; set; }
        public bool Enabled { get { return enabled; } set { enabled = value; Repaint(); } }
        public bool IsVisibleInLegend { get; set; }
        public DataPointCollection Points { get; private set; }
    }

    public class DataPoint
    {
        double x;
        bool numericX;                  // false: text (or no) X, the point sits at its 1-based index

        public DataPoint()
        {
            YValues = new double[1];
            MarkerSize = 5;
        }

        bool isEmpty;
        MarkerStyle markerStyle;
        int markerSize;
        Color markerColor;
        string label;

        // The series it was last added to; a point shared by several series is in one chart.
        internal Series Owner { get; set; }
        void Changed()
        {
            if (Owner != null) Owner.Repaint();
        }

        public bool IsEmpty { get { return isEmpty; } set { isEmpty = value; Changed(); } }
        public MarkerStyle MarkerStyle { get { return markerStyle; } set { markerStyle = value; Changed(); } }
        public int MarkerSize { get { return markerSize; } set { markerSize = value; Changed(); } }
        public Color MarkerColor { get { return markerColor; } set { markerColor = value; Changed(); } }
        public string Label { get { return label; } set { label = value; Changed(); } }
        public string AxisLabel { get; set; }
        public double[] YValues { get; private set; }

        public void SetValueXY(object xValue, params object[] yValue)
        {
            string text = xValue as string;
            numericX = xValue != null && text == null;
            if (text != null) AxisLabel = text;
            if (numericX) x = ToDouble(xValue);
            double[] ys = new double[Math.Max(1, yValue == null ? 0 : yValue.Length)];
            for (int i = 0; yValue != null && i < yValue.Length; i++) ys[i] = ToDouble(yValue[i]);
            YValues = ys;
        }

        // The same point object may sit in several collections, so its X comes from the index
        // it has in the collection being read.
        internal double XAt(int index) { return numericX ? x : index + 1; }

        static double ToDouble(object value)
        {
            if (value is DateTime) return ((DateTime)value).ToOADate();
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }
}
