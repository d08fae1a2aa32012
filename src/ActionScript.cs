using UnityEngine;
using UnityEngine.UI;

public class ActionScript : MonoBehaviour
{
    public Sprite spriteMoveForward;
    public Sprite spriteMoveLeft;
    public Sprite spriteMoveRight;
    public Sprite spriteRotateLeft;
    public Sprite spriteRotateRight;

    Image image;


    /// <summary>
    /// Cached and given its first sprite in Awake, not Start, so SetState or Hide called from other
    /// scripts' Start already finds the image set and is not overwritten.
    /// </summary>
    void Awake()
    {   
        image = GetComponent<Image>();
        image.sprite = spriteMoveForward;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetState(MovementCommand state)
    {
        // Re-enabling here undoes Hide; a command not listed below still shows the image with its
        // previous sprite.
        image.enabled = true;
        switch (state)
        {
            case MovementCommand.MoveForward:
                image.sprite = spriteMoveForward;
                break;
            case MovementCommand.MoveLeft:
                image.sprite = spriteMoveLeft;
                break;
            case MovementCommand.MoveRight:
                image.sprite = spriteMoveRight;
                break;
            case MovementCommand.RotateLeft:
                image.sprite = spriteRotateLeft;
                break;
            case MovementCommand.RotateRight:
                image.sprite = spriteRotateRight;
                break;
        }
    }

    public void Hide()
    {
        image.enabled = false;
    }
}
