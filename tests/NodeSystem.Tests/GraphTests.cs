/*
 * Tests for the node graph. Each test builds its own Graph of Nodes whose NodePins are registered
 * on both their node and the graph, then checks how pins connect, in what order connections are
 * kept, how they are looked up and removed, which connections are refused, which events a
 * reconnection raises, and how Touch spreads downstream. No state is shared between tests.
 */
using System.Collections.Generic;
using NodeSystem.Model;
using NodeSystem.RuleSystem;
using NUnit.Framework;

namespace NodeSystem.Tests
{
    [TestFixture]
    public class GraphTests
    {
        static Node NewNode()
        {
            return new Node(new RuleSet());
        }

        /// <summary>
        /// The valid types are added before the pin is registered on its node and then on the
        /// graph. Every test that connects pins creates them through this helper, so each pin is
        /// known to the graph.
        /// </summary>
        static NodePin Pin(Graph graph, Node node, string name, bool isInput, params string[] types)
        {
            NodePin pin = new NodePin(name, isInput);
            foreach (string type in types)
                pin.AddValidType(type);
            node.AddPin(pin);
            graph.AddPin(pin);
            return pin;
        }

        [Test]
        public void BuildsAndQueriesATypedGraph()
        {
            Graph graph = new Graph();
            Node source = NewNode();
            Node sink = NewNode();
            graph.AddNode(source);
            graph.AddNode(sink);
            NodePin output = Pin(graph, source, "Value", false, "float");
            NodePin a = Pin(graph, sink, "X", true, "float", "float4");
            NodePin b = Pin(graph, sink, "Y", true, "float");

            // The two calls pass the input pin first and then the output pin first. The assertions
            // that follow expect both connections to be keyed by their input pin whichever order
            // was used, and ConnectionsInOrder to keep creation order: b, then a.
            Assert.IsTrue(graph.ConnectPins(b, output));
            Assert.IsTrue(graph.ConnectPins(output, a));
            Assert.AreSame(b, graph.ConnectionsInOrder[0].Key);
            Assert.AreSame(a, graph.ConnectionsInOrder[1].Key);
            Assert.AreSame(output, graph.Connections[a]);
            Assert.AreSame(a, graph.GetPinByGUID(a.GUID));
            Assert.AreSame(sink, graph.GetNodeByGUID(sink.GUID));
            // One output may feed several inputs, while Connections maps each input to a single
            // output.
            CollectionAssert.AreEquivalent(new[] { a, b }, graph.GetInputPinsByOutputPin(output));

            // After b is removed one entry remains (a from output); RemoveConnectionFrom then
            // drops every connection fed by output, so both collections must be empty.
            graph.RemoveConnectionTo(b);
            Assert.AreEqual(1, graph.ConnectionsInOrder.Count);
            Assert.IsFalse(graph.PinsConnected(b, output));
            graph.RemoveConnectionFrom(output);
            Assert.AreEqual(0, graph.Connections.Count);
            Assert.AreEqual(0, graph.ConnectionsInOrder.Count);
        }

        [Test]
        public void ACopiedPinKeepsItsOwnValidTypes()
        {
            NodePin original = new NodePin("In", true);
            original.AddValidType("float");
            // The copy starts with the original's types ("float"). The adds that follow check that
            // the two lists then grow independently.
            NodePin copy = new NodePin(original);
            copy.AddValidType("float4");
            original.AddValidType("float2");

            Assert.That(original.ValidTypes, Is.EqualTo(new[] { "float", "float2" }));
            Assert.That(copy.ValidTypes, Is.EqualTo(new[] { "float", "float4" }));
        }

        [Test]
        public void RefusesConnectionsOfOneDirectionDuplicatesAndForeignTypes()
        {
            Graph graph = new Graph();
            Node node = NewNode();
            NodePin output = Pin(graph, node, "O", false, "float");
            NodePin otherOutput = Pin(graph, node, "P", false, "float");
            NodePin input = Pin(graph, node, "I", true, "float");
            NodePin vectorInput = Pin(graph, node, "V", true, "float4");

            Assert.IsFalse(graph.ConnectPins(output, otherOutput), "two outputs");
            Assert.IsFalse(graph.ConnectPins(vectorInput, output), "no common type");
            Assert.IsTrue(graph.ConnectPins(input, output));
            // The reversed order of an existing pair counts as a duplicate, so the count stays at
            // 1.
            Assert.IsFalse(graph.ConnectPins(output, input), "already connected");
            Assert.AreEqual(1, graph.ConnectionsInOrder.Count);
        }

        [Test]
        public void ReconnectingAnInputBreaksItsOldConnectionInOneMassUpdate()
        {
            Graph graph = new Graph();
            Node node = NewNode();
            NodePin first = Pin(graph, node, "O1", false, "float");
            NodePin second = Pin(graph, node, "O2", false, "float");
            NodePin input = Pin(graph, node, "I", true, "float");
            graph.ConnectPins(input, first);

            // The handlers are attached after the first connection, so only the reconnection is
            // recorded. The expected sequence has the old link break before the new one is made,
            // both inside one begin/end bracket.
            List<string> events = new List<string>();
            graph.BeginMassUpdateEvent += () => events.Add("begin");
            graph.EndMassUpdateEvent += () => events.Add("end");
            graph.PinsConnectionBroke += e => events.Add("broke " + e.Output.Name + "->" + e.Input.Name);
            graph.PinsConnectMade += e => events.Add("made " + e.Output.Name + "->" + e.Input.Name);
            Assert.IsTrue(graph.ConnectPins(second, input));

            CollectionAssert.AreEqual(new[] { "begin", "broke O1->I", "made O2->I", "end" }, events);
            Assert.AreSame(second, graph.Connections[input]);
        }

        [Test]
        public void TouchIsPassedToEveryNodeDownstreamAndEndsInALoop()
        {
            Graph graph = new Graph();
            Node first = NewNode();
            Node second = NewNode();
            Node third = NewNode();
            Node unconnected = NewNode();
            foreach (Node node in new[] { first, second, third, unconnected })
            {
                graph.AddNode(node);
                // Touched is reset after AddNode, so the asserts see only what Touch sets.
                node.Touched = false;
            }
            NodePin output = Pin(graph, first, "O", false, "float");
            Assert.IsTrue(graph.ConnectPins(output, Pin(graph, second, "I", true, "float")));
            Assert.IsTrue(graph.ConnectPins(output, Pin(graph, third, "I", true, "float")));
            // Third's output feeds back into first, closing the loop first→third→first. The test
            // expects Touch to stop there, and the unconnected node to stay untouched.
            Assert.IsTrue(graph.ConnectPins(Pin(graph, third, "O", false, "float"), Pin(graph, first, "I", true, "float")));

            first.Touch();

            Assert.IsTrue(first.Touched);
            Assert.IsTrue(second.Touched);
            Assert.IsTrue(third.Touched);
            Assert.IsFalse(unconnected.Touched);
        }
    }
}
