/*
 * Provides the concrete controller the node-system tests drive. It builds nodes with pins and type
 * rules from a type name, gives them plain view controls, and opens a shown form so the view has
 * real window handles. Saving, loading and the creation and removal hooks do nothing, so tests see
 * only the base controller's behaviour.
 */
using System.Windows.Forms;
using NodeSystem.Controller;
using NodeSystem.Model;
using NodeSystem.RuleSystem;
using NodeSystem.View;

namespace NodeSystem.Tests
{
    /// <summary>
    /// The node types of the tests: "Constant" (output Out: float), "Add" (inputs A, B and output Out, all
    /// float or all float4), "Vector" (input In: float4, at most one per graph).
    /// </summary>
    internal class TestController : Controller.Controller
    {
        public TestController(Graph Graph, NodeViewControl NodeView) : base(Graph, NodeView) { }

        /// <summary>
        /// Reads the arguments as pairs of pin name and type, one condition per pair; an odd count
        /// makes the read of ForValue[i + 1] fail.
        /// </summary>
        internal static Rule MakeRule(params string[] ForValue)
        {
            Rule rule = new Rule();
            for (int i = 0; i < ForValue.Length; i += 2)
                rule.AddCondition(new RuleCondition(ForValue[i], ForValue[i + 1], ""));
            return rule;
        }

        internal static Node MakeNode(string Type)
        {
            // Each node gets its own rule set. Several rules, as in Add, are alternatives, and
            // every pin in one rule takes that rule's type together.
            RuleSet rules = new RuleSet();
            Node node = new Node(rules);
            node.Type = Type;
            switch (Type)
            {
                case "Constant":
                    rules.AddRule(MakeRule("Out", "float"));
                    node.AddPin(new NodePin("Out", false));
                    break;
                case "Add":
                    rules.AddRule(MakeRule("A", "float", "B", "float", "Out", "float"));
                    rules.AddRule(MakeRule("A", "float4", "B", "float4", "Out", "float4"));
                    // True marks an input pin and false an output, as the pin names show.
                    node.AddPin(new NodePin("A", true));
                    node.AddPin(new NodePin("B", true));
                    node.AddPin(new NodePin("Out", false));
                    break;
                case "Negate":
                    // Negate works like a one-input Add: In and Out are both float or both float4.
                    rules.AddRule(MakeRule("In", "float", "Out", "float"));
                    rules.AddRule(MakeRule("In", "float4", "Out", "float4"));
                    node.AddPin(new NodePin("In", true));
                    node.AddPin(new NodePin("Out", false));
                    break;
                case "Vector":
                    rules.AddRule(MakeRule("In", "float4"));
                    node.AddPin(new NodePin("In", true));
                    node.MaxInstances = 1;
                    break;
                default:
                    // An unknown type name gives null instead of a node.
                    return null;
            }
            return node;
        }

        public override Node CreateNode(string Type) { return MakeNode(Type); }
        public override NodeControl CreateNodeControl(string Type) { return new NodeControl(Type); }
        public override NodePinControl CreateNodePinControl(string Type, string PinName) { return new NodePinControl(PinName, PinName); }
        public override void SaveToFile(string FileName) { }
        public override void LoadFromFile(string FileName) { }
        public override bool OverrideConnectionValidity(NodePin First, NodePin Second) { return false; }
        public override void OnNodeCreated(Node Node, NodeControl NodeControl) { }
        public override void OnNodeRemoval(Node Node, NodeControl NodeControl) { }

        public NodePinControl PinControl(Node Node, string PinName)
        {
            // Returns the control the base controller created for the named pin; the pin must
            // exist and already have a control.
            return _PinToControlMapping[Node.Pins.Find(p => p.Name == PinName)];
        }

        /// <summary> A view in a shown form and its controller. </summary>
        internal static TestController Open(out Form Form)
        {
            Form = new Form();
            Form.Size = new System.Drawing.Size(800, 600);
            NodeViewControl view = new NodeViewControl();
            view.Dock = DockStyle.Fill;
            Form.Controls.Add(view);
            // The form is shown and pending messages are handled before the controller is made, so
            // the view has its handle and size when nodes are added.
            Form.Show();
            Application.DoEvents();
            return new TestController(new Graph(), view);
        }

        internal Graph Graph { get { return _Graph; } }
    }
}
