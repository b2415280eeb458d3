// Stand-in for Unity's UnityEngine.SceneManagement: SpawnController and test import it and call nothing in it;
// scenes are loaded through Application (see Engine.cs).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
