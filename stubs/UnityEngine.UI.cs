// Stand-in for the parts of Unity's UI and social platforms that the scripts use; see UnityEngine.cs.
namespace UnityEngine.SocialPlatforms
{
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
    }
}
