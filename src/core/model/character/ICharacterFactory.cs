namespace zaltanix.core.model.character
{
	/// <summary>
	/// Makes the runtime character of a template (static data) and its saved data (dynamic data).
	/// </summary>
	public interface ICharacterFactory<TCharacter, TStaticModel, TDynamicModel>
	{
		TCharacter Create(TStaticModel template, TDynamicModel data);
	}
}
