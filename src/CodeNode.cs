using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

public class CodeNode : DialogNode
{
    int index;
    string callClass;
    string function;

    public CodeNode(string nextNode, int index, string callClass, string function) : base(nextNode, DialogNode.NodeType.CODE)
    {
        this.index = index;
        this.callClass = callClass;
        this.function = function;
    }

    /// <summary>
    /// Resolves callClass by full name from the first loaded assembly that has it. Then it calls
    /// the public parameterless method function on that component of interactable[index] and
    /// returns nextNode.
    /// </summary>
    public string ExacuteNode(List<GameObject> interactable)
    {
        Type type = null;

        foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            type = assembly.GetType(callClass);
            if(type != null)
            {
                break;
            }
        }

        var component = interactable[index].GetComponent(type);
        type.GetMethod(function).Invoke(component, null);

        return nextNode;
    }
}
