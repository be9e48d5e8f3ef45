using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;


namespace Module.Tasks.TaskCompletion
{
    /// <summary>
    /// One game: the figures of one data folder. Each figure starts with its first part in place
    /// and the other parts scattered; a part dropped close to its place beside a placed neighbour
    /// snaps there and stays.
    /// </summary>
    public class OneGame
    {
        public string name;
        public List<OneObject> objects = new List<OneObject>();
        public TaskCompletionMain taskPtr;

        /// <summary>
        /// How close (in pixels) a dropped part must be to its place to snap.
        /// </summary>
        private const double snapDistance = 20;

        private Random random = new Random();
        private int zIndex = 100;

        /// <summary>
        /// Puts every part of every figure on the canvas. A part is a rectangle of the whole figure
        /// size clipped to the part's outline, so parts of one figure fit when they share Left/Top.
        /// Figures sit side by side across the canvas, the scale turns the stored units to pixels.
        /// </summary>
        public void CreateObjectAll(Canvas canvas, double scale)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                var oneObject = objects[i];
                oneObject.canvas = canvas;
                oneObject.done = false;

                var first = oneObject.patrs.Values.First();
                var placeX = canvas.ActualWidth * (i + 0.5) / objects.Count - first.MaxX * scale / 2;
                var placeY = canvas.ActualHeight / 2 - first.MaxY * scale / 2;

                foreach (var part in oneObject.patrs.Values)
                {
                    var points = new PointCollection(part.points.Select(point => new Point(point.X * scale, point.Y * scale)));
                    part.rect = new Rectangle()
                    {
                        Width = part.MaxX * scale,
                        Height = part.MaxY * scale,
                        Clip = new PathGeometry(new[] {new PathFigure(points[0], new[] {new PolyLineSegment(points, true)}, true)})
                    };
                    part.border = new Polyline() {Points = points, Stroke = Brushes.Black, StrokeThickness = 1, IsHitTestVisible = false};
                    part.moving = false;
                    part.locked = part == first;
                    canvas.Children.Add(part.rect);
                    canvas.Children.Add(part.border);

                    if (part.locked)
                    {
                        MovePart(part, placeX, placeY);
                    }
                    else
                    {
                        // Anywhere the whole part stays inside the canvas.
                        var minX = part.points.Min(point => point.X) * scale;
                        var maxX = part.points.Max(point => point.X) * scale;
                        var minY = part.points.Min(point => point.Y) * scale;
                        var maxY = part.points.Max(point => point.Y) * scale;
                        MovePart(part,
                            -minX + random.NextDouble() * Math.Max(0, canvas.ActualWidth - (maxX - minX)),
                            -minY + random.NextDouble() * Math.Max(0, canvas.ActualHeight - (maxY - minY)));
                    }
                    PartToTop(part);

                    // The part's own mouse events are marked handled, so the canvas (the task's
                    // mouse-down) sees only clicks beside the parts.
                    part.rect.MouseLeftButtonDown += (s, e) =>
                    {
                        e.Handled = true;
                        if (part.locked) return;
                        part.moving = true;
                        part.moveStart = e.GetPosition(canvas);
                        part.rect.CaptureMouse();
                        PartToTop(part);
                    };
                    part.rect.MouseMove += (s, e) =>
                    {
                        if (!part.moving) return;
                        var position = e.GetPosition(canvas);
                        MovePart(part, Canvas.GetLeft(part.rect) + position.X - part.moveStart.X,
                            Canvas.GetTop(part.rect) + position.Y - part.moveStart.Y);
                        part.moveStart = position;
                    };
                    part.rect.MouseLeftButtonUp += async (s, e) =>
                    {
                        e.Handled = true;
                        if (!part.moving) return;
                        part.moving = false;
                        part.rect.ReleaseMouseCapture();
                        await PartDropped(oneObject);
                    };
                }
            }
        }

        /// <summary>
        /// Locks every loose part lying close to its place beside a locked neighbour (repeated, so
        /// parts laid together before reach the figure too). A figure with all parts locked is
        /// finished; the last finished figure finishes the task.
        /// </summary>
        private async Task PartDropped(OneObject oneObject)
        {
            if (oneObject.done) return;

            bool found = true;
            while (found)
            {
                found = false;
                foreach (var part in oneObject.patrs.Values.Where(item => !item.locked))
                {
                    foreach (var ident in part.identOthers)
                    {
                        var other = oneObject.patrs[ident];
                        if (!other.locked) continue;
                        var dx = Canvas.GetLeft(other.rect) - Canvas.GetLeft(part.rect);
                        var dy = Canvas.GetTop(other.rect) - Canvas.GetTop(part.rect);
                        if (dx * dx + dy * dy > snapDistance * snapDistance) continue;

                        MovePart(part, Canvas.GetLeft(other.rect), Canvas.GetTop(other.rect));
                        part.locked = true;
                        found = true;
                        break;
                    }
                }
            }

            if (oneObject.patrs.Values.Any(part => !part.locked)) return;

            oneObject.done = true;
            await taskPtr.TaskObjekctComplete();
            if (objects.All(item => item.done))
            {
                taskPtr.TaskDone();
            }
        }

        private void MovePart(OnePart part, double left, double top)
        {
            Canvas.SetLeft(part.rect, left);
            Canvas.SetTop(part.rect, top);
            Canvas.SetLeft(part.border, left);
            Canvas.SetTop(part.border, top);
        }

        private void PartToTop(OnePart part)
        {
            Panel.SetZIndex(part.rect, zIndex++);
            Panel.SetZIndex(part.border, zIndex++);
        }
    }

    /// <summary>
    /// Editor: what a created region remembers, for selecting and removing it.
    /// </summary>
    public class ClipInfo
    {
        public Polyline originalPolyline;
        public Brush originalBrush;
        public bool selected;
    }
}
