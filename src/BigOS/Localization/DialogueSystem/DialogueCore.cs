// Holds every dialogue graph of the game, and finds graphs and messages in them.
using System.Collections.Generic;
using System.Linq;
using Medicine;
using UnityEngine;

namespace BigOS.Localization.DialogueSystem
{
    [Register.Single, DefaultExecutionOrder(-1)]
    public class DialogueCore : MonoBehaviour
    {
        /// <summary>The graphs the scene gives; GenerateDialoguesFromGraph loads them into dtsGraphs.</summary>
        public List<DTSGraph> sourceGraphs = new List<DTSGraph>();
        public List<DTSGraph> dtsGraphs = new List<DTSGraph>();
        public DTSGraph interlocutorsGraph;

        void Awake()
        {
            GenerateDialoguesFromGraph();
        }

        void OnEnable()
        {
            RuntimeHelpers.Singleton<DialogueCore>.RegisterInstance(this);
        }

        void OnDisable()
        {
            RuntimeHelpers.Singleton<DialogueCore>.UnregisterInstance(this);
        }

        public void GenerateDialoguesFromGraph()
        {
            dtsGraphs.Clear();
            dtsGraphs.AddRange(sourceGraphs.Where(graph => graph != null).Distinct());
        }

        /// <summary>The conversation graphs (those with a Start node), as a new list.</summary>
        public List<DTSGraph> GetJustDialogues()
        {
            return dtsGraphs.Where(graph => graph.GetStarts().Count > 0).ToList();
        }

        public DTSGraph GetGraphWithThisName(string graphName)
        {
            return dtsGraphs.FirstOrDefault(graph => graph.name == graphName);
        }

        public MonoMessage GetMonoMessage(string signature)
        {
            return dtsGraphs.SelectMany(graph => graph.GetAllNodesOfType<MonoMessage>())
                .FirstOrDefault(message => message.GetIDS() == signature);
        }
    }
}
