/*
 * A player profile that holds a name and the progress of story and non-story quests, and moves
 * that progress to and from the game's quest manager around loading and saving.
 */
using TheLootCastle.lib.managers.game;

namespace TheLootCastle.lib.managers.player
{
    /// <summary>
    /// The player's profile: the name and the progress of the story and non-story quests.
    /// </summary>
    public class ProfileImpl : LORDELOR.managers.player.Profile
    {
        public QuestManager.QuestData[] StoryQuests;
        public QuestManager.QuestData[] NonStoryQuests;

        public ProfileImpl()
            : base("Player")
        {
            reset();
        }

        public override void afterLoading()
        {
            base.afterLoading();
            // Loading hands the stored arrays back to the quest manager, so quest progress follows
            // the loaded profile.
            Manager.GameStateManager.Quests.loadQuests(true, StoryQuests);
            Manager.GameStateManager.Quests.loadQuests(false, NonStoryQuests);
        }

        public override void beforeSaving()
        {
            base.beforeSaving();
            // Quest data is read just before saving, so the saved arrays hold the current progress
            // rather than what was loaded.
            StoryQuests = Manager.GameStateManager.Quests.getQuests(true);
            NonStoryQuests = Manager.GameStateManager.Quests.getQuests(false);
        }

        public override void reset()
        {
            base.reset();
            // A fresh profile starts with no quest data.
            StoryQuests = new QuestManager.QuestData[0];
            NonStoryQuests = new QuestManager.QuestData[0];
        }
    }
}
