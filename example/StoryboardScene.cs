/*
 * Builds the storyboard scene and then plays it as a scripted check. Build stacks three captioned
 * pictures inside one Content object, adds a Scroller object that carries StoryboardController,
 * and adds a continue button wired to a MenuButtonsController's MenuClicked. Play depends on
 * Build's object names: it reads Content's anchored y between Host steps and after a press, then
 * taps the button and waits for the Loading scene.
 */
using UnityEngine;

namespace Example
{
	/// <summary>Storyboard: the story's pictures scroll up by themselves until a press stops them; a
	/// button goes on to the game (through Loading).</summary>
	public static class StoryboardScene
	{
		public static void Build()
		{
			Shared.Setup();
			Make.Camera(5, new Vector3(0, 0, -10));
			Transform canvas = Make.Canvas();
			Transform content = Make.Ui("Content", canvas).transform;
			string[] captions = {
				"WASTE KEEPS FALLING FROM SPACE.",
				"THE SPACE SWEEPERS ARE CALLED UP.",
				"GRAB A GRAVITY HAT AND A HARPOON: CLEAN UP THE SKY!" };
			for (int i = 0; i < captions.Length; i++)
			{
				// Picture i is placed at y = -400·i, so the three pictures sit at 0, -400 and
				// -800.
				Make.Image("Picture" + (i + 1), content).transform.localPosition = new Vector3(0, -400 * i, 0);
				Make.Text("Picture" + (i + 1) + "/Caption", content, captions[i]);
			}
			Make.Ui("Scroller", content).AddComponent<StoryboardController>();
			Make.Button("BtnContinue", canvas, canvas.gameObject.AddComponent<MenuButtonsController>().MenuClicked);
		}

		public static void Play()
		{
			// The cast throws unless Content's transform is a RectTransform. The absolute path
			// must match the names that Build gives the objects.
			RectTransform content = (RectTransform)GameObject.Find("/Canvas/Content").transform;
			for (int i = 0; i < 3; i++)
			{
				Host.Run(2);
				Host.Say(string.Format("story scrolled to y={0:F0}", content.anchoredPosition.y));
			}
			Host.Press();
			Host.Say(string.Format("(pressed) story at y={0:F0}", content.anchoredPosition.y));
			Host.Run(2);
			Host.Say(string.Format("story stays at y={0:F0}", content.anchoredPosition.y));
			Host.Tap("/Canvas/BtnContinue");
			// 5 is the limit handed to RunUntil while it waits for the scene name to become
			// Loading.
			Host.RunUntil(() => Host.Scene == "Loading", 5);
		}
	}
}
