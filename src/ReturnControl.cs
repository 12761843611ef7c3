using UnityEngine;

public class ReturnControl : MonoBehaviour
{
    public string OldCamera;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Public and parameterless, so a CodeNode can invoke it. It passes OldCamera to RegainControl.
    /// </summary>
    public void RestoreControl()
    {
        FindObjectOfType<PlayerControler>().RegainControl(OldCamera);
    }
}
