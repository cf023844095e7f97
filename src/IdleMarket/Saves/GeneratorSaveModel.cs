/*
 * Stored state of one generator; the field initializers give a new instance one gifted employee, a
 * queue of four and multipliers of 1.0.
 */
using Newtonsoft.Json;

namespace Zaltanix.IdleMarket.Saves
{
	public class GeneratorSaveModel 
	{
		public string id; 
		public string templateId;
		public int level;
		public int productIndex;
		public int employeesBought;
		public int employeesGifted = 1;
		public int researchLevel;
		public float[] employeesTimeLeft;
		public int maxPeopleInQueue = 4;

		public double speedMultiplier = 1.0;
		public double costMultiplier = 1.0;
		public double productionMultiplier = 1.0;
	}
}
