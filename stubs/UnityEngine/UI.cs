// Stands in for the Unity engine's UI, which can't run here: only the state that the scripts set.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
    }
}
