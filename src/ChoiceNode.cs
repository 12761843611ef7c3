/*
 * Builds a choice node whose options come from a JSON list, each kept as a text node holding its
 * own next id, so a chosen option index maps straight to that option's next id.
 */
using System.Collections.Generic;

public class ChoiceNode : TextBoxNode
{
    public List<TextBoxNode> choices = new List<TextBoxNode>();

    public ChoiceNode(string character, string text, JSONObject choiceList, DialogNode.NodeType type = NodeType.CHOICE) : base(null, character, text, type)
    {
        foreach(JSONObject choice in choiceList.list)
        {
            choices.Add(new TextBoxNode(choice[DialogImporter.next].str, null, choice[DialogImporter.text][DialogImporter.lang].str, NodeType.NULL));
        }
    }

    public string GetNextBasedOnChoice(int choice)
    {
        return choices[choice].nextNode;
    }
}
