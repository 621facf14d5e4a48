using UnityEngine;
using UnityEngine.Audio;

namespace Example
{
	/// <summary>The first scene: the logo while the title music fades in, then Loading.</summary>
	public static class LogoScene
	{
		public static void Build()
		{
			Shared.Setup();
			Make.Camera(5, new Vector3(0, 0, -10));
			Make.Image("Logo", Make.Canvas());
			Make.Obj<LogoController>("Logo").masterMixer = new AudioMixer { name = "Master" };
		}

		/// <summary>From the logo through Loading into the Game scene, then a run.</summary>
		public static void Play()
		{
			Host.RunUntil(() => Host.Scene == "Game", 20);
			GameScene.Play();
		}
	}
}
