/*
 * Plain data holder for one guide step's settings: public fields with no behavior of their own.
 */
namespace KingAssist.Config
{
	internal class GuideStepConfig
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
