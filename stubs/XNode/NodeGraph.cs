// Stands in for xNode's NodeGraph: a graph asset holding its nodes.
using System.Collections.Generic;
using UnityEngine;

namespace XNode
{
    public abstract class NodeGraph : ScriptableObject
    {
        public List<Node> nodes = new List<Node>();

        public T AddNode<T>() where T : Node
        {
            Node.graphHotfix = this;
            T node = CreateInstance<T>();
            node.graph = this;
            nodes.Add(node);
            return node;
        }
    }
}
