/*
 * Maps each scene name to the method that builds it, so Engine runs that builder when a scene is
 * loaded by name. Loading and LoadingSync share LoadingScene.Build and are told apart only by the
 * boolean passed in.
 */
using StandIn;

namespace Example
{
	/// <summary>The builder of every scene the scripts load, by name.</summary>
	public static class Scenes
	{
		public static void Register()
		{
			Engine.RegisterScene("Logo", LogoScene.Build);
			Engine.RegisterScene("Loading", () => LoadingScene.Build(false));
			Engine.RegisterScene("LoadingSync", () => LoadingScene.Build(true));
			Engine.RegisterScene("Game", GameScene.Build);
			Engine.RegisterScene("ExplorerSelection", SelectionScene.Build);
			Engine.RegisterScene("Prize", PrizeScene.Build);
			Engine.RegisterScene("HallOfTrash", HallOfTrashScene.Build);
			Engine.RegisterScene("AcroStickerAlbum", StickerAlbumScene.Build);
			Engine.RegisterScene("Credits", CreditsScene.Build);
			Engine.RegisterScene("Storyboard", StoryboardScene.Build);
			Engine.RegisterScene("Settings", SettingsScene.Build);
		}
	}
}
