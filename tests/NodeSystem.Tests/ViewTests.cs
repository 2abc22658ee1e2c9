/*
 * Drives the node view as a user would, by calling its protected input handlers through
 * reflection, and checks the resulting graph and controls. It covers connecting by drag, breaking
 * a connection, dropping a node type, selection and deletion, frame selection with keyboard
 * commands, middle-button scrolling and zoom. Pending messages are processed after each simulated
 * event so follow-up work runs before the assertions.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using NodeSystem.Model;
using NodeSystem.View;
using NUnit.Framework;

namespace NodeSystem.Tests
{
    [TestFixture]
    public class ViewTests
    {
        Form _Form;
        TestController _Controller;
        NodeViewControl _View;

        [SetUp]
        public void SetUp()
        {
            _Controller = TestController.Open(out _Form);
            _View = _Controller.NodeView;
        }

        [TearDown]
        public void TearDown()
        {
            _Form.Dispose();
        }

        /// <summary> Calls one of the control's protected event methods, as WinForms does. </summary>
        static void Raise(Control control, string method, object args)
        {
            // The lookup uses the exact argument type, so it finds the handler overload for that
            // args class, protected or public.
            MethodInfo info = control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { args.GetType() }, null);
            info.Invoke(control, new[] { args });
            Application.DoEvents();
        }

        /// <summary> Drags the one pin onto the other; returns the effect the target offered. </summary>
        static DragDropEffects Drag(NodePinControl from, NodePinControl to)
        {
            // The data carries the source pin control itself. Link is the only allowed effect and
            // the effect starts as None, so it stays None unless drag enter accepts.
            DragEventArgs args = new DragEventArgs(new DataObject(from), 0, 0, 0, DragDropEffects.Link, DragDropEffects.None);
            Raise(to, "OnDragEnter", args);
            // Drop is sent only when drag enter offered an effect, as WinForms does.
            if (args.Effect != DragDropEffects.None)
                Raise(to, "OnDragDrop", args);
            return args.Effect;
        }

        static void Click(Control control, MouseButtons button, int x, int y, int toX, int toY)
        {
            // With equal start and end points this is a plain click; otherwise it is a drag to the
            // end point.
            Raise(control, "OnMouseDown", new MouseEventArgs(button, 1, x, y, 0));
            Raise(control, "OnMouseMove", new MouseEventArgs(button, 0, toX, toY, 0));
            Raise(control, "OnMouseUp", new MouseEventArgs(button, 1, toX, toY, 0));
        }

        [Test]
        public void DraggingFromPinToPinConnects()
        {
            Node constant = _Controller.AddNode("Constant", new Point(10, 10));
            Node add = _Controller.AddNode("Add", new Point(250, 10));
            NodePinControl output = _Controller.PinControl(constant, "Out");
            NodePinControl input = _Controller.PinControl(add, "A");

            Assert.AreEqual(DragDropEffects.None, Drag(output, _Controller.PinControl(add, "Out")), "output onto output");
            Assert.AreEqual(DragDropEffects.Link, Drag(output, input));

            // Pins keep the order they were added in, so Add's A is Pins[0] and Out is Pins[2].
            Assert.IsTrue(_Controller.Graph.PinsConnected(constant.Pins[0], add.Pins[0]));
            Assert.AreEqual("float", add.Pins[2].CurrentType);
        }

        [Test]
        public void BreakConnectionOnAPinDisconnects()
        {
            Node constant = _Controller.AddNode("Constant", new Point(10, 10));
            Node negate = _Controller.AddNode("Negate", new Point(250, 10));
            NodePinControl input = _Controller.PinControl(negate, "In");
            // This drag goes from input to output, the reverse of the test above, and still makes
            // one connection.
            Drag(input, _Controller.PinControl(constant, "Out"));
            Assert.AreEqual(1, _Controller.Graph.Connections.Count);

            // The first pin menu item breaks the connection, which also sends Negate's Out
            // (Pins[1]) back to undecided.
            input.ContextMenu.MenuItems[0].PerformClick();

            Assert.AreEqual(0, _Controller.Graph.Connections.Count);
            Assert.AreEqual("", negate.Pins[1].CurrentType);
        }

        [Test]
        public void DroppingANodeTypeAddsTheNodeWhereItIsDropped()
        {
            // DragEventArgs carries screen coordinates, so the client point is converted first;
            // the node must land at that same client point.
            Point screen = _View.PointToScreen(new Point(120, 80));
            DragEventArgs args = new DragEventArgs(new DataObject("Add"), 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.None);
            Raise(_View, "OnDragEnter", args);
            Assert.AreEqual(DragDropEffects.Copy, args.Effect);
            Raise(_View, "OnDragDrop", args);

            Assert.AreEqual(1, _Controller.Graph.Nodes.Count);
            Assert.AreEqual("Add", _Controller.Graph.Nodes[0].Type);
            NodeControl control = _Controller.GetNodeControlByNode(_Controller.Graph.Nodes[0]);
            Assert.AreEqual(new Point(120, 80), control.Location);
            // The node control holds one child besides its pin controls.
            Assert.AreEqual(3, control.Controls.Count - 1, "three pins beside the preview");
        }

        [Test]
        public void SelectingActivatesOneNodeAndDeleteRemovesIt()
        {
            Node constant = _Controller.AddNode("Constant", new Point(10, 10));
            Node add = _Controller.AddNode("Add", new Point(250, 10));
            Drag(_Controller.PinControl(constant, "Out"), _Controller.PinControl(add, "A"));
            NodeControl constantControl = _Controller.GetNodeControlByNode(constant);
            NodeControl addControl = _Controller.GetNodeControlByNode(add);
            List<NodeControl> selected = new List<NodeControl>();
            _View.SelectionChanged += c => selected.Add(c);

            Click(constantControl, MouseButtons.Left, 5, 5, 5, 5);
            Assert.IsTrue(constantControl.Active);
            Assert.IsFalse(addControl.Active);
            // A click on empty view space clears the selection, which is reported as null.
            Click(_View, MouseButtons.Left, 600, 400, 600, 400);
            Assert.IsFalse(constantControl.Active);
            CollectionAssert.AreEqual(new[] { constantControl, null }, selected);

            // A request from a node that is not active deletes nothing.
            constantControl.ContextMenu.MenuItems[0].PerformClick();
            Assert.AreEqual(2, _Controller.Graph.Nodes.Count);
            // A right click makes the node active, so the same item now deletes it along with its
            // connection and its control.
            Click(constantControl, MouseButtons.Right, 5, 5, 5, 5);
            constantControl.ContextMenu.MenuItems[0].PerformClick();

            CollectionAssert.AreEqual(new[] { add }, _Controller.Graph.Nodes);
            Assert.AreEqual(0, _Controller.Graph.Connections.Count);
            Assert.IsFalse(_View.Controls.Contains(constantControl));
        }

        [Test]
        public void AFrameSelectsSeveralNodesForDeleteAndDuplicate()
        {
            NodeControl first = _Controller.GetNodeControlByNode(_Controller.AddNode("Constant", new Point(10, 10)));
            NodeControl second = _Controller.GetNodeControlByNode(_Controller.AddNode("Add", new Point(250, 10)));
            _Controller.AddNode("Add", new Point(250, 300));
            List<NodeControl> deleted = null, duplicated = null;
            _View.MultiDeleteRequest += nodes => deleted = nodes;
            _View.MultiDuplicateRequest += nodes => duplicated = nodes;

            // The frame from (0, 0) to (400, 50) encloses the two nodes at y = 10 but not the one
            // at y = 300.
            Click(_View, MouseButtons.Left, 0, 0, 400, 50);
            Message message = new Message();
            // ProcessCmdKey is protected and is called by reflection; the argument array is reused
            // with only the key swapped.
            object[] keys = new object[] { message, Keys.Control | Keys.D };
            typeof(NodeViewControl).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_View, keys);
            keys[1] = Keys.Delete;
            typeof(NodeViewControl).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_View, keys);

            // The handlers only record what they are given, so both requests report the same two
            // framed nodes.
            CollectionAssert.AreEquivalent(new[] { first, second }, duplicated);
            CollectionAssert.AreEquivalent(new[] { first, second }, deleted);
        }

        [Test]
        public void DraggingWithTheMiddleButtonScrollsTheView()
        {
            _View.AutoScroll = true;
            _View.AutoScrollMinSize = new Size(3000, 2000);
            Application.DoEvents();

            Click(_View, MouseButtons.Middle, 300, 300, 200, 250);

            // The mouse moved 100 left and 50 up. WinForms reports AutoScrollPosition as negative,
            // so the view scrolled by exactly those amounts.
            Assert.AreEqual(new Point(-100, -50), _View.AutoScrollPosition);
        }

        [Test]
        public void ZoomingScalesTheNodesAndResetRestoresThem()
        {
            NodeControl control = _Controller.GetNodeControlByNode(_Controller.AddNode("Add", new Point(100, 60)));
            Rectangle standard = control.Bounds;

            _View.Zoom(NodeViewControl.ZoomMode.small);
            _View.Zoom(NodeViewControl.ZoomMode.small);
            // Two small steps halve the position from (100, 60) to (50, 30) and shrink the
            // control.
            Assert.AreEqual(new Point(50, 30), control.Location);
            Assert.Less(control.Width, standard.Width);
            Assert.IsTrue(_View.ZoomLevelStd);
            for (int i = 0; i < 10; i++)
                _View.Zoom(NodeViewControl.ZoomMode.big);
            // After ten big steps the view can zoom in no further.
            Assert.IsFalse(_View.CanZoomIn);
            Assert.Greater(control.Width, standard.Width);

            _View.Zoom(NodeViewControl.ZoomMode.reset);
            // Reset restores the exact bounds from before zooming.
            Assert.AreEqual(standard, control.Bounds);
            Assert.IsFalse(_View.ZoomLevelStd);
        }
    }
}
