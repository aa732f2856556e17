using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Every delay seconds, swaps between e1 and e2 and steps f1 to f2 to f3, then back to f1.
/// </summary>
public class ChangeBackground : MonoBehaviour
{
    public GameObject e1;
    public GameObject e2;

    public GameObject f1, f2, f3;

    private float delay = 1.5f;  // this is a waiting time
    private float timer;        // We need a local counter to count intervals called timer

    /// <summary>
    /// All flags start false, so the first switch takes both else branches and shows e1 and f1.
    /// </summary>
    private bool e1isActive, e2isActive, f1isActive, f2isActive, f3isActive;

    void Start()
    {
        
    }


    void Update()
    {
        //"time.deltaTime" is the easiest way to count time in Unity. 
        // with this formula we can make a count time. see below

        // this is the formula (timer = timer + Time.deltaTime)
        //This is just a quick way writing it.
        timer += Time.deltaTime;
        
        // once the timer reaches the delay, switch the backgrounds
        if (timer >= delay)
        {
            // Leftover time past the delay is dropped, so each interval lasts at least delay
            // seconds; a frame landing at 1.52 starts the next count from 0.
            timer = 0;  //this resets the timer so that the intervals are always equal
            bgChangerOnClick();
        }
    }

    //this is a function when called, it switches between e1 and e2 and cycles through f1, f2 and f3.
    public void bgChangerOnClick()
    {
        //"if" is a keyword this tells it to do things under it "() if the sets to this value."
        if (e1isActive)
        {
            //"e1.SetActive();" this is a function included for game objects
            //I used it to set the e1 game object to false or shut off.
            e1.SetActive(false);
            e1isActive = false;
            //goes to the e2 alterante branch
            e2.SetActive(true);
            e2isActive = true;
        }
        else
        {
            //if not true, then run else. set the e1 branch to active instead
            e1.SetActive(true); 
            e1isActive = true;
            e2.SetActive(false); 
            e2isActive = false;
        }
        // At most one f flag is true at a time; f3 or no flag falls through to the else and wraps
        // back to f1.
        if (f1isActive)
        {
            //shut off f1 and go to f2
            f1.SetActive(false);
            f1isActive = false;
            f2.SetActive(true);
            f2isActive = true;
        }
        else if(f2isActive)
        {
            //shut off f2 and go to f3
            f3.SetActive(true);
            f3isActive = true;
            f2.SetActive(false);
            f2isActive = false;
        }
        else
        {
            f3.SetActive(false);
            f3isActive = false;
            f1.SetActive(true); 
            f1isActive = true;
        }
    }
}
