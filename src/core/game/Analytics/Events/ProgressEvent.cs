/*
 * Holds one progress analytics report. It carries a status and a world, optionally narrowed by
 * level and then phase, plus a score. Each constructor sets one combination of these fields.
 * Strings left out stay null, and score is 0 unless it is passed in.
 */
using Zaltanix.Core.Analytics;

namespace Zaltanix.Core.Game.Analytics.Events
{
    public class ProgressEvent : IEvent
    {
        /// <summary>
        /// REACHED, COMPLETED and Complete reuse the values of Start and Completed. Comparisons
        /// therefore treat each alias as the same status as its target.
        /// </summary>
        public enum EStatus
        {
            Unknown,
            Start,
            Fail,
            Completed,
            REACHED = Start,
            COMPLETED = Completed,
            Complete = Completed
        }

        public readonly EStatus status;
        public readonly string world;
        public readonly string level;
        public readonly string phase;
        public bool HasPhase
        {
            // An empty string counts as absent, the same as null.
            get { return !string.IsNullOrEmpty(phase); }
        }

        public bool HasLevel
        {
            get { return !string.IsNullOrEmpty(level); }
        }

        public readonly int score;

        public ProgressEvent(EStatus status, string world)
        {
            this.status = status;
            this.world = world;
            score = 0;
        }

        public ProgressEvent(EStatus status, string world, string level)
        {
            this.status = status;
            this.world = world;
            this.level = level;
            score = 0;
        }

        public ProgressEvent(EStatus status, string world, string level, string phase)
        {
            this.status = status;
            this.world = world;
            this.level = level;
            this.phase = phase;
            score = 0;
        }
        
        /// <summary>
        /// These score overloads leave level and phase null, so HasLevel and HasPhase report false.
        /// </summary>
        public ProgressEvent(EStatus status, string world, int score)
        {
            this.status = status;
            this.world = world;
            this.score = score;
        }
        public ProgressEvent(EStatus status, string world, string level, int score)
        {
            this.status = status;
            this.world = world;
            this.level = level;
            this.score = score;
        }

        public ProgressEvent(EStatus status, string world, string level, string phase, int score)
        {
            this.status = status;
            this.world = world;
            this.level = level;
            this.phase = phase;
            this.score = score;
        }
    }
}
