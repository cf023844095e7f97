/*
 * Joins a quest's template with the user's saved progress for it. The constructor takes the goal
 * count from the template, parses each goal's counting context, and pads the saved progress arrays
 * so every goal index can be read. The getters then read the template and saved data by goal or
 * reward index.
 */
using System;
using Zaltanix.Frameworks.MVC;
using Zenject;

namespace Zaltanix.Core.Game.Base.Model.Quests
{
    /// <summary>
    /// A quest of the user: its template (goals and rewards) joined with its progress. Each goal
    /// watches a statistic (parameter) until it reaches the target value, counted from zero
    /// (Accumulated) or from the quest's start (Delta).
    /// </summary>
    public class Quest : IModel
    {
        public enum EContext
        {
            Accumulated,
            Delta
        }

        public string Id { get; set; }
        public QuestStaticModel Template { get; private set; }
        public QuestDynamicModel Data { get; private set; }
        public EContext[] GoalContext { get; private set; }

        public bool IsCompleted { get { return Data.completed; } }
        public bool IsClaimed { get { return Data.claimed; } }

        public Quest(QuestStaticModel template, QuestDynamicModel data)
        {
            Template = template;
            Data = data;
            Id = data.id;

            // The parameter array sets the number of goals; the other template arrays are read at
            // the same indexes.
            int goals = template.parameter.Length;
            GoalContext = new EContext[goals];
            for (int i = 0; i < goals; i++)
            {
                // A missing or empty context counts as Accumulated, and names match
                // case-insensitively: goal_context ["delta"] with three goals gives Delta,
                // Accumulated, Accumulated. Any other name makes Enum.Parse throw.
                string context = i < template.goal_context.Length ? template.goal_context[i] : null;
                GoalContext[i] = string.IsNullOrEmpty(context) ? EContext.Accumulated : (EContext)Enum.Parse(typeof(EContext), context, true);
            }

            // the progress of each goal, as a fraction and as text
            if (Data.progress == null || Data.progress.Length < goals)
            {
                // A short saved array grows to the goal count, keeping its values and filling the
                // rest with zero: [0.5] with three goals becomes [0.5, 0, 0]. A longer array is
                // kept as it is.
                float[] progress = new float[goals];
                if (Data.progress != null)
                    Array.Copy(Data.progress, progress, Data.progress.Length);
                Data.progress = progress;
            }
            if (Data.visual_progress == null || Data.visual_progress.Length < goals)
            {
                // Same padding for the text progress, with the new entries left null.
                string[] visualProgress = new string[goals];
                if (Data.visual_progress != null)
                    Array.Copy(Data.visual_progress, visualProgress, Data.visual_progress.Length);
                Data.visual_progress = visualProgress;
            }
        }

        public string GetParameter(int goal)
        {
            return Template.parameter[goal];
        }

        public double GetTargetValueDouble(int goal)
        {
            return Template.target_value[goal];
        }

        public string GetResourceRewardId(int reward)
        {
            return Template.reward_resource[reward];
        }

        public int GetResourceRewardAmount(int reward)
        {
            return Template.reward_amount[reward];
        }

        public float GetProgress(int goal)
        {
            return Data.progress[goal];
        }

        public string GetVisualProgress(int goal)
        {
            return Data.visual_progress[goal];
        }

        /// <summary>
        /// Zenject factory that builds a Quest from its template and saved data.
        /// </summary>
        public class Factory : Factory<QuestStaticModel, QuestDynamicModel, Quest>
        {
        }
    }
}
