/*
 * A WinForms control for one connection pin, linked to other pins by drag and drop. A left mouse
 * press starts a Link drag that carries the pin itself. A pin under the cursor accepts it only
 * when its InputPin flag differs from the dragged pin's. A drop raises NodePinControlConnect with
 * the dragged pin and the target pin. DragAndDrop reports the drag starting (false) and ending
 * (true). A "Break Connection" context menu item, enabled through HasConnection, raises
 * BreakConnection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NodeSystem.View
{
    public class NodePinControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private string _Title;
        private bool _InputPin;
        private ToolTip _Tip;
        public event NodePinControlConnectEvent NodePinControlConnect;
        public event BreakConnectionEvent BreakConnection;
        public event DragAndDropEvent DragAndDrop;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // NodePinControl
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.BackColor = Color.FromArgb(
                (int)((byte)(60)),
                (int)((byte)(60)),
                (int)((byte)(60)));
            this.DoubleBuffered = true;
            this.Name = "NodePinControl";
            this.Size = new System.Drawing.Size(17, 12);
            this.ResumeLayout(false);
        }

        public NodePinControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Builds the tooltip and a one-item context menu. Only this constructor creates the menu
        /// that HasConnection and the Break Connection handler rely on.
        /// </summary>
        public NodePinControl(string Title, string ToolTip)
        {
            this.InitializeComponent();

            this._Title = Title;
            this._Tip = new System.Windows.Forms.ToolTip();
            this._Tip.ShowAlways = true;
            this._Tip.SetToolTip(this, ToolTip);
            this._Tip.InitialDelay = 200;
            this._Tip.ReshowDelay = 300;

            this.ContextMenu = new System.Windows.Forms.ContextMenu();
            this.ContextMenu.MenuItems.Add(new System.Windows.Forms.MenuItem("Break Connection"));
            this.ContextMenu.MenuItems[0].Click += new EventHandler(this.ContextMenu_BreakConnection);
            // Disabled until a caller reports a connection through HasConnection(true).
            this.ContextMenu.MenuItems[0].Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The tooltip is created directly rather than through components, so it has to be
            // disposed separately here.
            if (disposing && _Tip != null)
            {
                _Tip.Dispose();
            }
            base.Dispose(disposing);
        }

        private void ContextMenu_BreakConnection(object sender, EventArgs e)
        {
            // Passes this pin so listeners know which pin's connection to remove.
            if (this.BreakConnection != null)
            {
                this.BreakConnection(new BreakConnectionEventArgs(this));
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (this.DragAndDrop != null)
                {
                    // False signals that a drag is starting. DoDragDrop below blocks until the
                    // drag ends.
                    this.DragAndDrop(this, false);
                }
                DragDropEffects _Result = this.DoDragDrop(this, DragDropEffects.Link);
                // A successful drop raises DragAndDrop(true) from the target pin's OnDragDrop, so
                // the source pin reports true itself only when the drag is cancelled or refused.
                if (_Result == DragDropEffects.None && this.DragAndDrop != null)
                {
                    this.DragAndDrop(this, true);
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnDragEnter(System.Windows.Forms.DragEventArgs drgevent)
        {
            if (drgevent.Data.GetDataPresent(typeof(NodePinControl)))
            {
                NodePinControl _Data = (NodePinControl)drgevent.Data.GetData(typeof(NodePinControl));
                // A pin dropped onto itself is refused.
                if (_Data == null || _Data == this)
                {
                    drgevent.Effect = DragDropEffects.None;
                    return;
                }
                // An output pin (false) over an input pin (true) gets Link. Two input pins, or two
                // output pins, get None, and no drop happens.
                if (this.InputPin != _Data.InputPin)
                {
                    drgevent.Effect = DragDropEffects.Link;
                }
                else
                {
                    drgevent.Effect = DragDropEffects.None;
                }
            }
            base.OnDragEnter(drgevent);
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // Raised by the target pin, so handlers may receive either the source or the target
            // pin as sender.
            if (this.DragAndDrop != null)
            {
                this.DragAndDrop(this, true);
            }
            try
            {
                NodePinControl _Data = (NodePinControl)drgevent.Data.GetData(typeof(NodePinControl));
                if (_Data == null)
                {
                    return;
                }
                if (this.NodePinControlConnect != null)
                {
                    // The dragged pin comes first and this pin, the drop target, second.
                    this.NodePinControlConnect(new NodePinControlConnectEventArgs(_Data, this));
                }
            }
            catch (Exception) { }

            base.OnDragDrop(drgevent);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// 是否生成连接
        /// </summary>
        /// <param name="HasConnection"></param>
        public void HasConnection(bool HasConnection)
        {
            // Enables or disables the Break Connection item. It depends on the context menu
            // created by the two-argument constructor.
            this.ContextMenu.MenuItems[0].Enabled = HasConnection;
        }

        public string Title
        {
            get { return _Title; }
        }

        /// <summary>
        /// The direction flag compared in OnDragEnter. It is false unless set, so pins count as
        /// outputs by default.
        /// </summary>
        public bool InputPin
        {
            get { return _InputPin; }
            set
            {
                _InputPin = value;
            }
        }
    }
}
