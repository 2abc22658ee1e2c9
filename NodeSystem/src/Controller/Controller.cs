using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;

using NodeSystem.View;
using NodeSystem.Model;

namespace NodeSystem.Controller
{
    /// <summary> The Controller class will control a Graph and it's corresponding NodeViewControl. It will do all the important 'gluing' between the model and the view (beside the viewcontrol itself).
    /// Node creation and deletion will be handled by it, as well as reacting to changes made on it by the view, so it can keep the model up to date.
    /// The Controller is an abstract class, interface specific functions that can't be handled on a general way (on NodeSystem level) will be marked as abstract and have to be overridden
    /// in a derived class.
    /// </summary>
    public abstract class Controller
    {
        #region Members
        /// <summary> The Graph instance. </summary>
        protected Graph _Graph;
        /// <summary> The ViewControl. </summary>
        protected NodeViewControl _NodeView;
        /// <summary> Mapping from NodePin to NodePinControl. </summary>
        protected Dictionary<NodePin, NodePinControl> _PinToControlMapping;
        /// <summary> Mapping from Node to NodeControl. </summary>
        protected Dictionary<Node, NodeControl> _NodeToControlMapping;
        #endregion
        #region Constructor & Destructor
        /// <summary> Constructor. </summary>
        /// <param name="Graph"> The Graph-instance we want to control. </param>
        /// <param name="NodeView"> The corresponding NodeViewControl. </param>
        public Controller(Graph Graph, NodeViewControl NodeView)
        {
            // Both are dereferenced unconditionally below and in every handler, so a missing one
            // is rejected here rather than failing later inside an event.
            if (Graph == null || NodeView == null)
                throw new NotSupportedException("The controller needs a valid Graph and NodeViewControl to operate!");
            _PinToControlMapping = new Dictionary<NodePin, NodePinControl>();
            _NodeToControlMapping = new Dictionary<Node, NodeControl>();
            _Graph = Graph;
            _NodeView = NodeView;
            _NodeView.AddNode += new AddNodeEvent(NodeView_AddNode);
            _Graph.PinsConnectMade += new PinsConnected(Graph_PinsConnectMade);
            _Graph.PinsConnectionBroke += new PinsDisconnected(Graph_PinsConnectionBroke);
        }
        /// <summary> Destructor. </summary>
        ~Controller()
        {
            // Detaches every handler attached in AddNode and the constructor, so that pin
            // controls, the view and the graph stop holding delegates into this instance.
            foreach (NodePinControl npc in _PinToControlMapping.Values)
            {
                npc.NodePinControlConnect -= new NodePinControlConnectEvent(NodePinControlConnect);
                npc.BreakConnection -= new BreakConnectionEvent(npc_BreakConnection);
            }
            _Graph.PinsConnectMade -= new PinsConnected(Graph_PinsConnectMade);
            _Graph.PinsConnectionBroke -= new PinsDisconnected(Graph_PinsConnectionBroke);
            _NodeView.AddNode -= new AddNodeEvent(NodeView_AddNode);
        }
        #endregion
        #region Abstract functions - these are defined in the actual implementation.
        /// <summary> Creates an instance of a Node. </summary>
        /// <param name="Type"> Type of the Node (Name). </param>
        /// <returns> The Node. </returns>
        public abstract Node CreateNode(String Type);
        /// <summary> Creates an instance of a NodeControl. </summary>
        /// <param name="Type"> Type of the NodeControl (Name). </param>
        /// <returns> The NodeControl. </returns>
        public abstract NodeControl CreateNodeControl(String Type);
        /// <summary> Creates an instance of a NodePinControl. </summary>
        /// <param name="Type">The type of the Node this NodePin sits in.</param>
        /// <param name="PinName"> Name of the NodePin. </param>
        /// <returns> The NodePinControl. </returns>
        public abstract NodePinControl CreateNodePinControl(String Type, String PinName);
        /// <summary> Stores the Controller's current situation into a file. Usually will be NodeSystem.Graph's Save().</summary>
        /// <param name="FileName">The file to save in.</param>
        public abstract void SaveToFile(string FileName);
        /// <summary> Loads the Controller's Graph from the given FileName.</summary>
        /// <param name="FileName">The file to load.</param>
        public abstract void LoadFromFile(string FileName);
        /// <summary> Will be called before a new connection is about to be made, so you'll get the chance to double check.</summary>
        /// <param name="First">One NodePin.</param>
        /// <param name="Second">The other NodePin.</param>
        /// <returns>If you return true, the process will continue, else it won't be connected!</returns>
        public abstract bool OverrideConnectionValidity(NodePin First, NodePin Second);
        /// <summary> Will be called after a new Node got initialized/added (and added to the view).</summary>
        /// <param name="Node">NodeSystem.Model.Node</param>
        /// <param name="NodeControl">NodeSystem.View.NodeControl</param>
        public abstract void OnNodeCreated(Node Node, NodeControl NodeControl);
        /// <summary> Will be called after a Node gets removed (just before removal!).</summary>
        /// <param name="Node">NodeSystem.Model.Node</param>
        /// <param name="NodeControl">NodeSystem.View.NodeControl</param>
        public abstract void OnNodeRemoval(Node Node, NodeControl NodeControl);
        #endregion
        #region Properties
        /// <summary> Getter for the NodeViewControl.</summary>
        public NodeViewControl NodeView { get { return _NodeView; } }
        #endregion
        #region Node Creation/Destruction
        /// <summary> Deactivates all Nodes inside the View.</summary>
        protected void DeactivateAllNodesInView()
        {
            _NodeView.DeactivateAllNodes();
        }
        void NodeView_AddNode(AddNodeEventArgs e)
        {
            AddNode(e.Type, e.Position);
        }
        void Graph_PinsConnectionBroke(PinConnectionEvent e)
        {
            // Only the input pin's control is passed, so the view is expected to track each
            // connection by its input side.
            _NodeView.RemoveConnection(_PinToControlMapping[e.Input]);
            _NodeView.Invalidate();
            // A disconnected input carries no type any more, but the output keeps its type while
            // it still feeds other inputs.
            e.Input.CurrentType = "";
            if (!_Graph.IsPinConnected(e.Output))
                e.Output.CurrentType = "";
            // Valid types are recomputed for both owning nodes, since clearing CurrentType can
            // widen what their other pins accept.
            _Graph.UpdateValidTypesForNode(e.Input.Owner);
            _Graph.UpdateValidTypesForNode(e.Output.Owner);
        }
        void Graph_PinsConnectMade(PinConnectionEvent e)
        {
            _NodeView.AddConnection(_PinToControlMapping[e.Input], _PinToControlMapping[e.Output]);
            _NodeView.Invalidate();
            // The input adopts the output's type only if that type is in its ValidTypes; otherwise
            // it keeps its previous CurrentType.
            if (e.Input.ValidTypes.Contains(e.Output.CurrentType))
                e.Input.CurrentType = e.Output.CurrentType;
            // Start checking stuff. This queue will conatin all nodes again that need to be re-checked for valid types.
            Queue<Node> BlackList = new Queue<Node>();
            // Breadth-first walk downstream from the input's node. Nodes are processed in the
            // order they are dequeued, so the order in which their types are recomputed follows
            // the connection chain.
            Queue<Node> CheckQueue = new Queue<Node>();
            CheckQueue.Enqueue(e.Input.Owner);
            while (CheckQueue.Count > 0)
            {
                Node WorkSubject = CheckQueue.Dequeue();
                // Every visited node is recorded here and updated only after the walk ends, so the
                // recomputation sees the whole affected set at once.
                BlackList.Enqueue(WorkSubject);
                foreach (NodePin OutputPin in WorkSubject.Pins.Where(x => !x.IsInput))
                {
                    // Connections maps input pin to output pin, so the keys whose value is this
                    // output are the inputs it feeds.
                    IEnumerable<NodePin> affectedPins = _Graph.Connections.Where(pair => pair.Value == OutputPin).Select(pair => pair.Key);
                    foreach (NodePin InputPin in affectedPins)
                    {
                        Node EnqueueThis = InputPin.Owner;
                        IEnumerable<NodePin> Out = EnqueueThis.Pins.Where(x => !x.IsInput);
                        // A downstream node is only followed while it still has an untyped output.
                        // Nodes whose outputs are all typed stop the walk there. There is no
                        // visited check, so a cycle of untyped nodes would keep enqueueing.
                        if (Out.Any(x => x.CurrentType == ""))
                            CheckQueue.Enqueue(EnqueueThis);
                    }
                }
            }
            while (BlackList.Count > 0)
                _Graph.UpdateValidTypesForNode(BlackList.Dequeue());
        }
        /// <summary>
        /// Keeps at most one NodeControl active and raises the sender above the others.
        /// </summary>
        private void NodeControl_Activation(NodeControl sender)
        {
            // Deactivate all other NodeControls.
            foreach (NodeControl NC in _NodeToControlMapping.Values)
                if (NC != sender)
                    NC.Active = false;
            if (sender != null)
                sender.BringToFront();
        }
        private void NodeControl_DeleteRequest(NodeControl sender)
        {
            if (sender == null)
                return;
            // Only the active node is deleted, so a delete request from a control that is not
            // selected has no effect.
            if (sender.Active)
                RemoveNode(GetNodeByNodeControl(sender));
        }
        /// <summary> Adds a Node of the given Type and injects a NodeControl into the visual environment.</summary>
        /// <param name="Type">The Type of the Node.</param>
        /// <param name="Position">Where will be the new NodeControl located within the NodeViewControl?</param>
        /// <returns>Reference to the new Node.</returns>
        public Node AddNode(string Type, Point Position)
        {
            return AddNode(Type, Position, Guid.Empty, null);
        } 
        /// <summary> Adds a Node of the given Type and injects a NodeControl into the visual environment.</summary>
        /// <param name="Node">The created Node responsible to carry that data.</param>
        /// <param name="Type">The Type of the Node.</param>
        /// <param name="Position">Where will be the new NodeControl located within the NodeViewControl?</param>
        /// <param name="NodeReplaceGUID">The GUID to be used for that Node.</param>
        /// <param name="PinsReplaceGUIDs">A list containing the Name and the GUID the replacement NodePin should use.</param>
        /// <returns>Reference to the new Node.</returns>
        public Node AddNode(Node Node, string Type, Point Position, Guid NodeReplaceGUID, Dictionary<string, Guid> PinsReplaceGUIDs)
        {
            Node n = Node;
            // -1 means unlimited. Otherwise, for example with MaxInstances 1 and one node of this
            // Type already in the graph, the count is 1 >= 1 and nothing is added.
            if (n != null && n.MaxInstances != -1)
            {
                int instcount = 0;
                foreach (Node tempnode in _Graph.Nodes)
                    if (tempnode.Type == Type)
                        instcount++;
                // Returns null silently. The message box below is only for creation failures.
                if (instcount >= n.MaxInstances)
                {
                    n = null;
                    return null;
                }
            }
            NodeControl nc = CreateNodeControl(Type);
            // CreateNode or CreateNodeControl may return null for a Type the concrete controller
            // does not know.
            if (n == null || nc == null)
            {
                MessageBox.Show("Creation of Node or NodeControl failed..\nPerhaps this was an unsupported Node type?");
                return null;
            }
            #region Pin handling
            // Pins are registered and given their owner before the GUID overrides and the type
            // update, so UpdateValidTypesForNode can see them.
            foreach (NodePin np in n.Pins)
            {
                _Graph.AddPin(np); // Adding pins must be done manually and before the graph build checks (see below), else in and out conenctions won't be recognized.
                np.Owner = n;
            }
            #endregion
            // Guid.Empty means keep the generated GUID. A non-empty one lets a loaded graph
            // restore its identities.
            if (NodeReplaceGUID != Guid.Empty)
                n.OverrideGUID(NodeReplaceGUID);
            // Only pins whose Name is a key are overridden; the others keep their own GUIDs.
            if (PinsReplaceGUIDs != null)
                foreach (NodePin np in n.Pins)
                    if (PinsReplaceGUIDs.ContainsKey(np.Name))
                        np.OverrideGUID(PinsReplaceGUIDs[np.Name]);
            _Graph.UpdateValidTypesForNode(n);
            #region Pin handling
            foreach (NodePin np in n.Pins)
            {
                // CreateNodePinControl is expected to return non-null here; npc is used without a
                // check.
                NodePinControl npc = CreateNodePinControl(Type, np.Name);
                npc.InputPin = np.IsInput;
                if (np.IsInput)
                    nc.AddInputPin(npc);
                else
                    nc.AddOutputPin(npc);
                // Each pin must map to exactly one control. Add throws if the same pin instance is
                // added twice.
                _PinToControlMapping.Add(np, npc);
                npc.NodePinControlConnect += new NodePinControlConnectEvent(NodePinControlConnect);
                npc.BreakConnection += new BreakConnectionEvent(npc_BreakConnection);
            }
            #endregion
            #region NodeControl handling
            _NodeToControlMapping.Add(n, nc);
            nc.Activation += new ActiveEvent(NodeControl_Activation);
            nc.DeleteRequest += new DeleteEvent(NodeControl_DeleteRequest);
            nc.Location = Position;
            _NodeView.Controls.Add(nc);
            _NodeView.Refresh();
            #endregion
            // The node enters the graph only after its controls are wired and visible in the view,
            // and before OnNodeCreated runs, so the hook sees a fully registered node.
            _Graph.AddNode(n);
            OnNodeCreated(n, nc);
            nc.Visible = true;
            nc.Active = true;

            // Tag gives view code a direct path back to the Node without a reverse lookup in the
            // mapping.
            nc.Tag = n; // NodeControls store a reference to their corresponding Node.
            return n;
        }
        /// <summary> Adds a Node of the given Type and injects a NodeControl into the visual environment.</summary>
        /// <param name="Type">The Type of the Node.</param>
        /// <param name="Position">Where will be the new NodeControl located within the NodeViewControl?</param>
        /// <param name="NodeReplaceGUID">The GUID to be used for that Node.</param>
        /// <param name="PinsReplaceGUIDs">A list containing the Name and the GUID the replacement NodePin should use.</param>
        /// <returns>Reference to the new Node.</returns>
        public Node AddNode(string Type, Point Position, Guid NodeReplaceGUID, Dictionary<string, Guid> PinsReplaceGUIDs)
        {
            // Creating the instance for the Node, the NodeControl and the NodePinControl.
            Node n = CreateNode(Type);
            return AddNode(n, Type, Position, NodeReplaceGUID, PinsReplaceGUIDs);
        }
        /// <summary> Removes a NodeControl and the corresponding Node (using the Guid as reference) </summary>
        /// <param name="GUID">GUID of the Node.</param>
        public void RemoveNode(System.Guid GUID)
        {
            Node n = _Graph.GetNodeByGUID(GUID);
            RemoveNode(n);
        }
        /// <summary> Removes a NodeControl and the corresponding Node. </summary>
        /// <param name="ToRemove">The Node to be removed.</param>
        public void RemoveNode(Node ToRemove)
        {
            if (ToRemove == null)
                return;

            // Batches the graph's updates during removal. StopMassUpdate at the end must always be
            // reached, because the indexer lookup below throws for a node this controller does not
            // know.
            _Graph.StartMassUpdate();
            NodeControl nc = _NodeToControlMapping[ToRemove];
            // Called before anything is detached, so the hook can still use the node, its pins and
            // its control.
            OnNodeRemoval(ToRemove, nc);
            // Pins are copied first, then unsubscribed, because the second loop clears each pin's
            // Owner and removes it from the graph.
            List<NodePin> temp = new List<NodePin>();
            foreach (NodePin np in ToRemove.Pins)
            {
                _PinToControlMapping[np].NodePinControlConnect -= new NodePinControlConnectEvent(NodePinControlConnect);
                _PinToControlMapping[np].BreakConnection -= new BreakConnectionEvent(npc_BreakConnection);
                temp.Add(np);
            }
            nc.Activation -= new ActiveEvent(NodeControl_Activation);
            nc.DeleteRequest -= new DeleteEvent(NodeControl_DeleteRequest);
            _NodeToControlMapping.Remove(ToRemove);
            foreach (NodePin np in temp)
            {
                // Connections run from input to output, so an input has at most one connection to
                // remove, while an output may feed many inputs.
                if (np.IsInput)
                    _Graph.RemoveConnectionTo(np);
                else
                    _Graph.RemoveConnectionFrom(np);
                // Each pin's control entry is removed after its connection is broken, because the
                // PinsConnectionBroke handler raised by the graph reads
                // _PinToControlMapping[e.Input].
                _PinToControlMapping.Remove(np);
                np.Owner = null;
                _Graph.RemovePin(np);
            }
            _Graph.RemoveNode(ToRemove);
            _NodeView.Controls.Remove(nc);
            nc.Dispose();
            _Graph.StopMassUpdate();
        }
        /// <summary> Resets the Graph.. The Environment will be cleared.</summary>
        public void New()
        {
            // Keys are copied first because RemoveNode changes _NodeToControlMapping, and
            // enumerating a dictionary while it is modified throws.
            List<Node> remove = new List<Node>();
            foreach (Node n in _NodeToControlMapping.Keys)
                remove.Add(n);
            foreach (Node n in remove)
                RemoveNode(n);
        }
        #endregion
        #region Connection handling
        void npc_BreakConnection(BreakConnectionEventArgs e)
        {
            // A null issuer, or a control that no longer maps to a pin, is ignored.
            if (e.Issuer == null)
                return;
            NodePin np = GetNodePinByNodePinControl(e.Issuer);
            if (np == null)
                return;
            if (np.IsInput)
                _Graph.RemoveConnectionTo(np);
            else
                _Graph.RemoveConnectionFrom(np);
        }
        /// <summary> Event gets fired, when two NodePinControls should be connected (by dragging with the mouse). </summary>
        /// <param name="e">Holds information about the both connected NodePinControls. </param>
        public void NodePinControlConnect(NodePinControlConnectEventArgs e)
        {
            ConnectPins(e.First, e.Second);
        }
        /// <summary> Connects PC1 and PC2 within the Model.</summary>
        public void ConnectPins(NodePinControl PC1, NodePinControl PC2)
        {
            ConnectPins(GetNodePinByNodePinControl(PC1), GetNodePinByNodePinControl(PC2));
        }
        /// <summary> Connects first and second within the Model.</summary>
        public void ConnectPins(NodePin first, NodePin second)
        {
            // A pin control with no mapped pin gives a null here. In that case the user is warned
            // instead of an exception being thrown. For a real pair, the subclass's validity check
            // is passed on to the graph.
            if (first != null && second != null)
                _Graph.ConnectPins(first, second, OverrideConnectionValidity(first, second));
            else
                MessageBox.Show("Could not connect '" + ((first == null ? "null" : (first.Name == null ? "[unnamed]" : first.Name))) + "' with '" + ((second == null ? "null" : (second.Name == null ? "[unnamed]" : second.Name))) + "'. Please reassign manually!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        #endregion
        #region Getter
        /// <summary> Returns the Node that is controlled by the given NodeControl. </summary>
        public Node GetNodeByNodeControl(NodeControl NC)
        {
            // This is a linear search by value, because the dictionary is keyed by Node.
            foreach (Node n in _NodeToControlMapping.Keys)
                if (_NodeToControlMapping[n] == NC)
                    return n;
            return null;
        }
        /// <summary> Returns the NodePin that represents the given NodePinControl. </summary>
        public NodePin GetNodePinByNodePinControl(NodePinControl NPC)
        {
            // This is a linear search over all pins, because the dictionary is keyed by NodePin.
            foreach (NodePin np in _PinToControlMapping.Keys)
                if (_PinToControlMapping[np] == NPC)
                    return np;
            return null;
        }
        /// <summary> Returns the NodeControl that controls the given Node. </summary>
        public NodeControl GetNodeControlByNode(Node N)
        {
            return _NodeToControlMapping.ContainsKey(N) ? _NodeToControlMapping[N] : null;
        }
        #endregion
    }
}
