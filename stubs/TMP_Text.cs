// Unity engine stand-in: TMPro's text.
namespace TMPro;

public class TMP_Text : UnityEngine.Component
{
    public string text;
}
