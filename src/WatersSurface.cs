/*
 * Reports a player crossing the water surface through brokenSurface, true on entry and false on
 * exit; entry also cuts vertical velocity to a fifth, so -10 becomes -2.
 */
using UnityEngine;

public class WatersSurface : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player" && other.GetComponent<PlayerControler>().brokenSurface != null)
        {
            other.GetComponent<PlayerControler>().brokenSurface.Invoke(true);
            other.GetComponent<PlayerControler>().velocity.y /= 5f; 
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && other.GetComponent<PlayerControler>().brokenSurface != null)
        {
            other.GetComponent<PlayerControler>().brokenSurface.Invoke(false);
        }
    }
}
