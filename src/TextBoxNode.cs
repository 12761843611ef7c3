/// <summary>
/// One line of dialog spoken by character. The type defaults to TEXT.
/// </summary>
public class TextBoxNode : DialogNode
{
    public string character;
    public string text;

    //create the node with text data
    public TextBoxNode(string nextNode, string character, string text, NodeType type = NodeType.TEXT) : base(nextNode, type)
    {
        this.character = character;
        this.text = text;
    }
}
