/*
 * Lists gacha reward kinds as ints: NONE is 0, then RESOURCES 1 through SKINS 4.
 */
namespace zaltanix.coreserver.gachas {
	public enum GachaType:int{
		NONE=0,
		RESOURCES,
		ITEMS,
		CHARACTERS,
		SKINS,
	}
}
