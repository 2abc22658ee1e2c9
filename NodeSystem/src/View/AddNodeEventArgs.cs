using System;
using System.Drawing;

namespace NodeSystem.View
{
    /// <summary>
    /// Event data for a node dropped onto the view: the type (name) of the node and where it goes.
    /// </summary>
    public class AddNodeEventArgs : EventArgs
    {
        private string _Type;
        private Point _Position;
        public AddNodeEventArgs(string Type, Point Position)
        {
            _Type = Type;
            _Position = Position;
        }
        public string Type { get { return _Type; } }
        public Point Position { get { return _Position; } }
    }
}
