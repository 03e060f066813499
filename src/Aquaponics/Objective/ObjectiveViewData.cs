/*
 * An immutable holder for one objective's title, current progress and target, set once in the
 * constructor.
 */
namespace Aquaponics.Objective
{
    public class ObjectiveViewData : IObjectiveViewData
    {
        private string title;
        private int progress;
        private int target;

        public ObjectiveViewData(string _title, int _progress, int _target)
        {
            this.title = _title;
            this.progress = _progress;
            this.target = _target;
        }
        
        public string getTitle()
        {
            return this.title;
        }

        public int getProgress()
        {
            return this.progress;
        }

        public int getTarget()
        {
            return this.target;
        }
    }
}
