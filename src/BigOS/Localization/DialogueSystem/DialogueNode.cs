// A node of a conversation graph: entered through `enter`, left through `exit`; Thru nodes on the way are passed through.
using System;
using System.Collections.Generic;
using XNode;

namespace BigOS.Localization.DialogueSystem
{
    /// <summary>The value type of a port field: it only marks the field as a connection point.</summary>
    [Serializable]
    public class Empty
    {
    }

    public abstract class DialogueNode : Node
    {
        [Input] public Empty enter;
        [Output] public Empty exit;

        // The move the conversation is making: from a node, through Thru nodes, onto the next node (null = the end).
        // Its Thru nodes run once, when the conversation is found standing on the next node (that node is asked
        // what follows it), or at once when the move ends the conversation. Asking the same node again for the
        // same move (a look-ahead) changes nothing; a different move replaces one that was never taken.
        private static DialogueNode passFrom, passTo;
        private static List<Thru> passThrus = new List<Thru>();
        private static bool passDone;

        public virtual DialogueNode GetNextDialogueNode()
        {
            return Pass("exit");
        }

        public DialogueNode GetPreviousDialogueNode()
        {
            NodePort connection = GetInputPort("enter").Connection;
            return connection == null ? null : connection.node as DialogueNode;
        }

        /// <summary>The Answer nodes this node leads into (through Thru nodes), in connection order.</summary>
        public List<Answer> GetAllAnswers()
        {
            List<Answer> answers = new List<Answer>();
            CollectAnswers(this, answers);
            return answers;
        }

        public virtual void JustMadeADuplicate()
        {
        }

        /// <summary>The conversation is at this node and goes on to <paramref name="node"/> (a dice outcome):
        /// the move that led onto this node is carried out.</summary>
        protected void ProcessPotentialThroughNode(DialogueNode node)
        {
            Arrive();
        }

        protected DialogueNode Pass(string portName)
        {
            Arrive();
            List<Thru> thrus = new List<Thru>();
            DialogueNode next = Follow(portName, thrus);
            if (passFrom != this || passTo != next)
            {
                passFrom = this;
                passTo = next;
                passThrus = thrus;
                passDone = false;
            }
            if (next == null) CarryOut();
            return next;
        }

        // The first node on that port, looking through Thru nodes (collected in order); no side effects.
        private DialogueNode Follow(string portName, List<Thru> thrus)
        {
            NodePort port = GetOutputPort(portName);
            NodePort connection = port == null ? null : port.Connection;
            DialogueNode next = connection == null ? null : connection.node as DialogueNode;
            Thru thru = next as Thru;
            if (thru == null) return next;
            thrus.Add(thru);
            return thru.Follow("exit", thrus);
        }

        private void Arrive()
        {
            if (passTo == this) CarryOut();
        }

        private static void CarryOut()
        {
            if (passDone) return;
            passDone = true;
            foreach (Thru thru in passThrus) thru.PerformTask();
        }

        private static void CollectAnswers(DialogueNode from, List<Answer> answers)
        {
            foreach (NodePort connection in from.GetOutputPort("exit").GetConnections())
            {
                if (connection.node is Thru) CollectAnswers((Thru)connection.node, answers);
                else if (connection.node is Answer) answers.Add((Answer)connection.node);
            }
        }
    }
}
