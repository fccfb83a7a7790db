using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Walks a queue of waypoint transforms, lerping toward each until within StopingDistance.
/// </summary>
public class CharacterController : MonoBehaviour {

    public CharState State;

    public float StopingDistance; // how close we need to get to target, before identifying it as hit

    public float MoveSmooth; // how quickly we character is going to lerp between one point to another

    public bool IsMonster;

    private int _targetWaypoint = 0; // does, what waypoint we are currently traveling to

    private Transform _transform;
    private SpriteRenderer _spriteRenderer;

    private Animator _animator;

    private Queue<Transform> targets;
    private Transform target;

	// Use this for initialization
	void Start () 
    {
	    _transform = GetComponent<Transform>();
	    _spriteRenderer = GetComponent<SpriteRenderer>();
        _animator = GetComponent<Animator>();
      
	}
    /// <summary>
    /// Must be called before JumpNext, Allowed or Denied, which enqueue into the queue created
    /// here; Start does not create it.
    /// </summary>
    public void Initialize ()
    {
        _transform = GetComponent<Transform>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _animator = GetComponent<Animator>();
      
        targets = new Queue<Transform>();
    }
	
	// Update is called once per frame
	void Update () 
    {
        switch (State)
        {
            // when we are moving
            case CharState.Moving:
                DoMoveLogic();
                break;
            // we are doing something else
            default:
                break;
        }

	}

    void DoMoveLogic ()
    {
        // select next waypoint to go to
      
        // check if we have reached waypoint
        if (target == null || Vector2.Distance(target.position, _transform.position) <= StopingDistance)
        {
            if (targets.Count > 0)
            {

                target = targets.Dequeue(); // get next target
            }
        }
       
        // move our character
        if (target == null)
        {
            return;
        }
        // Lerp by a fraction of the remaining gap each frame eases out and approaches the waypoint
        // without passing it.
        _transform.position = Vector2.Lerp(_transform.position, target.position, MoveSmooth * Time.deltaTime);
    }

    // jump to next platform in array - increases target waypoint
    public void JumpNext ()
    {
        // Queues WaypointStepSize consecutive waypoints per jump; the index keeps growing, so the
        // Waypoints list must be long enough.
        for (int j = 0; j < QueueController.Instance.WaypointStepSize; j++)
        {
          targets.Enqueue(QueueController.Instance.Waypoints[_targetWaypoint]);
          _targetWaypoint++;

        }
       
        _animator.SetTrigger("Jump");

        State = CharState.Moving;

    }

    /// <summary>
    /// Unlike JumpNext this leaves State unchanged, so the character only moves if it is already
    /// Moving.
    /// </summary>
    public void Allowed ()
    {
        foreach (Transform waypoint in QueueController.Instance.AlowedWaypoints)
        {
            targets.Enqueue(waypoint);
        }

        _animator.SetTrigger("Jump");
    }

    /// <summary>
    /// The character is destroyed as soon as no camera renders it.
    /// </summary>
    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    public void Denied ()
    {
        foreach (Transform waypoint in QueueController.Instance.DeniedWaypoints)
        {
            targets.Enqueue(waypoint);
        }

        _animator.SetTrigger("Jump");

        // Also removes the character after 3 seconds even if it is still visible.
        StartCoroutine(DestroyAfterTime());
    }

    IEnumerator DestroyAfterTime ()
    {
        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Ground")
        {
            _animator.SetTrigger("Landing");
        }

    }
}
