/*
 * Wraps one placed building. Template holds the per-type static table, whose arrays are indexed by
 * level, and Data holds the live per-instance state such as level, stored resources and the build
 * and boost timers. Properties read straight through to these two models. Every Get* lookup clamps
 * the requested level into its array's range, so a level past the end reuses the last entry and a
 * negative level uses entry 0. Template and Data are set only by Init, so an instance made with
 * the parameterless constructor throws on any property until Init runs.
 */
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.corebase.resources;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using UnityEngine;
using Zenject;

namespace zaltanix.buildings
{
    public class Building
    {
        public BuildingStaticModel Template { get; private set; }

        public BuildingDynamicModel Data { get; private set; }
		
		public string Id { get { return Data.id; } }
		
		public string TemplateId { get { return Template.id; } }
		
		public int Level { get { return Data.level; } }
		
		public int StoredResources { get { return Data.storedResources; }  }
		
		public int LastProductionTime { get { return Data.lastProductionTime;  } }
		
		public int StartBuildTime { get { return Data.startBuildTime;  } }
		
		/// <summary>
		/// Any non-zero flag counts as true, not only 1.
		/// </summary>
		public bool IsBuilding { get { return Data.bIsBuilding == 0 ? false : true; } }
		
		public bool IsBoosted { get { return Data.bIsBoosted == 0 ? false : true; } }
		
		public int BoostStartTime { get { return Data.boostStartTime; } }
		
		public string Name { get { return Template.name; } }
		
		public int Width { get { return Template.width; } }
		
		public int Height { get { return Template.height;  } }
		
		public string Category { get { return Template.category; } }
		
		public string WorkerRequired { get { return Template.worker_required; } }
		
		/// <summary>
		/// Levels 0 through MaxLevel each have a build_duration entry; for a 5-entry table MaxLevel
		/// is 4.
		/// </summary>
		public int MaxLevel { get { return Template.build_duration.Length - 1; } }
		
		public int BoostDuration { get { return Template.boost_duration; } }

        public double BoostFactor { get { return Template.boost_factor; } }

        /// <summary>
        /// Leaves Template and Data null, so the injector or caller must call Init before use.
        /// </summary>
        [Inject]
        public Building()
        {

        }
		
		public Building(BuildingStaticModel template, BuildingDynamicModel data)
		{
			Init(template, data);
		}
		
		/// <summary>
		/// Virtual so subclasses can extend setup; the two-argument constructor also goes through
		/// it.
		/// </summary>
		public virtual void Init(BuildingStaticModel template, BuildingDynamicModel data)
		{
			this.Template = template;
			this.Data = data;
		}

		/// <summary>
		/// resourceIndex picks which of the two build-resource tables to read: 0 for the first, 1
		/// for the second. Any other value returns the literal "none" without touching the
		/// template.
		/// </summary>
		public string GetBuildResource(int level, int resourceIndex)
		{
			string[] buildResource;
            
			switch (resourceIndex)
			{
				case 0:
					buildResource = Template.build_resource_1;
					break;
				case 1:
					buildResource = Template.build_resource_2;
					break;
				default:
					return "none";
			}
            
			// With a 3-entry table, level 5 clamps to index 2 and level -1 clamps to index 0.
			int index = Mathf.Clamp(level, 0, buildResource.Length - 1);
            
			return buildResource[index];
		}

		public int GetBuildCost(int level, int resourceIndex)
		{
			int[] buildCost;
            
			switch (resourceIndex)
			{
				case 0:
					buildCost = Template.build_cost_1;
					break;
				case 1:
					buildCost = Template.build_cost_2;
					break;
				default:
					// An unknown resource slot costs nothing.
					return 0;				
			}
            
			int index = Mathf.Clamp(level, 0, buildCost.Length - 1);
            
			return buildCost[index];
		}
        
		public int GetBuildDuration(int level)
		{
			int index = Mathf.Clamp(level, 0, Template.build_duration.Length - 1);
            
			return Template.build_duration[index];
		}
        
		public int GetExperienceReward(int level)
		{
			int index = Mathf.Clamp(level, 0, Template.experience_reward.Length - 1);
            
			return Template.experience_reward[index];
		}
        
		public int GetMainBuildingRequirement(int level)
		{
			int index = Mathf.Clamp(level, 0, Template.main_building_requeriment.Length - 1);
            
			return Template.main_building_requeriment[index];
		}
        
		public int GetMaxPerMainBuildingLevel(int mainBuildingLevel)
		{
			int index = Mathf.Clamp(mainBuildingLevel, 0, Template.max_per_main_building_level.Length - 1);
            
			return Template.max_per_main_building_level[index];
		}
        
		public string GetResourceProduced(int level)
		{
			int index = Mathf.Clamp(level, 0, Template.resource_produced.Length - 1);
            
			return Template.resource_produced[index];
		}
        
		public int GetResourceProduction(int level)
		{
			int index = Mathf.Clamp(level, 0, Template.resource_production.Length - 1);
            
			return Template.resource_production[index];
		}
        
		public int GetResourceStorage(int level)
		{
			int index = Mathf.Clamp(level, 0, Template.resource_storage.Length - 1);
            
			return Template.resource_storage[index];
		}

        public int GetBoostCost(int level)
        {
            int index = Mathf.Clamp(level, 0, Template.boost_cost.Length - 1);

            return Template.boost_cost[index];
        }
    }
}
