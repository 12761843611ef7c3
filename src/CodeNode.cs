using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

public class CodeNode : DialogNode
{
    int gameObject;
    string callClass;
    string function;

    public CodeNode(string nextNode, int gameObject, string callClass, string function) : base(nextNode, DialogNode.NodeType.CODE)
    {
        this.gameObject = gameObject;
        this.callClass = callClass;
        this.function = function;
    }

    /// <summary>
    /// Resolves callClass by full name from the first loaded assembly that has it. Then it calls
    /// the public parameterless method function on that component of interactable[gameObject] and
    /// returns nextNode.
    /// </summary>
    public string ExacuteNode(List<GameObject> interactable)
    {
        Type type = null;

        foreach(Assembly assemble in AppDomain.CurrentDomain.GetAssemblies())
        {
            type = assemble.GetType(callClass);
            if(type != null)
            {
                break;
            }
        }

        var component = interactable[gameObject].GetComponent(type);
        type.GetMethod(function).Invoke(component, null);

        return nextNode;
    }
}
