/*
 * Picks the next dialog node at random from branch ids read from JSON: uniformly by default, or
 * between branches 0 and 1 alone when a chance is given.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomNode : DialogNode
{
    List<string> nextNodes = new List<string>();
    int chance = -1;

    public RandomNode(int possibilities, JSONObject branches) : base(null, DialogNode.NodeType.RANDOM)
    {
        // Takes only the first possibilities entries, so the list must hold at least that many.
        for(int i = 0; i < possibilities; ++i)
        {
            nextNodes.Add(branches.list[i].str);
        }
    }

    public RandomNode(JSONObject branches, int chance = -1) : base(null, DialogNode.NodeType.RANDOM)
    {
        this.chance = chance;

        foreach(JSONObject node in branches.list)
        {
            nextNodes.Add(node.str);
        }
    }

    public string GetNextNode()
    {
        int state = 0;
        if (chance == -1)
        {
            // The upper bound is excluded, so with 3 branches the result is 0, 1 or 2.
            state = Random.Range(0, nextNodes.Count);
        }
        else
        {
            // Otherwise chance is a percentage for branch 0. Range gives 0 to 99, so chance 30
            // picks branch 0 on 30 of 100 rolls. Every other roll picks branch 1.
            if(Random.Range(0, 100) < chance)
            {
                state = 0;
            }
            else
            {
                state = 1;
            }
        }

        return nextNodes[state];
    }
}
