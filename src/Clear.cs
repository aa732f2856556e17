/*
 * Does nothing at runtime; its only method, Update, is empty.
 */
using UnityEngine;

public class Clear : MonoBehaviour
{
    void Update()
    {
        
    }
}
