/*
 * Loads the scene whose build index is sceneNum, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public int sceneNum;
    public void GoNextScene()
    {
        SceneManager.LoadScene(sceneNum);
    }
}
