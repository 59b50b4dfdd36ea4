// Stands in for xNode's NodePort: a node's connection point, connected both ways, connections kept in order.
using System.Collections.Generic;

namespace XNode
{
    public class NodePort
    {
        private readonly List<NodePort> connections = new List<NodePort>();

        public NodePort(string fieldName, Node node, bool isInput)
        {
            this.fieldName = fieldName;
            this.node = node;
            IsInput = isInput;
        }

        public string fieldName { get; private set; }
        public Node node { get; private set; }
        public bool IsInput { get; private set; }
        public bool IsOutput { get { return !IsInput; } }
        public int ConnectionCount { get { return connections.Count; } }
        public bool IsConnected { get { return connections.Count > 0; } }
        public NodePort Connection { get { return connections.Count > 0 ? connections[0] : null; } }

        public void Connect(NodePort port)
        {
            if (port == null || port == this || connections.Contains(port)) return;
            connections.Add(port);
            port.connections.Add(this);
        }

        public List<NodePort> GetConnections()
        {
            return new List<NodePort>(connections);
        }
    }
}
