// Unity engine stand-in: the scene manager.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static void LoadScene(int sceneBuildIndex)
    {
        Engine.objects.Clear();
        Engine.coroutines.Clear();
        Engine.layout(sceneBuildIndex);
    }
}
