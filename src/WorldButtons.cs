using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Button handlers that load world map scenes by name; each name has to match a scene in the build
/// settings.
/// </summary>
public class WorldButtons : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void World2Map2OnClick()
    {
        SceneManager.LoadScene("World 2.2");
    }

    public void World3Map2OnClick()
    {
        SceneManager.LoadScene("World 3.2");
    }

    public void World3Map3OnClick()
    {
        SceneManager.LoadScene("World 3.3");
    }
}
