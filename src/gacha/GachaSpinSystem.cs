namespace zaltanix.gacha {
	// The gacha spins' system that DIGachaInstaller binds; a spin is launched with CallSpinLaunch.
	public class GachaSpinSystem {
	}
}
