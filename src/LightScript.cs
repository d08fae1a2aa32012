/*
 * Shows a three-state light on a UI Image by swapping sprites; Start sets the off sprite, so a
 * SetState call made before this Start runs gets overwritten.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightScript : MonoBehaviour
{
    public enum State {Off, Red, Green}
    
    public Sprite sprite_off;
    public Sprite sprite_red;
    public Sprite sprite_green;

    Image image;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    void Start()
    {
        image.sprite = sprite_off;
    }
    
    public void SetState(State state)
    {
        // An undefined State value matches no case and leaves the sprite unchanged.
        switch (state)
        {
            case State.Off:
                image.sprite = sprite_off;
                break;
            case State.Red:
                image.sprite = sprite_red;
                break;
            case State.Green:
                image.sprite = sprite_green;
                break;
        }
    }
}
