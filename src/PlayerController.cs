/*
 * Moves a player across a grid in steps of 2 units. TransmitCommands takes a list of commands and
 * simulates it ahead of time from the current position and heading, clamping positions to the play
 * area and queuing a target for each command. Update then plays the queued commands one after
 * another, easing each one over 0.5 seconds. IsDoneMoving lets CommandSystem wait for the queue to
 * empty. Touching another player, or player 1 entering the end trigger, calls
 * CommandSystem.EndGame.
 */
using System.Collections.Generic;
using UnityEngine;



public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// The values run counter-clockwise in 90-degree steps, matching the z angles used in
    /// DirToQuat.
    /// </summary>
    public enum Dir
    {
        Right,
        Up,
        Left,
        Down
    }

    public int playerID;

    /// <summary>
    /// TransmitCommands reads this field, not the transform's rotation, to know the heading, so the
    /// two must agree when the game starts.
    /// </summary>
    public Dir m_currentDir = Dir.Right;

    /// <summary>
    /// A quarter turn counter-clockwise; for example, Right becomes Up.
    /// </summary>
    Dir RotateLeft(Dir In)
    {
        switch(In)
        {
            case Dir.Right:
                return Dir.Up;
            case Dir.Up:
                return Dir.Left;
            case Dir.Left:
                return Dir.Down;
            case Dir.Down:
                return Dir.Right;
        }
        return Dir.Right;
    }

    Dir RotateRight(Dir In)
    {
        switch (In)
        {
            case Dir.Right:
                return Dir.Down;
            case Dir.Up:
                return Dir.Right;
            case Dir.Left:
                return Dir.Up;
            case Dir.Down:
                return Dir.Left;
        }
        return Dir.Right;
    }

    /// <summary>
    /// Returns a unit vector, which TransmitCommands scales by 2 for each step.
    /// </summary>
    Vector2 DirToNormal(Dir dir)
    {
        switch (dir)
        {
            case Dir.Right:
                return new Vector2(1, 0);
            case Dir.Up:
                return new Vector2(0, 1);
            case Dir.Left:
                return new Vector2(-1, 0);
            case Dir.Down:
                return new Vector2(0, -1);
        }
        return new Vector2(0, 0);
    }

    Quaternion DirToQuat(Dir dir)
    {
        switch (dir)
        {
            case Dir.Right:
                return Quaternion.Euler(0, 0, 0);
            case Dir.Up:
                return Quaternion.Euler(0, 0, 90);
            case Dir.Left:
                return Quaternion.Euler(0, 0, 180);
            case Dir.Down:
                return Quaternion.Euler(0, 0, 270);
        }
        return Quaternion.Euler(0, 0, 0);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Only the player with playerID 1 wins by reaching the trigger, which ends the game as an
    /// invader win.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "EndGameTrigger")
        {
            if(playerID == 1)
            {
                FindObjectOfType<CommandSystem>().EndGame(true);
            }
        }
    }

    /// <summary>
    /// Any collision with another PlayerController ends the game as an interceptor win.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        PlayerController otherPlayer = collision.gameObject.GetComponent<PlayerController>();
        if (otherPlayer == null)
            return;

        FindObjectOfType<CommandSystem>().EndGame(false);
        Debug.Log("Boom");
    }

    /// <summary>
    /// Holds a command together with its precomputed absolute target, so playback never needs to
    /// recompute moves.
    /// </summary>
    class PersonalizedCommand
    {
        public MovementCommand type;
        public Vector2 targetPosition;
        public Dir targetDir;
    }

    float t = 0;
    Vector2 lastPos;
    Quaternion lastRotation;
    PersonalizedCommand m_currentCommand = null;

    List<PersonalizedCommand> m_commands = new List<PersonalizedCommand>();

    /// <summary>
    /// An ease-out curve over 0 to 1: for example, 0 gives 0, 0.5 gives 0.75 and 1 gives 1.
    /// </summary>
    float Smooth(float x)
    {
        return 1 - (x - 1) * (x - 1);
    }


    // Update is called once per frame
    void Update()
    {
        if(m_currentCommand != null)
        {
            bool done = false;
            t += Time.deltaTime;
            // Each command takes exactly 0.5 seconds; capping t keeps t*2 within 0 to 1.
            if(t >= 0.5f)
            {
                t = 0.5f;
                done = true;
            }
            switch(m_currentCommand.type)
            {
                case MovementCommand.MoveForward:
                    {
                        transform.position = Vector2.Lerp(lastPos, m_currentCommand.targetPosition, Smooth(t * 2.0f));
                        break;
                    }
                case MovementCommand.MoveLeft:
                    {
                        transform.position = Vector2.Lerp(lastPos, m_currentCommand.targetPosition, Smooth(t * 2.0f));
                        break;
                    }
                case MovementCommand.MoveRight:
                    {
                        transform.position = Vector2.Lerp(lastPos, m_currentCommand.targetPosition, Smooth(t * 2.0f));
                        break;
                    }
                case MovementCommand.RotateLeft:
                    {
                        transform.rotation = Quaternion.Slerp(lastRotation, DirToQuat(m_currentCommand.targetDir), Smooth(t * 2.0f));
                        break;
                    }
                case MovementCommand.RotateRight:
                    {
                        transform.rotation = Quaternion.Slerp(lastRotation, DirToQuat(m_currentCommand.targetDir), Smooth(t * 2.0f));
                        break;
                    }
            }
            // For move commands targetDir is the unchanged heading, so this line only changes the
            // heading for rotations.
            m_currentDir = m_currentCommand.targetDir;
            if(done)
            {
                m_currentCommand = null;
            }
        }

        // A new command can start in the same frame the last one finished, and its start pose is
        // captured from the transform.
        if(m_currentCommand == null && m_commands.Count > 0)
        {
            m_currentCommand = m_commands[0];
            m_commands.RemoveAt(0);
            t = 0;
            lastPos = new Vector2(transform.position.x, transform.position.y);
            lastRotation = transform.rotation;
        }
    }

    /// <summary>
    /// Simulates the whole list from the current pose. Example: at (0,0) facing Right, the list
    /// MoveLeft, RotateRight, MoveForward yields targets (0,2), then (0,2) facing Down, then (0,0).
    /// </summary>
    public void TransmitCommands(List<MovementCommand> commands)
    {
        Vector2 runningPos = new Vector2(transform.position.x, transform.position.y);
        Dir runningDir = m_currentDir;

        foreach(MovementCommand c in commands)
        {
            switch (c)
            {
                case MovementCommand.MoveForward:
                    {
                        runningPos += DirToNormal(runningDir) * 2;
                        break;
                    }
                case MovementCommand.MoveLeft:
                    {
                        runningPos += DirToNormal(RotateLeft(runningDir)) * 2;
                        break;
                    }
                case MovementCommand.MoveRight:
                    {
                        runningPos += DirToNormal(RotateRight(runningDir)) * 2;
                        break;
                    }
                case MovementCommand.RotateRight:
                    {
                        runningDir = RotateRight(runningDir);
                        break;
                    }
                case MovementCommand.RotateLeft:
                    {
                        runningDir = RotateLeft(runningDir);
                        break;
                    }
            }
            // Respect/OOB
            runningPos = new Vector2(Mathf.Clamp(runningPos.x, -12, 12), Mathf.Clamp(runningPos.y, -8, 8));

            // The stored target is the clamped position, x within -12 to 12 and y within -8 to 8.
            // For example, MoveForward from (11,0) facing Right stores (12,0), not (13,0).
            PersonalizedCommand pc = new PersonalizedCommand();
            pc.type = c;
            pc.targetPosition = runningPos;
            pc.targetDir = runningDir;
            m_commands.Add(pc);
        }
    }

    /// <summary>
    /// True only when there is no active command and nothing left in the queue.
    /// </summary>
    public bool IsDoneMoving()
    {
        return (m_currentCommand == null) && m_commands.Count == 0;
    }

}
