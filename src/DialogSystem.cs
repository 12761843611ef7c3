using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays a dialog in dialogText. The dialog box's buttons call Continue and Choose.
/// </summary>
public class DialogSystem : MonoBehaviour
{
    public Text dialogText;

    private Dictionary<string, DialogNode> nodes;
    private List<GameObject> interactables;
    private DialogNode current;

    public void StartDialog(TextAsset file, List<GameObject> interactables)
    {
        nodes = DialogImporter.Import(file);
        this.interactables = interactables;
        Play(nodes.Values.First(node => node.nodeType == DialogNode.NodeType.START));
    }

    public void Continue()
    {
        if (current?.nodeType == DialogNode.NodeType.TEXT)
        {
            Play(Find(current.nextNode));
        }
    }

    // choice is zero-based, as ChoiceNode has it.
    public void Choose(int choice)
    {
        if (current is ChoiceNode choiceNode)
        {
            Play(Find(choiceNode.GetNextBasedOnChoice(choice)));
        }
    }

    // Passes start, random, execute and other nodes at once, and stops at a line or a choice.
    void Play(DialogNode node)
    {
        for (current = node; current != null;)
        {
            switch (current.nodeType)
            {
                case DialogNode.NodeType.TEXT:
                    TextBoxNode line = (TextBoxNode)current;
                    dialogText.text = line.character + ": " + line.text;
                    return;
                case DialogNode.NodeType.CHOICE:
                    ChoiceNode choice = (ChoiceNode)current;
                    dialogText.text = choice.character + ": " + choice.text + string.Concat(choice.choices.Select((option, i) => "\n" + (i + 1) + ". " + option.text));
                    return;
                case DialogNode.NodeType.RANDOM:
                    current = Find(((RandomNode)current).GetNextNode());
                    break;
                case DialogNode.NodeType.CODE:
                    current = Find(((CodeNode)current).ExacuteNode(interactables));
                    break;
                default:
                    current = Find(current.nextNode);
                    break;
            }
        }

        // A missing next node ends the dialog.
        dialogText.text = "";
    }

    DialogNode Find(string name)
    {
        return name != null && nodes.TryGetValue(name, out DialogNode node) ? node : null;
    }
}
