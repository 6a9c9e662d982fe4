/*
 * Holds one task-guide step as public fields: ids, parameters, tip and dialog text, position, save
 * flag, four prize strings and display hints.
 */
using KingAssist.Game;

namespace KingAssist.Config
{
    class GuideStepConfig
    {
        public string stepId;
        public string params__;
        public string guideTips;
        public string dialog;
        public int posIndex;
        public bool isNeedSave;
        public string prize1;
        public string prize2;
        public string prize3;
        public string prize4;

        public string arrowType;
        public string effect;
    }
}
