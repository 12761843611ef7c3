/*
 * Loads the scene named in sceneName when ChangeSceneTo is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour
{
    public string sceneName;

    public void ChangeSceneTo()
    {
        SceneManager.LoadScene(sceneName);
    }
}
