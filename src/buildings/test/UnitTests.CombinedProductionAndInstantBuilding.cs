using zaltanix.buildings;
using zaltanix.resources;
using zaltanix.buildings.test;
using zaltanix.util;
using haxe.lang;
namespace zaltanix.buildings.test
{
	public partial class UnitTests : global::haxe.unit.TestCase
	{
		public virtual void  testCombinedProduction()
		{
			controller.UpdateTime(0);
			
			{
				
				string sTemplateId;
				string sInstanceId;
				BuildingStaticModel slot1_template;
				BuildingDynamicModel slot1_data;
				int errorCode;
				int produced_qt;
				sTemplateId = "LIFE_MINE";
				sInstanceId = "Test_Building_Data_01";
				slot1_template = controller.GetTemplate(sTemplateId);
				{
					//make the resource combined, well not quite.
					slot1_template.max_per_main_building_level[0] = 99;
					slot1_template.resource_produced[0] = "lives";
					slot1_template.resource_production[0] = 2;
					slot1_template.resource_storage[0] = 5;
					//remove the boost from the building
					slot1_template.boost_duration = 0;
					slot1_template.boost_factor = 1.0;
					//set the books to remove the lock notification from town on the resource
					slot1_template.build_duration[0] = 10;
					//make sure the user has everything needed to build.
					resources.Set(slot1_template.resource_produced[0], 5);
					resources.Set(slot1_template.build_resource_1[0], slot1_template.build_cost_1[0]);
					resources.Set(slot1_template.build_resource_2[0], slot1_template.build_cost_2[0]);
					resources.Set(resources.GetPremiumId(), resources.CalculateConversionToPremium("time", slot1_template.build_duration[0])); //Force it onto the currency used for instant build.
					
				}
				//verify with buildrequest.
				bool flag = controller.Create(sInstanceId, sTemplateId, null); //Want to test graph updates? Send the callback here, instead of this dummy null
				@assertTrue(flag);
				//bypass the timer visuals we will use in the demo during tests.
				flag = controller.FinishBuildInstantly(sInstanceId);
				@assertTrue(flag);
				
				
				errorCode = controller.ProduceCombinedResources(sInstanceId);
				produced_qt = controller.CollectResources(sInstanceId);
				slot1_data = controller.GetData(sInstanceId);
				@assertEquals(0, errorCode);
				@assertEquals(0, produced_qt); //Dont give resources
				@assertEquals(0, slot1_data.storedResources); //do this after so that the massages are easy to read if it fails.
				
				
				controller.UpdateTime(30 * 60);
				errorCode = controller.ProduceCombinedResources(sInstanceId);
				@assertEquals(0, errorCode); //production will not occur in 30 mins since the production rate is 2 per hour
				@assertEquals(0, slot1_data.storedResources); //do this after so that the massages are easy to read if it fails.
				
				
				//Bypass the lock visual, because that happens when this is called.
				resources.Set(slot1_template.resource_produced[0], 0);
				
				controller.UpdateTime(30 * 60);
				errorCode = controller.ProduceCombinedResources(sInstanceId);
				@assertEquals(200, controller.lastOperation.errorCode);
				@assertEquals(1, errorCode);
				@assertEquals(1, slot1_data.storedResources); //do this after so that the massages are easy to read if it fails.
				
				////Keep collecting the lives
				produced_qt = controller.CollectResources(sInstanceId);
				@assertEquals(1, produced_qt); //Collect some lives
				@assertEquals(0, slot1_data.storedResources); //do this after so that the massages are easy to read if it fails.
				
				
				////We should be able to produce now
				controller.UpdateTime(60 * 60);
				errorCode = controller.ProduceCombinedResources(sInstanceId);
				@assertEquals(200, controller.lastOperation.errorCode);
				@assertEquals(1, errorCode);
				@assertEquals(1, slot1_data.storedResources); //do this after so that the massages are easy to read if it fails.
				
				
				////Keep collecting the lives
				produced_qt = controller.CollectResources(sInstanceId);
				@assertEquals(1, produced_qt); //Collect some lives
				@assertEquals(0, slot1_data.storedResources); //do this after so that the massages are easy to read if it fails.
				
				@assertEquals(2, resources.Get(slot1_template.resource_produced[0]));
				
				controller.UpdateTime(5 * 60 * 60);
				errorCode = controller.ProduceCombinedResources(sInstanceId);
				@assertEquals(3, errorCode); //Production will stop at storage capacity of 5
				@assertEquals(3, slot1_data.storedResources); //do this after so that the massages are easy to read if it fails.
				
				produced_qt = controller.CollectResources(sInstanceId);
				@assertEquals(3, produced_qt); //Collect some lives
				@assertEquals(0, slot1_data.storedResources); //do this after so that the massages are easy to read if it fails.

			}
			
		}
		
		public virtual void  testCombinedProductionFail()
		{
			{
				string sTemplateId;
				string sInstanceId;
				BuildingDynamicModel instance_data;
				int errorCode;
				int produced_qt;
				sTemplateId = "RINGS_ENERGY";
				sInstanceId = "Test_Building_Data_01";
				BuildingStaticModel template = controller.GetTemplate(sTemplateId);
				{
					//Set the data so that the building does not need resources to build
					template.build_duration[0] = 0;
					//no resources needed to build
					template.build_resource_1[0] = "none";
					template.build_cost_1[0] = 0;
					//no resources needed to build
					template.build_resource_2[0] = "none";
					template.build_cost_2[0] = 0;
					//Option B
					template.resource_production[0] = 30;
					template.resource_storage[0] = 60;
					template.resource_produced[0] = "lives";
					
					resources.Set("lives", 0);
				}
				//verify constructor.
				bool flag = controller.Create(sInstanceId, sTemplateId, null); //Want to test graph updates? Send the callback here, instead of this dummy null
				@assertTrue(flag);
				
				errorCode = controller.ProduceCombinedResources(sInstanceId);
				produced_qt = controller.CollectResources(sInstanceId);
				instance_data = controller.GetData(sInstanceId);
				
				@assertEquals(0, errorCode);
				@assertEquals(0, produced_qt); //Dont give resources
				@assertEquals(0, instance_data.storedResources); //do this after so that the massages are easy to read if it fails.
				
				
				/////1 hour -> 30 lives
				controller.UpdateTime(60 * 60);
				errorCode = controller.ProduceCombinedResources(sInstanceId);
				produced_qt = controller.CollectResources(sInstanceId);
				resources.Store("lives", produced_qt);
				
				@assertEquals(30, errorCode);
				@assertEquals(30, produced_qt);
				@assertEquals(0, instance_data.storedResources); //do this after so that the massages are easy to read if it fails.
				
				errorCode = controller.ProduceCombinedResources(sInstanceId);
				produced_qt = controller.CollectResources(sInstanceId);
				resources.Store("lives", produced_qt);
				
				
				@assertEquals(0, errorCode);
				@assertEquals(0, produced_qt); //Dont give resources
				@assertEquals(0, instance_data.storedResources); //do this after so that the massages are easy to read if it fails.
				
				
				controller.UpdateTime(60 * 60 + 180);
				errorCode = controller.ProduceCombinedResources(sInstanceId);
				produced_qt = controller.CollectResources(sInstanceId);
				
				@assertEquals(0, errorCode);
				@assertEquals(0, produced_qt); //Dont give resources
				@assertEquals(0, instance_data.storedResources); //do this after so that the massages are easy to read if it fails.
			}
		}
		
		public virtual void  testCombinedProductionWhenFull()
		{
			{
				string sTemplateId;
				string sInstanceId;
				BuildingDynamicModel instance_data;
				int errorCode;
				int produced_qt;
				sTemplateId = "RINGS_ENERGY";
				sInstanceId = "Test_Building_Data_01";
				BuildingStaticModel template = controller.GetTemplate(sTemplateId);
				{
					//Set the data so that the building does not need resources to build
					template.build_duration[0] = 0;
					//no resources needed to build
					template.build_resource_1[0] = "none";
					template.build_cost_1[0] = 0;
					//no resources needed to build
					template.build_resource_2[0] = "none";
					template.build_cost_2[0] = 0;
					//Option B
					template.resource_production[0] = 30;
					template.resource_storage[0] = 60;
					template.resource_produced[0] = "lives";
					
					resources.Set("lives", 60);
				}
				//verify constructor.
				bool flag = controller.Create(sInstanceId, sTemplateId, null); //Want to test graph updates? Send the callback here, instead of this dummy null
				@assertTrue(flag);
				
				errorCode = controller.ProduceCombinedResources(sInstanceId);
				produced_qt = controller.CollectResources(sInstanceId);
				instance_data = controller.GetData(sInstanceId);
				
				@assertEquals(0, errorCode);
				@assertEquals(0, produced_qt); //Dont give resources
				@assertEquals(0, instance_data.storedResources); //do this after so that the massages are easy to read if it fails.
				
				controller.UpdateTime(60 * 60);
				errorCode = controller.ProduceCombinedResources(sInstanceId);
				produced_qt = controller.CollectResources(sInstanceId);
				resources.Store("lives", produced_qt);
				
				@assertEquals(0, errorCode);
				@assertEquals(0, produced_qt); //Dont give resources
				@assertEquals(0, instance_data.storedResources); //do this after so that the massages are easy to read if it fails.
				
				
				resources.Spend("lives", 3);
				
				errorCode = controller.ProduceCombinedResources(sInstanceId);
				produced_qt = controller.CollectResources(sInstanceId);
				
				@assertEquals(0, errorCode);
				@assertEquals(0, produced_qt); //Dont give resources
				@assertEquals(0, instance_data.storedResources); //do this after so that the massages are easy to read if it fails.
			}
		}
		
		public virtual void  testProductionPrecision()
		{
			controller.UpdateTime(0);
			
			{
				
				string sTemplateId;
				string sInstanceId;
				BuildingStaticModel slot1_template;
				sTemplateId = "TAVERN";
				sInstanceId = "Test_Building_Data_01";
				slot1_template = controller.GetTemplate(sTemplateId);
				{
					slot1_template.max_per_main_building_level[0] = 99;
					slot1_template.resource_produced[0] = "gold";
					slot1_template.resource_production[0] = 2;
					slot1_template.resource_storage[0] = 10;
					//Remove the boost factor
					slot1_template.boost_duration = 0;
					slot1_template.boost_factor = 1.0;
					//make sure the user has everything needed to build.
					resources.Set(slot1_template.build_resource_1[0], slot1_template.build_cost_1[0]);
					resources.Set(slot1_template.build_resource_2[0], slot1_template.build_cost_2[0]);
					resources.Set(resources.GetPremiumId(), resources.CalculateConversionToPremium("time", slot1_template.build_duration[0])); //Force it onto the currency used for instant build.
				}
				//verify constructor.
				bool flag = controller.Create(sInstanceId, sTemplateId, null); //Want to test graph updates? Send the callback here, instead of this dummy null
				@assertTrue(flag);
				//bypass the timer visuals we will use in the demo during tests.
				flag = controller.FinishBuildInstantly(sInstanceId);
				@assertTrue(flag);
				
				
				controller.UpdateTime(45 * 60);
				//Should yield 1 coin
				int produced_qt = controller.ProduceResources(sInstanceId);
				@assertEquals(1, produced_qt);
				
				controller.UpdateTime(60 * 60);
				//Should yield 1 coin
				produced_qt = controller.ProduceResources(sInstanceId);
				@assertEquals(1, produced_qt);
			}
		}
		
		public virtual void  testInstantBuilding()
		{
			controller.UpdateTime(0);
			
			{
				
				string sTemplateId;
				string sInstanceId;
				BuildingStaticModel slot1_template;
				BuildingDynamicModel slot1_data;
				sTemplateId = "TAVERN";
				sInstanceId = "Test_Building_Data_01";
				slot1_template = controller.GetTemplate(sTemplateId);
				{
					slot1_template.max_per_main_building_level[0] = 999;
					
					slot1_template.build_resource_1[0] = "wood";
					slot1_template.build_cost_1[0] = 100;
					
					slot1_template.build_resource_2[0] = "none";
					slot1_template.build_cost_2[0] = 0;
					
					
					resources.Set("wood", 99999);
					resources.Set(resources.GetPremiumId(), 99999);
					
					slot1_template.build_duration[0] = 10;
					
					slot1_template.build_resource_1[0] = "wood";
					slot1_template.build_cost_1[0] = 100;
					
					slot1_template.build_resource_2[0] = "none";
					slot1_template.build_cost_2[0] = 0;
					
				}
				resources.Set("gems", 500);
				bool flag = controller.CreateInstantly(sInstanceId, sTemplateId, null);
				//Want to test graph updates? Send the callback here, instead of this dummy null
				@assertTrue(flag);
				
				@assertEquals(498, resources.Get("gems"));
				
				//test BuildInstantly Method
				//Reset building
				slot1_template.build_duration[1] = 10;
				resources.Set("gems", 500);
				flag = controller.BuildInstantly(sInstanceId, 0);
				//Want to test graph updates? Send the callback here, instead of this dummy null
				@assertTrue(flag);
				
				@assertEquals(498, resources.Get("gems"));
				
				
				//Test performing with no gems available
				sInstanceId = "Test_Building_Data_02";
				slot1_template.build_duration[0] = 0;
				resources.Set("gems", 500);
				flag = controller.Create(sInstanceId, sTemplateId, null);
				//Want to test graph updates? Send the callback here, instead of this dummy null
				@assertTrue(flag);
				
				//bypass the timer visuals we will use in the demo during tests.
				flag = controller.FinishBuildInstantly(sInstanceId);
				@assertFalse(flag);
				
				@assertEquals(500, resources.Get("gems"));
				
				
				//Test performing with no gems available
				sInstanceId = "Test_Building_Data_03";
				slot1_template.build_duration[0] = 0;
				resources.Set("gems", 500);
				flag = controller.CreateInstantly(sInstanceId, sTemplateId, null);
				//Want to test graph updates? Send the callback here, instead of this dummy null
				slot1_data = controller.GetData(sInstanceId);
				
				@assertTrue(flag);
				@assertEquals(0, slot1_data.bIsBuilding);
				@assertEquals(0, slot1_data.level);
				@assertEquals(499, resources.Get("gems"));
				
				
				
				//Test BuildInstantly with no resources
				sInstanceId = "Test_Building_Data_03";
				slot1_template.build_duration[1] = 0;
				int cost = controller.CalculateBuildPremiumCost(sInstanceId, 1);
				resources.Set("gems", cost);
				
				flag = controller.BuildInstantly(sInstanceId, 1);
				//Want to test graph updates? Send the callback here, instead of this dummy null
				@assertTrue(flag);
				
				@assertEquals(0, resources.Get("gems"));
			}
		}
	}
}
