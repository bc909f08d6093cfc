// Stand-in for UnityEngine.SceneManagement: a scene loads at the start of the next frame through Engine.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }

		public static void LoadScene(int sceneBuildIndex) { Engine.RequestSceneLoad(sceneBuildIndex); }
	}
}
