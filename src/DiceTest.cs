using System.Collections.Generic;
using BigOS.Localization.DialogueSystem;
using UnityEngine;

[XNode.Node.NodeTint(171, 62, 29)]

public class DiceTest : If
{
    public int difficulty = 10;
    public int paramType;
    
    /// <summary>
    /// Dice outcomes are chosen through GetTestOutcomeNode, so the usual condition path is never
    /// expected to run.
    /// </summary>
    public override bool IsConditionMet()
    {
        Debug.LogError("This should not happen ever");
        return false;
    }
    
    public DialogueNode GetTestOutcomeNode(bool success)
    {
        XNode.NodePort nodeExitPort;
        if (success)
        {
            nodeExitPort = GetOutputPort("exitTrue");
        }
        else
        {
            nodeExitPort = GetOutputPort("exitFalse");
        }
        
        //Get all exit Nodes connected to the relevant port
        List<XNode.NodePort> connections = nodeExitPort.GetConnections();

        //If this node is the end node, log an error...
        if (!nodeExitPort.IsConnected)
        {
            Debug.LogError("Dice node leads to nowhere!");
            return null;
        }

        //mark this node as processed (for endNode reaching tracing)
        ProcessPotentialThroughNode(connections[0].node as DialogueNode);

        return connections[0].node as DialogueNode;
    }
}
