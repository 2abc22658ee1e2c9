/*
 * Event data carrying one pin control, stored by the constructor and exposed only through a
 * read-only property.
 */
using System;

namespace NodeSystem.View
{
    public class BreakConnectionEventArgs : EventArgs
    {
        private NodePinControl _Issuer;
        public BreakConnectionEventArgs(NodePinControl Issuer)
        {
            _Issuer = Issuer;
        }

        public NodePinControl Issuer { get { return _Issuer; } }
    }
}
