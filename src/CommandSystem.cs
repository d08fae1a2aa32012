/*
 * Runs each round of a two-player command-drafting game. A round deals six random movement
 * commands into slots, and the players claim them by pressing buttons within a five-second
 * countdown, each taking at most three. When time runs out or every slot is taken, each player's
 * claimed commands are sent to its PlayerController in claim order. The execution phase then lasts
 * at least one second and until both players have stopped moving, after which a new round is
 * dealt. EndGame switches to a final state in which Update does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommandSystem : MonoBehaviour
{
    /// <summary>
    /// Update moves from InputGathering to Executing and back again; End is entered only through
    /// EndGame.
    /// </summary>
    enum GameState
    {
        InputGathering,
        Executing,
        End
    }

    GameState gameState;

    public List<MovementCommand> availableCommands = new List<MovementCommand>();

    /// <summary>
    /// Entry i marks slot i as taken: slots 0 to 3 map to the A, B, X and Y buttons, slot 4 to
    /// d-pad up and slot 5 to d-pad down.
    /// </summary>
    bool[] claimed = new bool[6];

    /// <summary>
    /// The input phase lasts five seconds, and the execution phase lasts at least one second even
    /// when no commands were claimed.
    /// </summary>
    const float timePerRound = 5.0f;
    const float minTimeForExecute = 1.0f;

    List<MovementCommand> p0Commands = new List<MovementCommand>();
    List<MovementCommand> p1Commands = new List<MovementCommand>();
    float countdown = timePerRound;

    public LightScript[] lights;
    public ActionScript[] actionIcons;

    public PlayerController player0;
    public PlayerController player1;

    public AudioSource WarningClip;

    public TextFadeIn invaderWinnerThingy;
    public TextFadeIn interceptorWinnerThingy;


    MovementCommand RandomCommand()
    {
        // The int overload of Random.Range excludes the upper bound, so it returns 0 to 4 and each
        // of the five commands is equally likely.
        switch (Random.Range(0, 5))
        {
            case 0:
                return MovementCommand.MoveForward;
            case 1:
                return MovementCommand.MoveLeft;
            case 2:
                return MovementCommand.MoveRight;
            case 3:
                return MovementCommand.RotateLeft;
            case 4:
                return MovementCommand.RotateRight;
        }
        return MovementCommand.MoveForward;
    }

    Hummer hummer;

    private void Awake()
    {
        hummer = GetComponent<Hummer>();
    }

    void Start()
    {
        gameState = GameState.InputGathering;
        countdown = timePerRound;
        SetupNewCommandList();
    }

    /// <summary>
    /// Clears both players' lists and deals six fresh commands, so lights and actionIcons each need
    /// at least six entries.
    /// </summary>
    void SetupNewCommandList()
    {
        p0Commands.Clear();
        p1Commands.Clear();
        availableCommands.Clear();
        for (int i = 0; i < 6; i++)
        {
            MovementCommand randomCommand = RandomCommand();
            availableCommands.Add(randomCommand);
            claimed[i] = false;
            actionIcons[i].SetState(randomCommand);
            lights[i].SetState(LightScript.State.Off);
        }
    }

    /// <summary>
    /// Cancels exactly one of two simultaneous claims with a fair coin flip: a roll of 0 clears a
    /// so b wins, and a roll of 1 clears b so a wins.
    /// </summary>
    void Choose(ref bool a, ref bool b)
    {
        if(Random.Range(0, 2) == 0)
        {
            a = false;
        }
        else
        {
            b = false;
        }
    }

    /// <summary>
    /// Commands are appended in claim order, and that order becomes the order in which the player
    /// executes them.
    /// </summary>
    void ClaimP0(int i)
    {
        claimed[i] = true;
        lights[i].SetState(LightScript.State.Red);
        p0Commands.Add(availableCommands[i]);
        FindObjectOfType<ScreenShake>().Shake();
        WarningClip.Play();
    }
    void ClaimP1(int i)
    {
        claimed[i] = true;
        lights[i].SetState(LightScript.State.Green);
        p1Commands.Add(availableCommands[i]);
        FindObjectOfType<ScreenShake>().Shake();
        WarningClip.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if(gameState == GameState.InputGathering)
        {
            string[] buttonpressP0 = new string[] { "A0", "B0", "X0", "Y0" };
            string[] buttonpressP1 = new string[] { "A1", "B1", "X1", "Y1" };
            for(int button = 0; button < 4; button++)
            {
                // GetButton reports a held button, so holding it claims the slot on the first free
                // frame. A player who already has three commands produces no input, which leaves
                // the slot open for the other player.
                bool p0Input = Input.GetButton(buttonpressP0[button]) && p0Commands.Count < 3;
                bool p1Input = Input.GetButton(buttonpressP1[button]) && p1Commands.Count < 3;
                // The hum plays on any valid press, even when the slot is already taken.
                if(p0Input || p1Input)
                    hummer.Bump();
                if (claimed[button])
                    continue;
                // If both players press in the same frame, only one of them gets the slot.
                if (p0Input && p1Input)
                    Choose(ref p0Input, ref p1Input);
                if (p0Input)
                    ClaimP0(button);
                if (p1Input)
                    ClaimP1(button);
            }
            // The vertical d-pad axis covers two slots: a positive value claims slot 4 and a
            // negative value claims slot 5.
            float p0dpad = Input.GetAxis("DpadVert0");
            float p1dpad = Input.GetAxis("DpadVert1");
            bool UpInputP0 = p0dpad > 0 && p0Commands.Count < 3;
            bool DownInputP0 = p0dpad < 0 && p0Commands.Count < 3;
            bool UpInputP1 = p1dpad > 0 && p1Commands.Count < 3;
            bool DownInputP1 = p1dpad < 0 && p1Commands.Count < 3;
            if (UpInputP0 || DownInputP0 || UpInputP1 || DownInputP1)
                hummer.Bump();
            if (!claimed[4])
            {
                if (UpInputP0 && UpInputP1) 
                    Choose(ref UpInputP0, ref UpInputP1);
                if (UpInputP0)
                    ClaimP0(4);
                if(UpInputP1)
                    ClaimP1(4);
            }
            if (!claimed[5])
            {
                if (DownInputP0 && DownInputP1)
                    Choose(ref DownInputP0, ref DownInputP1);
                if (DownInputP0)
                    ClaimP0(5);
                if (DownInputP1)
                    ClaimP1(5);
            }

            countdown -= Time.deltaTime;
            // The bar drains from full to empty; once countdown goes negative, SetProgress clamps
            // the bar at zero.
            FindObjectOfType<TimerBar>().SetProgress(countdown / timePerRound);
            bool allClaimed = true;
            for (int i = 0; i < 6; i++)
                allClaimed &= claimed[i];
            // Example: if all six slots are claimed after 2 seconds, the round ends early without
            // waiting for the remaining 3 seconds.
            if(countdown < 0 || allClaimed)
            {
                countdown = minTimeForExecute;
                // The lists are cleared only after TransmitCommands has turned each command into
                // its own queued entry.
                player0.TransmitCommands(p0Commands);
                p0Commands.Clear();
                player1.TransmitCommands(p1Commands);
                p1Commands.Clear();
                for (int i = 0; i < 6; i++)
                {
                    actionIcons[i].Hide();
                    lights[i].SetState(LightScript.State.Off);
                }

                gameState = GameState.Executing;
            }
        }
        else if(gameState == GameState.Executing)
        {
            countdown -= Time.deltaTime;
            // The bar refills over the one-second minimum.
            FindObjectOfType<TimerBar>().SetProgress(1.0f - countdown / minTimeForExecute);
            // Example: three claimed commands take about 1.5 seconds to animate, so the next round
            // waits for the movement to finish rather than for the timer.
            if (player0.IsDoneMoving() && player1.IsDoneMoving() && countdown <= 0.0f)
            {
                countdown = timePerRound;
                SetupNewCommandList();
                gameState = GameState.InputGathering;
            }
        }
        else if(gameState == GameState.End)
        {

        }
    }

    /// <summary>
    /// Called by PlayerController when the game ends; passing true shows the invader-win text, and
    /// passing false shows the interceptor-win text.
    /// </summary>
    public void EndGame(bool invaderWinner)
    {
        gameState = GameState.End;
        FindObjectOfType<PostProcess>().TriggerClose();
        for (int i = 0; i < 6; i++)
        {
            actionIcons[i].Hide();
            lights[i].SetState(LightScript.State.Off);
        }
        player0.enabled = false;
        player0.gameObject.SetActive(false);
        player1.enabled = false;
        player1.gameObject.SetActive(false);
        // Only stops the AudioSources on this object, not those on other objects.
        foreach(var a in GetComponents<AudioSource>())
        {
            a.Stop();
            a.volume = 0;
        }
        if (invaderWinner)
        {
            invaderWinnerThingy.ShowDelay();
        }
        else
        {
            interceptorWinnerThingy.ShowDelay();
        }
    }
}
