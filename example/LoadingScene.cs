using UnityEngine;

namespace Example
{
	/// <summary>Loading and LoadingSync: a space tip while the game moves on to the Game scene
	/// (LoadingSync saves first).</summary>
	public static class LoadingScene
	{
		public static void Build(bool sync)
		{
			Shared.Setup();
			Make.Camera(5, new Vector3(0, 0, -10));
			Transform canvas = Make.Canvas();
			Make.Text("SpaceTips/Tip", canvas);
			canvas.Find("SpaceTips").gameObject.AddComponent<SpaceTipsController>();
			Make.Obj<LoadingController>("Loading").syncFirst = sync;
		}

		public static void Play()
		{
			Host.RunUntil(() => Host.Scene == "Game", 20);
			GameScene.Play();
		}
	}
}
