namespace Zaltanix.Core.Game.Base.Systems
{
    /// <summary>
    /// The quests' system that DIQuestsSystemInstaller binds; QuestController fills the quests
    /// warehouse that the quests menu reads.
    /// </summary>
    public class QuestsSystem
    {
    }
}
