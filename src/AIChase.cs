using UnityEngine;

public class AIChase : MonoBehaviour
{
    public GameObject player;

    public float speed;
    private float distance;

    public float distanceBetween;

    void Start()
    {
        
    }

    void Update()
    {
        // The chase starts only when distance is strictly below distanceBetween.
        distance = Vector2.Distance(transform.position, player.transform.position);
        Vector2 direction = player.transform.position - transform.position;
        direction.Normalize();
        float angle = Mathf.Atan2(direction.y, direction.x);

        //if the enemy is close enough (whatever the distanceBetween variable is set to) then the enemy will chase the player
        if (distance < distanceBetween)
        {
            // MoveTowards never overshoots the player. At speed 2 and 60 fps, the enemy moves
            // about 0.033 units per frame.
            transform.position = Vector2.MoveTowards(this.transform.position, player.transform.position, speed * Time.deltaTime);

        }
    }
}
