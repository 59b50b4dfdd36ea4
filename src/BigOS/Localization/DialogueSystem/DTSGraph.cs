// A dialogue graph: a level's conversation, or a collection of texts (labels, interlocutors, skills, cards).
using System.Collections.Generic;
using System.Linq;
using XNode;

namespace BigOS.Localization.DialogueSystem
{
    public class DTSGraph : NodeGraph
    {
        /// <summary>
        /// This flattens the nodes of each graph in dtsGraphs, in list order, so it finds nothing
        /// until DialogueCore has filled dtsGraphs.
        /// </summary>
        public static List<T> GatherFromAllGraphs<T>(DialogueCore core) where T : Node
        {
            return core.dtsGraphs.SelectMany(graph => graph.GetAllNodesOfType<T>()).ToList();
        }

        public List<T> GetAllNodesOfType<T>() where T : Node
        {
            // OfType also matches subclasses, so asking for DialogueNode returns Starts, messages,
            // answers and branches together.
            return nodes.OfType<T>().ToList();
        }

        public DialogueLabel GetLabel(int index)
        {
            // Gives null when no label has that index, and the first in node order when several
            // do.
            return GetAllNodesOfType<DialogueLabel>().FirstOrDefault(label => label.index == index);
        }

        public List<DialogueLabel> GetLabels()
        {
            return GetAllNodesOfType<DialogueLabel>().OrderBy(label => label.index).ToList();
        }

        public Summary GetSummary()
        {
            return GetAllNodesOfType<Summary>().FirstOrDefault();
        }

        public Start GetStart()
        {
            return GetAllNodesOfType<Start>().FirstOrDefault();
        }

        public List<Start> GetStarts()
        {
            return GetAllNodesOfType<Start>();
        }

        /// <summary>The names of the InterlocutorData nodes, by index.</summary>
        public List<string> GetInterlocutorNamesList()
        {
            // List position can differ from index when indices have gaps. For example, indices 0,
            // 2 and 5 end up at positions 0, 1 and 2.
            return GetAllNodesOfType<InterlocutorData>().OrderBy(data => data.index).Select(data => data.name).ToList();
        }

        /// <summary>The messages as the conversation shows them: following each Start, every branch in connection
        /// order, depth first; then any message no Start reaches.</summary>
        public List<MonoMessage> GatherMonoMessagesForDiagnostics()
        {
            List<MonoMessage> messages = new List<MonoMessage>();
            // One seen set is shared by all Starts, so a message reached from two Starts is listed
            // once, where it is first reached.
            HashSet<Node> seen = new HashSet<Node>();
            foreach (Start start in GetStarts()) Gather(start, seen, messages);
            // Messages no Start reaches are added at the end, in node order.
            messages.AddRange(GetAllNodesOfType<MonoMessage>().Where(message => !seen.Contains(message)));
            return messages;
        }

        private static void Gather(Node node, HashSet<Node> seen, List<MonoMessage> messages)
        {
            // HashSet.Add returns false for a node already visited, which stops loops in the
            // graph.
            if (!seen.Add(node)) return;
            if (node is MonoMessage) messages.Add((MonoMessage)node);
            // An If has `exit` as well as its two branches, so branches linked to `exit` come
            // before `exitTrue`, which comes before `exitFalse`.
            foreach (string portName in new[] { "exit", "exitTrue", "exitFalse" })
            {
                NodePort port = node.GetOutputPort(portName);
                if (port == null) continue;
                foreach (NodePort connection in port.GetConnections())
                {
                    if (connection.node is DialogueNode) Gather(connection.node, seen, messages);
                }
            }
        }
    }
}
