/*
 * Moves a top-down player with a Rigidbody2D from input callbacks and saves its position for each
 * scene. OnMove stores the input vector and feeds the animator. FixedUpdate records the current
 * position and scene name, then, unless the dialog box is showing, moves only when a shape cast
 * finds nothing in the way. LoadData restores the position for scenes marked visited, and SaveData
 * marks the current scene visited.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour, IDataPersistence
{
    public float collisionOffset = 0.05f;
    public float moveSpeed = 1f;
    public ContactFilter2D movementFilter;
    List<RaycastHit2D> castCollisions = new List<RaycastHit2D>();

    private bool _isMoving;
    private bool _isAttack = false;

    Vector2 movementInput;
    Rigidbody2D rb;

    public Vector2 playersLastPosition;

    Animator animator;
    SpriteRenderer SpriteRenderer;

    [SerializeField] GameObject DialogBox;

    string LastScene;

    public bool IsMoving
    {
        get
        {
            return _isMoving;
        }
        private set
        {
            _isMoving = value;
            animator.SetBool("isMoving", value);
        }
    }

    public bool IsAttack
    {
        get
        {
            return _isAttack;
        }
        private set
        {
            _isAttack = value;
            animator.SetBool("isAttack", value);
        }
    }

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        SpriteRenderer = GetComponent<SpriteRenderer>();
        // When CollisionScript.start is nonzero, the player starts at playersLastPosition, the
        // position LoadData restored.
        if (CollisionScript.start != 0)
        {
            rb.position = playersLastPosition;
            Debug.Log(rb.position);
        }
        
    }

    public void LoadData(GameData data)
    {
        // A scene missing from the dictionary leaves visited false, so on a first visit the player
        // stays where the scene places it.
        data.isWorldVisited.TryGetValue(SceneManager.GetActiveScene().name, out bool visited);
        if (visited == true)
        {
            this.transform.position = data.playersLastPosition;
            playersLastPosition = data.playersLastPosition;
        }
    }

    public void SaveData(GameData data)
    {
        data.isWorldVisited[SceneManager.GetActiveScene().name] = true;
        data.playersLastPosition = playersLastPosition;
        data.LastScene = LastScene;
    }

    void FixedUpdate()
    {
        // The position is recorded before the dialog check, so the saved value stays current even
        // while a dialog is open.
        playersLastPosition = transform.position;
        LastScene=SceneManager.GetActiveScene().name;
        // While the dialog box is visible, the step ends here with no movement and no sprite flip.
        // Otherwise the cast covers moveSpeed × fixedDeltaTime + collisionOffset, for example 1 ×
        // 0.02 + 0.05 = 0.07 units, and any hit cancels the whole step.
        if(DialogBox.activeInHierarchy) 
        {

            return;
        }

        // Collisions :D
        if (movementInput != Vector2.zero && rb.Cast(
                movementInput,
                movementFilter,
                castCollisions,
                moveSpeed * Time.fixedDeltaTime + collisionOffset) == 0)
        {
            // If the movement is possible, then we want the player to move.

            //Moving :D !
            rb.MovePosition(rb.position + movementInput * moveSpeed * Time.fixedDeltaTime);
        }

        //Changing Sprite to left to the direction we are going
        if (movementInput.x < 0)
        {
            // Zero horizontal input matches neither branch, so the sprite keeps its last facing.
            SpriteRenderer.flipX = true;
        }
        else if (movementInput.x > 0)
        {
            SpriteRenderer.flipX = false;
        }
        
    }

    public void OnMove(InputAction.CallbackContext context)
    {
        movementInput = context.ReadValue<Vector2>();

        // The direction parameters change only for nonzero input, so on release the animator keeps
        // the last direction.
        if(movementInput != Vector2.zero)
        {
            animator.SetFloat("XInput", movementInput.x);
            animator.SetFloat("YInput", movementInput.y);
        }

        IsMoving = movementInput != Vector2.zero;
    }

    public void OnAttack(InputAction.CallbackContext context)
    {
        // Only the started and canceled phases change IsAttack, and the performed phase is
        // ignored.
        if(context.started)
        {
            IsAttack = true;
        } else if(context.canceled)
        {
            IsAttack = false;
        }
    }
    void OnFire()
    {
        animator.SetTrigger("Attack");
    }
}
