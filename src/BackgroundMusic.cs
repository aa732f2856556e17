using UnityEngine;

/// <summary>
/// The static field is shared by every instance of this class.
/// </summary>
public class BackgroundMusic : MonoBehaviour
{
    //a variable to hold the background music that will play throughout the game
    private static BackgroundMusic backgroundMusic;

    private void Awake()
    {
        // The first music object is kept across scene loads; a later copy destroys itself.
        if (backgroundMusic == null)
        {
            backgroundMusic = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
