using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace NodeSystem.View
{
    /// <summary>
    /// Shows one node inside the NodeViewControl: a title bar, the input pins on the left, the output pins on
    /// the right and a preview area between them. It can be moved with the mouse (unless it is fixed) and its
    /// context menu asks for deletion, duplication and help.
    /// </summary>
    public class NodeControl : UserControl
    {
        #region Layout (at the standard zoom level)
        private const int TitleHeight = 18;
        private const int PinRowHeight = 16;
        private const int PinWidth = 17;
        private const int PinHeight = 12;
        private const int PreviewSize = 64;
        private const int Border = 4;
        private const int TextGap = 4;
        #endregion

        #region Members
        private string _Title;
        private bool _Active;
        private bool _Fixed;
        private bool _Highlighted;
        private float _Scale;
        private List<NodePinControl> _InputPins;
        private List<NodePinControl> _OutputPins;
        private Panel _Preview;
        private MenuItem _FixedMenuItem;
        private bool _Moving;
        private Point _MoveOrigin;
        #endregion

        #region Events
        /// <summary> Raised when the control becomes the active one. </summary>
        public event ActiveEvent Activation;
        public event DeleteEvent DeleteRequest;
        public event DuplicateEvent DuplicateRequest;
        public event HelpEvent HelpRequest;
        /// <summary> Raised when the user starts moving the node; the preview pauses meanwhile. </summary>
        public event BlockLivePreviewEvent BlockLivePreview;
        /// <summary> Raised when the user stops moving the node. </summary>
        public event ContinueLivePreviewEvent ContinueLivePreview;
        #endregion

        #region Constructor
        public NodeControl()
            : this("")
        {
        }

        /// <summary> Constructor. </summary>
        /// <param name="Title"> The text shown in the title bar (usually the node's type). </param>
        public NodeControl(string Title)
        {
            this._Title = Title;
            this._Scale = 1.0f;
            this._InputPins = new List<NodePinControl>();
            this._OutputPins = new List<NodePinControl>();

            this.SuspendLayout();
            this.BackColor = Color.FromArgb(45, 45, 48);
            this.ForeColor = Color.White;
            this.DoubleBuffered = true;
            this.Name = "NodeControl";

            this._Preview = new Panel();
            this._Preview.BackColor = Color.Black;
            this._Preview.MouseDown += new MouseEventHandler(this.Preview_MouseDown);
            this._Preview.MouseMove += new MouseEventHandler(this.Preview_MouseMove);
            this._Preview.MouseUp += new MouseEventHandler(this.Preview_MouseUp);
            this.Controls.Add(this._Preview);

            this.ContextMenu = new System.Windows.Forms.ContextMenu();
            this.ContextMenu.MenuItems.Add(new MenuItem("Delete", new EventHandler(this.ContextMenu_Delete)));
            this.ContextMenu.MenuItems.Add(new MenuItem("Duplicate", new EventHandler(this.ContextMenu_Duplicate)));
            this._FixedMenuItem = new MenuItem("Fixed", new EventHandler(this.ContextMenu_Fixed));
            this.ContextMenu.MenuItems.Add(this._FixedMenuItem);
            this.ContextMenu.MenuItems.Add(new MenuItem("Help", new EventHandler(this.ContextMenu_Help)));

            this.LayoutNode();
            this.ResumeLayout(false);
        }
        #endregion

        #region Pins
        /// <summary> Adds a pin on the left (input) side. </summary>
        public void AddInputPin(NodePinControl Pin)
        {
            this._InputPins.Add(Pin);
            this.Controls.Add(Pin);
            this.LayoutNode();
        }

        /// <summary> Adds a pin on the right (output) side. </summary>
        public void AddOutputPin(NodePinControl Pin)
        {
            this._OutputPins.Add(Pin);
            this.Controls.Add(Pin);
            this.LayoutNode();
        }

        /// <summary>
        /// Places title, pins and preview for the current scale. Sizes are worked out at the standard zoom
        /// level and scaled from there, so zooming in and out again does not drift.
        /// </summary>
        private void LayoutNode()
        {
            int leftText = this.MaxTitleWidth(this._InputPins);
            int rightText = this.MaxTitleWidth(this._OutputPins);
            int rows = Math.Max(this._InputPins.Count, this._OutputPins.Count);
            int width = Math.Max(TextRenderer.MeasureText(this._Title ?? "", this.Font).Width + 2 * Border,
                2 * (Border + PinWidth) + leftText + rightText + PreviewSize);
            int height = TitleHeight + Math.Max(rows * PinRowHeight, PreviewSize) + 2 * Border;

            this.Size = new Size(this.Scaled(width), this.Scaled(height));
            for (int i = 0; i < this._InputPins.Count; i++)
                this._InputPins[i].Bounds = this.ScaledRectangle(Border, this.PinTop(i), PinWidth, PinHeight);
            for (int i = 0; i < this._OutputPins.Count; i++)
                this._OutputPins[i].Bounds = this.ScaledRectangle(width - Border - PinWidth, this.PinTop(i), PinWidth, PinHeight);
            this._Preview.Bounds = this.ScaledRectangle(Border + PinWidth + leftText, TitleHeight + Border, PreviewSize, PreviewSize);
            this.Invalidate();
        }

        private int PinTop(int Row)
        {
            return TitleHeight + Border + Row * PinRowHeight + (PinRowHeight - PinHeight) / 2;
        }

        private int MaxTitleWidth(List<NodePinControl> Pins)
        {
            int max = 0;
            foreach (NodePinControl pin in Pins)
                if (!string.IsNullOrEmpty(pin.Title))
                    max = Math.Max(max, TextRenderer.MeasureText(pin.Title, this.Font).Width + TextGap);
            return max;
        }

        private int Scaled(int Value)
        {
            return (int)Math.Round(Value * this._Scale);
        }

        private Rectangle ScaledRectangle(int X, int Y, int Width, int Height)
        {
            return new Rectangle(this.Scaled(X), this.Scaled(Y), this.Scaled(Width), this.Scaled(Height));
        }

        /// <summary> Sets the zoom factor of the node; its location is scaled along. </summary>
        internal void ScaleTo(float Factor)
        {
            float ratio = Factor / this._Scale;
            this.Location = new Point((int)Math.Round(this.Left * ratio), (int)Math.Round(this.Top * ratio));
            this._Scale = Factor;
            this.LayoutNode();
        }
        #endregion

        #region Painting
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Color titleColor = this._Active ? Color.FromArgb(230, 120, 20) : Color.FromArgb(80, 80, 85);
            using (Brush titleBrush = new SolidBrush(titleColor))
                g.FillRectangle(titleBrush, 0, 0, this.Width, this.Scaled(TitleHeight));
            using (Font font = new Font(this.Font.FontFamily, Math.Max(1.0f, this.Font.Size * this._Scale)))
            {
                TextRenderer.DrawText(g, this._Title, font, new Rectangle(0, 0, this.Width, this.Scaled(TitleHeight)), this.ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                foreach (NodePinControl pin in this._InputPins)
                    TextRenderer.DrawText(g, pin.Title, font, new Point(pin.Right + this.Scaled(TextGap / 2), pin.Top), this.ForeColor);
                foreach (NodePinControl pin in this._OutputPins)
                {
                    if (string.IsNullOrEmpty(pin.Title))
                        continue;
                    Size size = TextRenderer.MeasureText(pin.Title, font);
                    TextRenderer.DrawText(g, pin.Title, font, new Point(pin.Left - size.Width - this.Scaled(TextGap / 2), pin.Top), this.ForeColor);
                }
            }
            // Active nodes and nodes of a multi-selection get a highlighted frame.
            Color frameColor = this._Active ? Color.Orange : (this._Highlighted ? Color.DeepSkyBlue : Color.Black);
            using (Pen framePen = new Pen(frameColor, this._Active || this._Highlighted ? 2 : 1))
                g.DrawRectangle(framePen, 0, 0, this.Width - 1, this.Height - 1);
        }
        #endregion

        #region Mouse handling
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.Focus();
            this.Active = true;
            if (e.Button == MouseButtons.Left && !this._Fixed)
            {
                this._Moving = true;
                this._MoveOrigin = e.Location;
                if (this.BlockLivePreview != null)
                    this.BlockLivePreview(this);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!this._Moving)
                return;
            this.Location = new Point(this.Left + e.X - this._MoveOrigin.X, this.Top + e.Y - this._MoveOrigin.Y);
            // The connections are drawn by the view, so it has to repaint them.
            if (this.Parent != null)
                this.Parent.Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!this._Moving)
                return;
            this._Moving = false;
            if (this.ContinueLivePreview != null)
                this.ContinueLivePreview(this);
        }

        // The preview covers the middle of the node, so it hands the mouse on to move and select the node.
        private MouseEventArgs ToNode(MouseEventArgs e)
        {
            return new MouseEventArgs(e.Button, e.Clicks, e.X + this._Preview.Left, e.Y + this._Preview.Top, e.Delta);
        }

        private void Preview_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(this.ToNode(e));
        }

        private void Preview_MouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(this.ToNode(e));
        }

        private void Preview_MouseUp(object sender, MouseEventArgs e)
        {
            this.OnMouseUp(this.ToNode(e));
        }
        #endregion

        #region Requests
        private void ContextMenu_Delete(object sender, EventArgs e)
        {
            this.RequestDelete();
        }

        private void ContextMenu_Duplicate(object sender, EventArgs e)
        {
            this.RequestDuplicate();
        }

        private void ContextMenu_Fixed(object sender, EventArgs e)
        {
            this.Fixed = !this.Fixed;
        }

        private void ContextMenu_Help(object sender, EventArgs e)
        {
            if (this.HelpRequest != null)
                this.HelpRequest(this);
        }

        internal void RequestDelete()
        {
            if (this.DeleteRequest != null)
                this.DeleteRequest(this);
        }

        internal void RequestDuplicate()
        {
            if (this.DuplicateRequest != null)
                this.DuplicateRequest(this);
        }
        #endregion

        #region Properties
        /// <summary> The active (selected) node; becoming active raises Activation. </summary>
        public bool Active
        {
            get { return _Active; }
            set
            {
                if (_Active == value)
                    return;
                _Active = value;
                this.Invalidate();
                if (_Active && this.Activation != null)
                    this.Activation(this);
            }
        }

        /// <summary> A fixed node can't be moved with the mouse. </summary>
        public bool Fixed
        {
            get { return _Fixed; }
            set
            {
                _Fixed = value;
                _FixedMenuItem.Checked = value;
            }
        }

        /// <summary> Marks the node as part of the view's multi-selection. </summary>
        internal bool Highlighted
        {
            get { return _Highlighted; }
            set
            {
                _Highlighted = value;
                this.Invalidate();
            }
        }

        /// <summary> Window handle of the preview area, to render the node's preview into. </summary>
        public IntPtr PreviewHandle
        {
            get { return _Preview.Handle; }
        }
        #endregion
    }
}
