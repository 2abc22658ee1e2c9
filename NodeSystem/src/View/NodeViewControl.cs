using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NodeSystem.View
{
    /// <summary>
    /// The canvas that holds the NodeControls. It draws the connections between their pins, the comments of
    /// the nodes and the performance metrics, selects one node by click or several by dragging a frame,
    /// takes the drop of a new node (its type name as text), zooms and scrolls.
    /// </summary>
    public class NodeViewControl : UserControl
    {
        /// <summary> Zoom steps: back to the standard level, one level smaller, one level bigger. </summary>
        public enum ZoomMode
        {
            reset,
            small,
            big
        }

        #region Members
        /// <summary> Scale factor of each zoom level. </summary>
        private static readonly float[] ZoomFactors = new float[] { 0.25f, 0.5f, 0.75f, 1.0f, 1.25f, 1.5f, 2.0f };
        /// <summary> The level of factor 1. </summary>
        private const int StdZoomLevel = 3;
        private int _ZoomLevel;
        /// <summary> The connections to draw, by input pin (an input has at most one). </summary>
        private Dictionary<NodePinControl, NodePinControl> _Connections;
        /// <summary> The nodes of a multi-selection. </summary>
        private List<NodeControl> _Selection;
        private bool _Selecting;
        private Point _SelectionStart;
        private Rectangle _SelectionFrame;
        private bool _Panning;
        private Point _PanOrigin;
        /// <summary> False once user32 turned out to be missing (Mono); scrolling then reads WinForms' scroll bars. </summary>
        private static bool _NativeScrollInfo = true;
        #endregion

        #region Events
        /// <summary> Raised when a node type is dropped onto the view. </summary>
        public event AddNodeEvent AddNode;
        /// <summary> Raised with the newly active node, or null when the selection is cleared. </summary>
        public event SelectionChangedEvent SelectionChanged;
        /// <summary> Asked for the comment to draw above a node. </summary>
        public event CommentRequested CommentRequested;
        /// <summary> Asked for the text to draw in the upper left corner. </summary>
        public event PerformanceMetricsRequested PerformanceMetricsRequested;
        /// <summary> Raised (Delete key) to delete all nodes of a multi-selection. </summary>
        public event MultiNodeSelectionDelegate MultiDeleteRequest;
        /// <summary> Raised (Ctrl+D) to duplicate all nodes of a multi-selection. </summary>
        public event MultiNodeSelectionDelegate MultiDuplicateRequest;
        #endregion

        #region Native scroll information
        [DllImport("user32.dll")]
        private static extern int GetScrollInfo(IntPtr hwnd, int fnBar, ref SCROLLINFO lpsi);
        #endregion

        #region Constructor
        public NodeViewControl()
        {
            this._ZoomLevel = StdZoomLevel;
            this._Connections = new Dictionary<NodePinControl, NodePinControl>();
            this._Selection = new List<NodeControl>();
            this.AllowDrop = true;
            this.DoubleBuffered = true;
            this.BackColor = Color.FromArgb(30, 30, 30);
            this.Name = "NodeViewControl";
        }
        #endregion

        #region Nodes and selection
        private List<NodeControl> NodeControls
        {
            get
            {
                List<NodeControl> nodes = new List<NodeControl>();
                foreach (Control control in this.Controls)
                    if (control is NodeControl)
                        nodes.Add((NodeControl)control);
                return nodes;
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            NodeControl node = e.Control as NodeControl;
            if (node != null)
                node.Activation += new ActiveEvent(this.Node_Activation);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            NodeControl node = e.Control as NodeControl;
            if (node != null)
            {
                node.Activation -= new ActiveEvent(this.Node_Activation);
                this._Selection.Remove(node);
            }
            this.Invalidate();
        }

        private void Node_Activation(NodeControl sender)
        {
            this.ClearSelection();
            if (this.SelectionChanged != null)
                this.SelectionChanged(sender);
        }

        private void ClearSelection()
        {
            foreach (NodeControl node in this._Selection)
                node.Highlighted = false;
            this._Selection.Clear();
        }

        /// <summary> Deactivates every node and clears the multi-selection. </summary>
        public void DeactivateAllNodes()
        {
            foreach (NodeControl node in this.NodeControls)
                node.Active = false;
            this.ClearSelection();
        }

        /// <summary> Keeps at most one node active and reports it (or null) through SelectionChanged again. </summary>
        public void ValidateActiveNode()
        {
            NodeControl active = null;
            foreach (NodeControl node in this.NodeControls)
            {
                if (!node.Active)
                    continue;
                if (active == null)
                    active = node;
                else
                    node.Active = false;
            }
            if (this.SelectionChanged != null)
                this.SelectionChanged(active);
        }

        private NodeControl ActiveNode
        {
            get
            {
                foreach (NodeControl node in this.NodeControls)
                    if (node.Active)
                        return node;
                return null;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Delete || keyData == (Keys.Control | Keys.D))
            {
                bool delete = keyData == Keys.Delete;
                if (this._Selection.Count > 1)
                {
                    MultiNodeSelectionDelegate request = delete ? this.MultiDeleteRequest : this.MultiDuplicateRequest;
                    if (request != null)
                        request(new List<NodeControl>(this._Selection));
                }
                else if (this.ActiveNode != null)
                {
                    if (delete)
                        this.ActiveNode.RequestDelete();
                    else
                        this.ActiveNode.RequestDuplicate();
                }
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region Connections
        /// <summary> Draws a connection from the output pin to the input pin. </summary>
        public void AddConnection(NodePinControl Input, NodePinControl Output)
        {
            this._Connections[Input] = Output;
            this.Invalidate();
        }

        /// <summary> Stops drawing the connection that ends in the given input pin. </summary>
        public void RemoveConnection(NodePinControl Input)
        {
            this._Connections.Remove(Input);
            this.Invalidate();
        }

        /// <summary> Returns the pin's bounds in the view's client coordinates. </summary>
        private Rectangle BoundsInView(Control Pin)
        {
            Rectangle bounds = Pin.Bounds;
            for (Control parent = Pin.Parent; parent != null && parent != this; parent = parent.Parent)
                bounds.Offset(parent.Location);
            return bounds;
        }
        #endregion

        #region Painting
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            float scale = ZoomFactors[this._ZoomLevel];

            using (Pen connectionPen = new Pen(Color.LightGray, Math.Max(1.0f, 2.0f * scale)))
            {
                foreach (KeyValuePair<NodePinControl, NodePinControl> connection in this._Connections)
                {
                    // The line runs from the node's right edge at the output pin to its left edge at the input pin.
                    Rectangle output = this.BoundsInView(connection.Value);
                    Rectangle input = this.BoundsInView(connection.Key);
                    Point start = new Point(output.Right, output.Top + output.Height / 2);
                    Point end = new Point(input.Left, input.Top + input.Height / 2);
                    int bend = Math.Max((int)(40 * scale), Math.Abs(end.X - start.X) / 2);
                    g.DrawBezier(connectionPen, start, new Point(start.X + bend, start.Y), new Point(end.X - bend, end.Y), end);
                }
            }

            if (this.CommentRequested != null)
            {
                foreach (NodeControl node in this.NodeControls)
                {
                    string comment = this.CommentRequested(node);
                    if (string.IsNullOrEmpty(comment))
                        continue;
                    Size size = TextRenderer.MeasureText(comment, this.Font);
                    Rectangle frame = new Rectangle(node.Left, node.Top - size.Height - 4, Math.Max(size.Width + 4, node.Width), size.Height + 2);
                    g.FillRectangle(Brushes.LightYellow, frame);
                    g.DrawRectangle(Pens.Gray, frame);
                    TextRenderer.DrawText(g, comment, this.Font, new Point(frame.Left + 2, frame.Top + 1), Color.Black);
                }
            }

            if (this.PerformanceMetricsRequested != null)
            {
                string metrics = this.PerformanceMetricsRequested();
                if (!string.IsNullOrEmpty(metrics))
                    TextRenderer.DrawText(g, metrics, this.Font, new Point(4, 4), Color.White);
            }

            if (this._Selecting)
                using (Pen framePen = new Pen(Color.DeepSkyBlue) { DashStyle = DashStyle.Dash })
                    g.DrawRectangle(framePen, this._SelectionFrame);
        }
        #endregion

        #region Mouse: selection and panning
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.Focus();
            if (e.Button == MouseButtons.Left)
            {
                // A click on the empty canvas clears the selection and starts a selection frame.
                this.DeactivateAllNodes();
                if (this.SelectionChanged != null)
                    this.SelectionChanged(null);
                this._Selecting = true;
                this._SelectionStart = e.Location;
                this._SelectionFrame = new Rectangle(e.Location, Size.Empty);
            }
            else if (e.Button == MouseButtons.Middle)
            {
                this._Panning = true;
                this._PanOrigin = e.Location;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this._Selecting)
            {
                this._SelectionFrame = Rectangle.FromLTRB(Math.Min(this._SelectionStart.X, e.X), Math.Min(this._SelectionStart.Y, e.Y),
                    Math.Max(this._SelectionStart.X, e.X), Math.Max(this._SelectionStart.Y, e.Y));
                this.Invalidate();
            }
            else if (this._Panning)
            {
                this.ScrollBy(this._PanOrigin.X - e.X, this._PanOrigin.Y - e.Y);
                this._PanOrigin = e.Location;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this._Panning = false;
            if (!this._Selecting)
                return;
            this._Selecting = false;
            List<NodeControl> framed = new List<NodeControl>();
            foreach (NodeControl node in this.NodeControls)
                if (node.Bounds.IntersectsWith(this._SelectionFrame))
                    framed.Add(node);
            // A single framed node simply becomes the active one.
            if (framed.Count == 1)
                framed[0].Active = true;
            else
            {
                foreach (NodeControl node in framed)
                    node.Highlighted = true;
                this._Selection.AddRange(framed);
            }
            this.Invalidate();
        }

        /// <summary> Scrolls the view by the given amount of pixels. </summary>
        private void ScrollBy(int DeltaX, int DeltaY)
        {
            this.AutoScrollPosition = new Point(this.GetScrollPosition(ScrollBarDirection.SB_HORZ) + DeltaX,
                this.GetScrollPosition(ScrollBarDirection.SB_VERT) + DeltaY);
            this.Invalidate();
        }

        /// <summary> Reads a scroll bar's position from user32, or from WinForms where there is no user32 (Mono). </summary>
        private int GetScrollPosition(ScrollBarDirection Bar)
        {
            if (_NativeScrollInfo)
            {
                try
                {
                    SCROLLINFO info = new SCROLLINFO();
                    info.cbSize = (uint)Marshal.SizeOf(typeof(SCROLLINFO));
                    info.fMask = (uint)ScrollInfoMask.SIF_ALL;
                    if (GetScrollInfo(this.Handle, (int)Bar, ref info) != 0)
                        return info.nPos;
                }
                catch (DllNotFoundException)
                {
                    _NativeScrollInfo = false;
                }
                catch (EntryPointNotFoundException)
                {
                    _NativeScrollInfo = false;
                }
            }
            return Bar == ScrollBarDirection.SB_HORZ ? -this.AutoScrollPosition.X : -this.AutoScrollPosition.Y;
        }
        #endregion

        #region Drop of a new node
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            if (drgevent.Data.GetDataPresent(typeof(string)))
                drgevent.Effect = DragDropEffects.Copy;
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            if (drgevent.Data.GetDataPresent(typeof(string)))
                drgevent.Effect = DragDropEffects.Copy;
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            string type = drgevent.Data.GetData(typeof(string)) as string;
            if (type != null && this.AddNode != null)
                this.AddNode(new AddNodeEventArgs(type, this.PointToClient(new Point(drgevent.X, drgevent.Y))));
        }
        #endregion

        #region Zoom
        /// <summary> Zooms one level smaller or bigger, or back to the standard level. </summary>
        public void Zoom(ZoomMode Mode)
        {
            if (Mode == ZoomMode.reset)
                this.ZoomToLevel(StdZoomLevel);
            else if (Mode == ZoomMode.small)
                this.ZoomToLevel(this._ZoomLevel - 1);
            else
                this.ZoomToLevel(this._ZoomLevel + 1);
        }

        /// <summary> Zooms to the given level (as read from ZoomLevel); levels out of range are clamped. </summary>
        public void ZoomToLevel(int Level)
        {
            Level = Math.Max(0, Math.Min(ZoomFactors.Length - 1, Level));
            if (Level == this._ZoomLevel)
                return;
            this._ZoomLevel = Level;
            this.SuspendLayout();
            foreach (NodeControl node in this.NodeControls)
                this.ApplyCurrentScale(node);
            this.ResumeLayout();
            this.Invalidate();
        }

        /// <summary> Scales a node (size and location) to the current zoom level. </summary>
        public void ApplyCurrentScale(NodeControl Control)
        {
            Control.ScaleTo(ZoomFactors[this._ZoomLevel]);
        }

        public int ZoomLevel
        {
            get { return _ZoomLevel; }
        }

        public bool CanZoomIn
        {
            get { return _ZoomLevel < ZoomFactors.Length - 1; }
        }

        public bool CanZoomOut
        {
            get { return _ZoomLevel > 0; }
        }

        /// <summary> True while the view is zoomed away from the standard level, i.e. a reset changes something. </summary>
        public bool ZoomLevelStd
        {
            get { return _ZoomLevel != StdZoomLevel; }
        }
        #endregion
    }
}
