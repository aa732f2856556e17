using UnityEngine;

/// <summary>
/// Only caches its Animator and has no per-frame behaviour.
/// </summary>
public class PlayerBigController : MonoBehaviour
{
    private Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
