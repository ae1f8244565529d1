/*
 * SetWorkflowDiagram rebuilds a Canvas inside a ScrollViewer from an ELOWorkflowDiagram. Node
 * positions give the box corners, centers keyed by node id connect each association to its two
 * boxes, and the largest right and bottom edges size the canvas. Each line runs from center to
 * center, with its head placed on the target box's border.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using EloixClient.IndexServer;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;

namespace ECMCommander.UI.Workflow
{
    /// <summary>
    /// Draws a workflow diagram: its nodes as boxes at their positions and its associations as
    /// arrows between them.
    /// </summary>
    public class WorkflowRenderControl : UserControl
    {
        /// <summary>
        /// Every node box has this fixed size; the diagram supplies only the top-left corner.
        /// </summary>
        private const double NodeWidth = 140;
        private const double NodeHeight = 44;
        private const double CanvasMargin = 20;

        private readonly Canvas m_canvas;

        public WorkflowRenderControl()
        {
            m_canvas = new Canvas();
            m_canvas.Background = Brushes.White;

            ScrollViewer scroll = new ScrollViewer();
            scroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            scroll.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            scroll.Content = m_canvas;
            Content = scroll;
        }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Draws the diagram; null clears the view.
        /// </summary>
        public void SetWorkflowDiagram(ELOWorkflowDiagram diagram)
        {
            m_canvas.Children.Clear();
            // Reset so a cleared view leaves no scroll extent.
            m_canvas.Width = 0;
            m_canvas.Height = 0;
            if (diagram == null) return;

            if (diagram.nodes == null) return;

            Dictionary<int, Point> centers = new Dictionary<int, Point>();
            double maxX = 0, maxY = 0;
            foreach (WFNode node in diagram.nodes)
            {
                // A node id seen twice keeps the later center.
                centers[node.id] = new Point(node.posX + NodeWidth / 2, node.posY + NodeHeight / 2);
                maxX = Math.Max(maxX, node.posX + NodeWidth);
                maxY = Math.Max(maxY, node.posY + NodeHeight);
            }

            // Lines first, so the boxes lie on top of them.
            if (diagram.matrix != null && diagram.matrix.assocs != null)
            {
                foreach (WFNodeAssoc assoc in diagram.matrix.assocs)
                {
                    Point from, to;
                    // Associations naming an unknown node id are skipped.
                    if (!centers.TryGetValue(assoc.nodeFrom, out from) || !centers.TryGetValue(assoc.nodeTo, out to)) continue;
                    drawArrow(from, to);
                }
            }

            foreach (WFNode node in diagram.nodes)
            {
                drawNode(node);
            }

            // A Canvas does not size itself to its children, so the ScrollViewer scrolls only by
            // these explicit sizes; for example a node at posX 300 gives a width of 300 + 140 + 20
            // = 460.
            m_canvas.Width = maxX + CanvasMargin;
            m_canvas.Height = maxY + CanvasMargin;
        }

        private void drawNode(WFNode node)
        {
            Border box = new Border();
            box.Width = NodeWidth;
            box.Height = NodeHeight;
            box.CornerRadius = new CornerRadius(4);
            box.BorderBrush = Brushes.SteelBlue;
            box.BorderThickness = new Thickness(1.5);
            box.Background = Brushes.AliceBlue;

            TextBlock text = new TextBlock();
            // The user name goes on a second line when present; the tooltip shows the full text
            // that trimming may cut.
            text.Text = string.IsNullOrEmpty(node.userName) ? node.name : node.name + "\n" + node.userName;
            text.TextAlignment = TextAlignment.Center;
            text.TextTrimming = TextTrimming.CharacterEllipsis;
            text.VerticalAlignment = VerticalAlignment.Center;
            text.Margin = new Thickness(4, 0, 4, 0);
            box.Child = text;
            box.ToolTip = text.Text;

            Canvas.SetLeft(box, node.posX);
            Canvas.SetTop(box, node.posY);
            m_canvas.Children.Add(box);
        }

        private void drawArrow(Point from, Point to)
        {
            Line line = new Line();
            line.X1 = from.X;
            line.Y1 = from.Y;
            line.X2 = to.X;
            line.Y2 = to.Y;
            line.Stroke = Brushes.DimGray;
            line.StrokeThickness = 1.5;
            m_canvas.Children.Add(line);

            // The arrow head sits where the line meets the target box's border.
            Vector dir = to - from;
            // Centers less than one unit apart give no direction, so only the line is drawn.
            if (dir.Length < 1) return;
            dir.Normalize();
            // tx and ty are the distances from the center along dir to the vertical and horizontal
            // borders, and the smaller is where the line leaves the box. Example: from (70,22) to
            // (270,122), dir is about (0.894, 0.447), tx about 78.3, ty about 49.2, so the tip is
            // about (226, 100), on the top edge of the box spanning y 100 to 144.
            double tx = dir.X != 0 ? (NodeWidth / 2) / Math.Abs(dir.X) : double.MaxValue;
            double ty = dir.Y != 0 ? (NodeHeight / 2) / Math.Abs(dir.Y) : double.MaxValue;
            Point tip = to - dir * Math.Min(tx, ty);
            // The head is 9 units long and 8 wide, its base centered on the line through this
            // perpendicular.
            Vector normal = new Vector(-dir.Y, dir.X);

            Polygon head = new Polygon();
            head.Points.Add(tip);
            head.Points.Add(tip - dir * 9 + normal * 4);
            head.Points.Add(tip - dir * 9 - normal * 4);
            head.Fill = Brushes.DimGray;
            m_canvas.Children.Add(head);
        }
    }
}
