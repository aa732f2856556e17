/*
 * Keeps at most one object per objectIndex slot alive across scene loads through a static
 * three-slot array shared by all instances; later duplicates destroy themselves.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    public int objectIndex;
    static GameObject[] persistentObjects = new GameObject[3];

    private void Awake()
    {
        if (persistentObjects[objectIndex] == null)
        {
            persistentObjects[objectIndex] = gameObject;
            DontDestroyOnLoad(gameObject);
        }
        else if (persistentObjects[objectIndex] != gameObject)
        {
            Destroy(gameObject);
        }
    }
}
