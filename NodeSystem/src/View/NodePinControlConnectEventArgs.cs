/*
 * Event data pairing two pin controls; the constructor keeps argument order, so First and Second
 * return its first and second parameters, read-only afterward.
 */
using System;

namespace NodeSystem.View
{
    public class NodePinControlConnectEventArgs : EventArgs
    {
        private NodePinControl _First;
        private NodePinControl _Second;
        public NodePinControlConnectEventArgs(NodePinControl First, NodePinControl Second)
        {
            _First = First;
            _Second = Second;
        }
        public NodePinControl First { get { return _First; } }
        public NodePinControl Second { get { return _Second; } }
    }
}
