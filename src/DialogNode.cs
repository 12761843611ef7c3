/// <summary>
/// Base for every dialog graph node: holds the id of the following node and a kind tag from
/// NodeType.
/// </summary>
public class DialogNode
{
    public enum NodeType
    {
        NULL,
        TEXT,
        CHOICE,
        START,
        RANDOM,
        CODE,
    }

    public string nextNode;
    public NodeType nodeType;

    public DialogNode(string nextNode, NodeType type = NodeType.NULL)
    {
        this.nextNode = nextNode;
        nodeType = type;
    }
}
