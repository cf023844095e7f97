namespace zaltanix.rest.reply
{
	/// <summary>
	/// The server result codes that the calls' events handler tells apart, with their values of
	/// ErrorCodesInverse.
	/// </summary>
	public enum ECallServerError
	{
		None = 99,
		BuildingsNone = 200,
		ItemsNone = 300,
		SkillsNone = 355,
		InventoryNone = 500,
		CharacterNone = 600,
		CombatLogNone = 1600,
		ClanNone = 1700,
		SocialNetworkLinkNone = 1900,
		SocialNetworkLinkAlreadyExists = 1901,
		SocialNetworkLinkDoesNotExist = 1902,
		ZombiesRoomNone = 20000,
		ZombiesImprovementNone = 20100,
		ZombiesBattleNone = 20200,
		ZombiesSquadNone = 20300,
		ZombiesPveNone = 20400,
		KillshowCardsNone = 30100
	}
}
