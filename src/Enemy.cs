/*
 * Moves toward the object tagged "Player" at movementSpeed. Within attackRange it fires the Attack
 * trigger, then blocks new attacks for one second until ResetAttack clears the flag.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public Animator animator;

    public float movementSpeed = 3.0f;
    public float attackRange = 2.0f;

    private Transform player;
    private bool isAttacking = false;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Update()
    {
        // During that second this condition fails, so the enemy keeps moving in even when already
        // in range.
        if (Vector2.Distance(transform.position, player.position) <= attackRange && !isAttacking)
        {
            Attack();
        }
        else
        {
            transform.position = Vector2.MoveTowards(transform.position, player.position, movementSpeed * Time.deltaTime);
        }
    }

    void Attack()
    {
        animator.SetTrigger("Attack");
        isAttacking = true;
        Invoke("ResetAttack", 1f);
    }

    void ResetAttack()
    {
        isAttacking = false;
    }
}
