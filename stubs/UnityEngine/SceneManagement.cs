// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes load through EngineLoop.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineLoop.LoadScene(sceneName, null); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(EngineLoop.SceneName(sceneBuildIndex)); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Application.LoadLevelAsync(sceneName); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Application.LoadLevelAsync(sceneBuildIndex); }
	}
}
