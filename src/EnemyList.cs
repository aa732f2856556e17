using UnityEngine;

public class EnemyList : MonoBehaviour
{
    /// <summary>
    /// Boar prefab reference, set in the Inspector.
    /// </summary>
    public GameObject boarPrefab;
    private BoarUnit boarUnit;
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
