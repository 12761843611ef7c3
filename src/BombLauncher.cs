using UnityEngine;

/// <summary>
/// Sits beneath the return point, so ReturnItem.Boom's BroadcastMessage reaches it.
/// </summary>
public class BombLauncher : MonoBehaviour
{
    public GameObject bomb;

    public void LaunchBomb()
    {
        bomb.transform.position = transform.position;
        bomb.SetActive(true);
    }
}
