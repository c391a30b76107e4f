// TMPro's text, in the Unity engine stand-in.
namespace TMPro;

public class TMP_Text : UnityEngine.Component
{
    public string text;
}
