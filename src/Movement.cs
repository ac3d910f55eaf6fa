/*
 * Moves an object along a path supplied by MovementController, one waypoint at a time, at a
 * constant speed. Init must run before Move, since every path call goes through the controller
 * found there. Update steps toward the current destination, and when a waypoint is reached it
 * fires onTurnEnded, then either stops and fires onPathCompleted or fetches the next point and
 * fires onNextTurn. Rotation eases toward the direction of travel.
 */
using UnityEngine;

public class Movement : AObject
{
    public enum Type
    {
        Land,
        Air,
        Sea
    }
    
    public enum State
    {
        Staying,
        Moving,
    }

    public Type type;
    public float speed;
    public State state;
    public bool initAtStart;
    public float smoothRotation = 10;

    //references
    MovementController movementController;

    //events
    public event System.Action<Movement, State> onStateChanged;
    public event System.Action<Movement> onPathCompleted;
    public event System.Action<Movement> onNextTurn;
    public event System.Action<Movement> onTurnEnded;

    //calcs
    public Vector3 velocity { get; private set; }
    public Vector3 destination { get; private set; }

    //getters
    public bool isMoving { get { return state == State.Moving; } }
    public float pathDistance { get { return movementController.GetPathDistance(this); } }

    void Start()
    {
        if (initAtStart)
        {
            Init();
        }
    }

    /// <summary>
    /// Handles at most one waypoint per frame; time left after reaching it is spent toward the next
    /// one.
    /// </summary>
    void Update()
    {
        float restTime = Time.deltaTime;

        if (state == State.Moving)
        {
            float distance = Vector3.Distance(position, destination);
            float turnTime = distance / speed;

            // With speed 2 and 0.1 units left, turnTime is 0.05; with a frame of 0.1 the object
            // snaps to the waypoint and 0.05 seconds carry on toward the next.
            if (turnTime < restTime)
            {
                position = destination;
                if (onTurnEnded != null)
                {
                    onTurnEnded(this);
                }
                if (movementController.IsPathComplete(this))
                {
                    Stop();
                    if (onPathCompleted != null)
                    {
                        onPathCompleted(this);
                    }
                    return;
                }
                else
                {
                    destination = movementController.GetNextPoint(this); 
                    if (onNextTurn != null)
                    {
                        onNextTurn(this);
                    }
                    restTime -= turnTime;
                    distance = Vector3.Distance(position, destination);
                    turnTime = distance / speed;
                }
            }

            // Vector3.Lerp clamps its factor at 1, so a frame longer than the remaining hop ends
            // exactly on the next point.
            Vector3 moveVector = Vector3.Lerp(position, destination, restTime / turnTime);
            velocity = moveVector - position;
            Vector3 directionVector = velocity.normalized;


            // A turn of more than 90 degrees takes half the angle at once; smaller turns ease in
            // at smoothRotation per second.
            float lerp = Vector3.Angle(forward, directionVector) > 90 ? 0.5f : smoothRotation * restTime;

            Vector3 slerpForward = Vector3.Slerp(forward, directionVector, lerp);
            // LookRotation needs a non-zero vector, so the rotation is left unchanged when nothing
            // moves.
            if (slerpForward != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(slerpForward, Vector3.up);
            }
            position = moveVector;
        }
        else
        {
            velocity = Vector3.zero;
        }
    }

    public bool Move(Vector3 point)
    {
        bool hasWay = movementController.InitPath(this, position, point);
        // Setting destination to the current position makes the next Update reach it at once,
        // which fires onTurnEnded and pulls the first path point or stops if the path is already
        // complete.
        destination = position;
        SetState(Movement.State.Moving);
        return hasWay;
    }

    public void Interrupt()
    {
        movementController.InterruptMovement(this);
    }

    public void Stop()
    {
        SetState(Movement.State.Staying);
    }

    public void Init()
    {
        if (movementController == null)
        {
            movementController = MovementController.Find();
        }
        movementController.Init(this);
    }

    public void Remove()
    {
        if (movementController != null)
        {
            movementController.Remove(this);
        }
    }

    private void SetState(State value)
    {
        state = value;
        if (onStateChanged != null)
        {
            onStateChanged(this, state);
        }
    }

    void OnDrawGizmosSelected()
    {
        
    }
} 
