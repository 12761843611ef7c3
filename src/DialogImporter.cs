/*
 * Turns a dialog editor's JSON export into DialogNode objects keyed by node name. It walks the
 * nodes array inside the first top-level entry and picks a node class from each node's node_type.
 * It stores each node under its node_name. DialogSystem.StartDialog imports once for each dialog,
 * then follows nextNode names through the result, beginning at its START node.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the dialog editor's JSON export into nodes by name.
/// </summary>
public class DialogImporter
{
    /// <summary>
    /// These are public and writable, so changing one changes the key that every later Import
    /// reads.
    /// </summary>
    public static string nodes = "nodes";
    public static string nodeType = "node_type";
    public static string nodeName = "node_name";
    public static string next = "next";
    public static string text = "text";
    public static string lang = "ENG";
    public static string character = "character";
    public static string choices = "choices";
    public static string possibilities = "possibilities";
    public static string branches = "branches";
    public static string chance = "chance_1";

    public static Dictionary<string, DialogNode> Import(TextAsset file)
    {
        Dictionary<string, DialogNode> dialog = new Dictionary<string, DialogNode>();

        foreach (JSONObject node in new JSONObject(file.text)[0][nodes].list)
        {
            string nextNode = node[next]?.str;
            DialogNode dialogNode;

            switch (node[nodeType].str)
            {
                case "start":
                    dialogNode = new DialogNode(nextNode, DialogNode.NodeType.START);
                    break;
                case "show_message":
                    string speaker = node[character][0].str;
                    string line = node[text][lang].str;
                    // A message with a choices key becomes a ChoiceNode, which takes its exits
                    // from those choices rather than from next.
                    dialogNode = node[choices] == null ? new TextBoxNode(nextNode, speaker, line) : new ChoiceNode(speaker, line, node[choices]);
                    break;
                case "random_branch":
                    dialogNode = new RandomNode((int)node[possibilities].n, node[branches]);
                    break;
                case "chance_branch":
                    // This builds the same class as random_branch; the two cases are told apart
                    // only by the order of the constructor arguments.
                    dialogNode = new RandomNode(node[branches], (int)node[chance].n);
                    break;
                case "execute":
                    // "index,Class,Method": the index into the interactables handed to the dialog.
                    string[] call = node[text].str.Split(',');
                    // int.Parse throws on an index that is not a number, and text with fewer than
                    // three comma-separated parts throws an index error.
                    dialogNode = new CodeNode(nextNode, int.Parse(call[0]), call[1], call[2]);
                    break;
                default:
                    dialogNode = new DialogNode(nextNode);
                    break;
            }

            // If a node name repeats, the node read last replaces the earlier one.
            dialog[node[nodeName].str] = dialogNode;
        }

        return dialog;
    }
}
