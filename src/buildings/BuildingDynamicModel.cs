/*
 * Holds one building instance's changing state as public fields, with no methods or validation.
 */
namespace zaltanix.buildings
{
    public class BuildingDynamicModel
    {
        public string id;
        public string templateId;
        public int level;
        public int storedResources;
        public int lastProductionTime;
        public int startBuildTime;
        /// <summary>
        /// These flags are plain ints, and nothing here limits them to zero or one.
        /// </summary>
        public int bIsBuilding;
        public int bIsBoosted;
        public int boostStartTime;
        public int position;
    }
}
