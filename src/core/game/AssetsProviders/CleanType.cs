namespace Zaltanix.Core.Game.AssetsProviders {
	// when the bundle an asset came from may be unloaded: when the scene is left, when asked, or never
	public enum CleanType {
		ON_EXIT_SCENE,
		MANUAL,
		NO_CLEAN
	}
}
