using zaltanix.corebase;

namespace zaltanix.core.model.character
{
	/// <summary>
	/// The user's characters by id (the main one is "MAIN_PLAYER-" + the user id); characters
	/// refer to no other model, so every one resolves at once.
	/// </summary>
	public class CharacterWarehouse : DataWarehouse<Character>
	{
	}
}
