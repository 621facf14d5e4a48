using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>What every scene shares: the project's settings (screen, layers), and the objects the
	/// first scene holds and that live across loads (sound, resource managers with their prefabs, the
	/// transition screen).</summary>
	public static class Shared
	{
		public const int LAYER_BODIES = 8;
		public const int LAYER_PLAYER = 9;
		public const int LAYER_PROJECTILES = 10;

		private static GameObject soundManager;

		/// <summary>Called first by every scene builder; makes the persistent objects once.</summary>
		public static void Setup()
		{
			Screen.SetResolution(768, 1024, true);
			// The layer collision matrix: a character's parts, its hat and its shots never touch
			// one another.
			int[] own = { LAYER_BODIES, LAYER_PLAYER, LAYER_PROJECTILES };
			foreach (int a in own)
				foreach (int b in own) Physics2D.IgnoreLayerCollision(a, b);
			if (soundManager != null) return;
			soundManager = Sound();
			Prefabs.Managers();
			// The store is set up when the game starts, before any screen offers a purchase.
			Make.Obj<StoreManager>("StoreManager");
			Transition();
		}

		private static GameObject Sound()
		{
			SoundManager sound = Make.Obj<SoundManager>("SoundManager");
			sound.sfxClips = new AudioClip[SoundManager.SFX_MENU_TOGGLE_ON + 1];
			for (int i = 0; i < sound.sfxClips.Length; i++) sound.sfxClips[i] = new AudioClip { name = "sfx" + i };
			sound.musicClips = new[] { new AudioClip { name = "title" }, new AudioClip { name = "selection" }, null, new AudioClip { name = "game" } };
			return sound.gameObject;
		}

		/// <summary>The loading screen shown between scenes; its clips end by calling DoneExit and
		/// DoneEnter.</summary>
		private static void Transition()
		{
			Transform canvas = Make.Ui("TransitionCanvas", null).transform;
			GameObject screen = Make.Ui("Transition", canvas);
			Animator animator = screen.AddComponent<Animator>();
			animator.On("Exit", "DoneExit", 0.5f);
			animator.On("Enter", "DoneEnter", 0.5f);
			Make.Text("Footer/Text", screen.transform);
			Make.Text("TransitionMan/BreakingNews", screen.transform);
			Make.Text("TransitionMan/RonHeadline", screen.transform);
			Make.Ui("Background", screen.transform).AddComponent<RawImage>();
			screen.AddComponent<TransitionManager>();
		}

		/// <summary>/Canvas/MessageBox: the pop-up with its OK button.</summary>
		public static void AddMessageBox(Transform canvas)
		{
			GameObject box = Make.Ui("MessageBox", canvas);
			Make.Text("Panel/Title", box.transform);
			Make.Text("Panel/Message", box.transform);
			MessageBox component = box.AddComponent<MessageBox>();
			Make.Button("Panel/BtnOk", box.transform, component.OkClicked);
		}

		/// <summary>A button whose two labels show whether it can be pressed (gift, prize, ads).</summary>
		public static Button LabelledButton(string path, Transform parent, UnityEngine.Events.UnityAction onClick, params string[] texts)
		{
			Button button = Make.Button(path, parent, onClick);
			Make.Ui("EnabledLabel", button.transform);
			Make.Ui("DisabledLabel", button.transform);
			foreach (string text in texts) Make.Text(text, button.transform);
			return button;
		}
	}
}
