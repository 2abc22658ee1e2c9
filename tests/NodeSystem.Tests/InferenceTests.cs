/*
 * Checks how connecting and disconnecting pins spreads types from node to node through each node's
 * rules, and that a node type's instance limit holds. Each test gets a fresh shown form and
 * controller, and the form is disposed afterwards.
 */
using System.Drawing;
using System.Windows.Forms;
using NodeSystem.Model;
using NUnit.Framework;

namespace NodeSystem.Tests
{
    [TestFixture]
    public class InferenceTests
    {
        Form _Form;
        TestController _Controller;

        [SetUp]
        public void SetUp()
        {
            _Controller = TestController.Open(out _Form);
        }

        [TearDown]
        public void TearDown()
        {
            _Form.Dispose();
        }

        /// <summary>
        /// Returns null if the node has no pin of that name.
        /// </summary>
        static NodePin Pin(Node node, string name)
        {
            return node.Pins.Find(p => p.Name == name);
        }

        [Test]
        public void ConnectingInfersTheTypesThroughAChainOfNodes()
        {
            Node constant = _Controller.AddNode("Constant", new Point(10, 10));
            Node first = _Controller.AddNode("Add", new Point(200, 10));
            Node second = _Controller.AddNode("Add", new Point(400, 10));
            // Unconnected, a pin allows every type its rules name, while Constant's single rule
            // already fixes its output.
            CollectionAssert.AreEqual(new[] { "float", "float4" }, Pin(first, "Out").ValidTypes);
            Assert.AreEqual("float", Pin(constant, "Out").CurrentType);

            _Controller.ConnectPins(Pin(first, "Out"), Pin(second, "A"));
            // Connecting two undecided pins decides nothing, so the second node stays at the empty
            // type.
            Assert.AreEqual("", Pin(second, "Out").CurrentType);
            _Controller.ConnectPins(Pin(constant, "Out"), Pin(first, "A"));

            // Once A is float, only the all-float rule fits, so B narrows, Out becomes float, and
            // the type carries over the earlier connection into the second node.
            Assert.AreEqual("float", Pin(first, "A").CurrentType);
            CollectionAssert.AreEqual(new[] { "float" }, Pin(first, "B").ValidTypes);
            Assert.AreEqual("float", Pin(first, "Out").CurrentType);
            Assert.AreEqual("float", Pin(second, "A").CurrentType);
            Assert.AreEqual("float", Pin(second, "Out").CurrentType);
        }

        [Test]
        public void RemovingAConnectionInfersAgain()
        {
            Node constant = _Controller.AddNode("Constant", new Point(10, 10));
            Node negate = _Controller.AddNode("Negate", new Point(200, 10));
            _Controller.ConnectPins(Pin(constant, "Out"), Pin(negate, "In"));
            CollectionAssert.AreEqual(new[] { "float" }, Pin(negate, "Out").ValidTypes);

            _Controller.Graph.RemoveConnectionTo(Pin(negate, "In"));

            // Without its input, Negate's pins go back to undecided with both rules allowed, while
            // Constant keeps its self-fixed type.
            Assert.AreEqual("", Pin(negate, "In").CurrentType);
            Assert.AreEqual("", Pin(negate, "Out").CurrentType);
            CollectionAssert.AreEqual(new[] { "float", "float4" }, Pin(negate, "Out").ValidTypes);
            Assert.AreEqual("float", Pin(constant, "Out").CurrentType);
        }

        [Test]
        public void AddNodeKeepsToMaxInstances()
        {
            Assert.IsNotNull(_Controller.AddNode("Vector", new Point(10, 10)));
            // The second Vector is refused with null and adds neither a node nor its pin.
            Assert.IsNull(_Controller.AddNode("Vector", new Point(10, 100)));
            Assert.AreEqual(1, _Controller.Graph.Nodes.Count);
            Assert.AreEqual(1, _Controller.Graph.Pins.Count);
        }
    }
}
