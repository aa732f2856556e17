using UnityEngine;

public class Exit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Closes the built application. This call is ignored in the Unity editor.
    /// </summary>
    public void OnExit()
    {
        Application.Quit();
    }
}
