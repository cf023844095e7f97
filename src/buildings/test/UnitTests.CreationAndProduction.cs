/*
 * Exercises a buildings controller through a clock and a resource store that every lifecycle test
 * shares. Lifecycle tests set the clock with UpdateTime, edit the TAVERN template from GetTemplate
 * in place and fund the store. They then drive Create, Build, CheckBuildCompletion, FinishBuild or
 * FinishBuildInstantly and inspect the model that GetData returns. Production tests call the
 * static Calculate helpers directly with fixed times in seconds, and testProduction runs
 * ProduceResources and CollectResources as the clock advances. Each assertion receives a
 * DynamicObject holding the test method's name, the class name and a file name.
 */
using haxe.lang;

namespace zaltanix.buildings.test
{
	public partial class UnitTests : global::haxe.unit.TestCase
	{
		/// <summary>
		/// Follows one building from paid creation to its first completed level. It checks that
		/// Create deducts the level-0 cost, that the building sits at level -1 while under
		/// construction, and that FinishBuild lifts it to level 0 once the clock reaches the build
		/// duration.
		/// </summary>
		public virtual void testCreation()
		{
			// The clock starts at 0 so that the later UpdateTime(10) lands exactly on the end of
			// the 10-second level-0 build.
			this.controller.UpdateTime(0);
			global::zaltanix.buildings.BuildingStaticModel acTemplate = null;
			global::zaltanix.buildings.BuildingDynamicModel dataObject = null;
			// The template is edited in place before Create, so Create reads these index-0 values,
			// which are the level-0 limit, duration and two-resource cost.
			acTemplate = this.controller.GetTemplate("TAVERN");
			acTemplate.max_per_main_building_level[0] = 1;
			acTemplate.build_duration[0] = 10;
			acTemplate.build_resource_1[0] = "wood";
			acTemplate.build_cost_1[0] = 100;
			acTemplate.build_resource_2[0] = "gold";
			acTemplate.build_cost_2[0] = 50;
			// The store is funded above both costs, with 500 wood against 100 and 100 gold against
			// 50, so Create cannot fail for lack of funds.
			this.resources.Set(acTemplate.build_resource_1[0], 500);
			this.resources.Set(acTemplate.build_resource_2[0], 100);
			// Checking the balances first means the later 400 can only come from Create's
			// deduction.
			this.assertEquals(500, this.resources.Get(acTemplate.build_resource_1[0]), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (456) )}));
			this.assertEquals(100, this.resources.Get(acTemplate.build_resource_2[0]), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (457) )}));
			bool response;
			// The template is named here by acTemplate.id, and no completion callback is passed.
			response = this.controller.Create("Test_Building_Data_01", acTemplate.id, default(global::haxe.lang.Function));
			this.assertTrue(response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (461) )}));
			// 500 - 100 = 400 wood; the gold side, which would fall from 100 to 50, is not
			// asserted.
			this.assertEquals(400, this.resources.Get(acTemplate.build_resource_1[0]), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (462) )}));
			dataObject = this.controller.GetData("Test_Building_Data_01");
			bool wasProduction;
			// bIsBuilding is an integer flag, so building is taken to mean the value 1.
			wasProduction = dataObject.bIsBuilding == 1;
			// Level -1 marks a building whose first construction has not yet finished.
			this.assertEquals(-1, dataObject.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (468) )}));
			this.assertTrue(wasProduction, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (469) )}));
			this.assertEquals(0, dataObject.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (470) )}));
			// Start time 0 plus build_duration 10 gives completion at 10, the earliest moment
			// FinishBuild is expected to succeed.
			this.controller.UpdateTime(10);
			response = this.controller.FinishBuild("Test_Building_Data_01");
			this.assertTrue(response, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (476) )}));
			// dataObject was fetched before FinishBuild, yet level 0 is expected here, so the test
			// relies on GetData returning the object the controller updates rather than a
			// snapshot.
			this.assertEquals(0, dataObject.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreation", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (477) )}));
		}
		
		
		/// <summary>
		/// Covers a build whose duration has already elapsed. CheckBuildCompletion must report
		/// true, and FinishBuildInstantly then completes it, leaving level 0, the flag cleared and
		/// the production clock set to the current time.
		/// </summary>
		public virtual void testCheckFinished()
		{
			this.controller.UpdateTime(0);
			string tmpAddress;
			tmpAddress = "TAVERN";
			string tmpData;
			tmpData = "Test_Building_Data_02";
			// This test names no resources itself. It funds each level-0 cost resource with
			// exactly its cost, whatever values the template holds when the test runs.
			global::zaltanix.buildings.BuildingStaticModel acTemplate = default(global::zaltanix.buildings.BuildingStaticModel);
			acTemplate = this.controller.GetTemplate(tmpAddress);
			// A limit of 99 keeps the per-main-building cap from blocking Create.
			acTemplate.max_per_main_building_level[0] = 99;
			// With a 2-second build started at 0, the build is due at time 2.
			acTemplate.build_duration[0] = 2;
			this.resources.Set(acTemplate.build_resource_1[0], acTemplate.build_cost_1[0]);
			this.resources.Set(acTemplate.build_resource_2[0], acTemplate.build_cost_2[0]);
			this.controller.UpdateTime(0);
			bool vbResponse;
			// Here the template is passed by its address string "TAVERN" instead of acTemplate.id.
			vbResponse = this.controller.Create(tmpData, tmpAddress, default(global::haxe.lang.Function));
			this.assertTrue(vbResponse, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (504) )}));
			// At time 5 the build is 3 seconds past its due time of 2.
			this.controller.UpdateTime(5);
			bool stopBuilding;
			stopBuilding = this.controller.CheckBuildCompletion(tmpData);
			this.assertTrue(stopBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (509) )}));
			// Completion is carried out only when the check reported the build as done.
			if (stopBuilding)
			{
				stopBuilding = this.controller.FinishBuildInstantly(tmpData, default(global::haxe.lang.Function));
			}
			global::zaltanix.buildings.BuildingDynamicModel dataObject = default(global::zaltanix.buildings.BuildingDynamicModel);
			dataObject = this.controller.GetData(tmpData);
			bool wasProduction;
			wasProduction = dataObject.bIsBuilding == 1;
			this.assertEquals(0, dataObject.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (520) )}));
			this.assertFalse(wasProduction, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (521) )}));
			this.assertEquals(0, dataObject.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (522) )}));
			// lastProductionTime is expected to equal 5, the clock at finishing, not 2, the time
			// the build fell due. Production time is therefore counted from when completion is
			// processed.
			this.assertEquals(5, dataObject.lastProductionTime, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckFinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (523) )}));
		}
		
		
		/// <summary>
		/// The opposite case to testCheckFinished: checked halfway through a 10-second build,
		/// CheckBuildCompletion must return false and the building must stay at level -1 with its
		/// building flag set.
		/// </summary>
		public virtual void testCheckUnfinished()
		{
			this.controller.UpdateTime(0);
			string tmpAddress;
			tmpAddress = "TAVERN";
			string tmpData;
			tmpData = "Test_Building_Data_03";
			global::zaltanix.buildings.BuildingStaticModel acTemplate;
			acTemplate = this.controller.GetTemplate(tmpAddress);
			acTemplate.max_per_main_building_level[0] = 1;
			acTemplate.build_resource_1[0] = "wood";
			acTemplate.build_cost_1[0] = 100;
			// A second resource of "none" with cost 0 makes wood the only resource the build
			// needs.
			acTemplate.build_resource_2[0] = "none";
			acTemplate.build_cost_2[0] = 0;
			// 200 wood covers the 100 cost, so Create succeeds.
			this.resources.Set("wood", 200);
			acTemplate.build_duration[0] = 10;
			this.controller.UpdateTime(0);
			bool vbResponse;
			vbResponse = this.controller.Create(tmpData, tmpAddress, default(global::haxe.lang.Function));
			this.assertTrue(vbResponse, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckUnfinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (549) )}));
			// At 5 seconds into a 10-second build the build is not yet due.
			this.controller.UpdateTime(5);
			bool stopBuilding;
			stopBuilding = this.controller.CheckBuildCompletion(tmpData);
			this.assertFalse(stopBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckUnfinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (554) )}));
			global::zaltanix.buildings.BuildingDynamicModel dataObject = default(global::zaltanix.buildings.BuildingDynamicModel);
			dataObject = this.controller.GetData(tmpData);
			bool wasProduction;
			wasProduction = dataObject.bIsBuilding == 1;
			// No completion step was run, so the level stays -1 and nothing has been stored.
			this.assertEquals(-1, dataObject.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckUnfinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (560) )}));
			this.assertTrue(wasProduction, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckUnfinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (561) )}));
			this.assertEquals(0, dataObject.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCheckUnfinished", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (562) )}));
		}
		
		
		/// <summary>
		/// Upgrades from level 0 to level 1. It configures costs and durations at indices 0 and 1,
		/// creates the building, requests level 1 through Build, advances past the level-1 duration
		/// and finishes it instantly.
		/// </summary>
		public virtual void testUpgrade()
		{
			this.controller.UpdateTime(0);
			string tmpAddress;
			tmpAddress = "TAVERN";
			string tmpData;
			tmpData = "Test_Building_Data_04";
			global::zaltanix.buildings.BuildingStaticModel acTemplate;
			acTemplate = this.controller.GetTemplate(tmpAddress);
			acTemplate.max_per_main_building_level[0] = 1;
			// A level-0 duration of 0 means the first build is due as soon as the building is
			// created at time 0.
			acTemplate.build_duration[0] = 0;
			acTemplate.build_resource_1[0] = "wood";
			acTemplate.build_cost_1[0] = 100;
			acTemplate.build_resource_2[0] = "none";
			acTemplate.build_cost_2[0] = 0;
			// Index 1 holds the level-1 cost and duration, which Build reads when asked for level
			// 1.
			acTemplate.build_resource_1[1] = "wood";
			acTemplate.build_cost_1[1] = 100;
			acTemplate.build_resource_2[1] = "none";
			acTemplate.build_cost_2[1] = 0;
			acTemplate.build_duration[1] = 10;
			// 9999 wood covers both 100-wood costs, 200 in total, with room to spare.
			this.resources.Set("wood", 9999);
			bool vbResponse;
			vbResponse = this.controller.Create(tmpData, tmpAddress, default(global::haxe.lang.Function));
			this.assertTrue(vbResponse, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (591) )}));
			// Build to level 1 is requested right after Create, with no time advance and no
			// FinishBuild call in between, and is expected to succeed.
			vbResponse = this.controller.Build(tmpData, 1, default(global::haxe.lang.Function));
			this.assertTrue(vbResponse, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (595) )}));
			// Time 20 is past the 10-second level-1 duration counted from time 0.
			this.controller.UpdateTime(20);
			vbResponse = this.controller.CheckBuildCompletion(tmpData);
			this.assertTrue(vbResponse, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (600) )}));
			vbResponse = this.controller.FinishBuildInstantly(tmpData, default(global::haxe.lang.Function));
			this.assertTrue(vbResponse, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (604) )}));
			global::zaltanix.buildings.BuildingDynamicModel dataObject = default(global::zaltanix.buildings.BuildingDynamicModel);
			dataObject = this.controller.GetData(tmpData);
			bool wasProduction;
			wasProduction = dataObject.bIsBuilding == 1;
			// Level 1 and a cleared building flag show that the upgrade finished.
			this.assertEquals(1, dataObject.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (610) )}));
			this.assertFalse(wasProduction, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (611) )}));
		}
		
		
		/// <summary>
		/// Checks the boosted part of production on its own. dp is 10 and multiplier is 2 in every
		/// case, and factor is 3600 in every case. The expected values fit the following rule: only
		/// the seconds of [startTime, worldTime] that fall inside [duration, duration + 3600]
		/// count, at 10 per 3600 seconds.
		/// </summary>
		public virtual void testBoostedProduction()
		{
			int startTime;
			startTime = 0;
			int duration;
			duration = 0;
			int factor;
			factor = 0;
			double multiplier;
			multiplier = 0;
			int worldTime;
			worldTime = 0;
			double production;
			int defaultProduction;
			defaultProduction = 10;
			startTime = 0;
			duration = 0;
			factor = 3600;
			multiplier = 2;
			worldTime = 3600;
			// Boost window 0..3600 and interval 0..3600 overlap for 3600 seconds, which gives 10.
			production = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(defaultProduction, startTime, duration, factor, multiplier, worldTime);
			this.assertEquals(10.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (633) )}));
			int defaultProduction1;
			defaultProduction1 = 10;
			startTime = 0;
			duration = 7200;
			factor = 3600;
			multiplier = 2;
			worldTime = 3600;
			// With duration 7200 the window is 7200..10800 and the interval is 0..3600. They do
			// not overlap, so the result is 0.
			production = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(defaultProduction1, startTime, duration, factor, multiplier, worldTime);
			this.assertEquals(0.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (645) )}));
			int defaultProduction2;
			defaultProduction2 = 10;
			startTime = 0;
			duration = 0;
			factor = 3600;
			multiplier = 2;
			worldTime = 3601;
			// An interval of 0..3601 still overlaps the window 0..3600 for only 3600 seconds, so
			// the result stays 10 and the excess second adds nothing.
			production = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(defaultProduction2, startTime, duration, factor, multiplier, worldTime);
			this.assertEquals(10.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (657) )}));
			int defaultProduction3;
			defaultProduction3 = 10;
			startTime = 4000;
			duration = 0;
			factor = 3600;
			multiplier = 2;
			worldTime = 10000;
			// The interval starts at 4000, after the window 0..3600 has ended, so the result is 0.
			production = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(defaultProduction3, startTime, duration, factor, multiplier, worldTime);
			this.assertEquals(0.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (669) )}));
			int defaultProduction4;
			defaultProduction4 = 10;
			startTime = 0;
			duration = 0;
			factor = 3600;
			multiplier = 2;
			worldTime = 1800;
			// An interval of 0..1800 lies wholly inside the window, and 1800 of 3600 seconds gives
			// 5.
			production = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(defaultProduction4, startTime, duration, factor, multiplier, worldTime);
			this.assertEquals(5.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (681) )}));
			int defaultProduction5;
			defaultProduction5 = 10;
			startTime = 1800;
			duration = 0;
			factor = 3600;
			multiplier = 2;
			worldTime = 2160;
			// An interval of 1800..2160 overlaps the window for 360 seconds, and 10 * 360 / 3600
			// gives 1.
			production = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(defaultProduction5, startTime, duration, factor, multiplier, worldTime);
			this.assertEquals(1.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (693) )}));
			int defaultProduction6;
			defaultProduction6 = 10;
			startTime = 1800;
			duration = 0;
			factor = 3600;
			multiplier = 2;
			worldTime = 10000;
			// An interval of 1800..10000 is clipped to 1800..3600 by the window, and 1800 seconds
			// gives 5.
			production = global::zaltanix.buildings.BuildingsController.CalculateBoostedProduction(defaultProduction6, startTime, duration, factor, multiplier, worldTime);
			this.assertEquals(5.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBoostedProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (705) )}));
		}
		
		
		/// <summary>
		/// Checks plain production: unitsPerHour * (worldTime - startTime) / 3600, with times in
		/// seconds.
		/// </summary>
		public virtual void testRegularProduction()
		{
			int startTime;
			startTime = 0;
			int worldTime;
			worldTime = 0;
			double production;
			double unitsPerHour;
			unitsPerHour = 10;
			startTime = 0;
			worldTime = 3600;
			// 10 * 3600 / 3600 = 10.
			production = global::zaltanix.buildings.BuildingsController.CalculateRegularProduction(unitsPerHour, startTime, worldTime);
			this.assertEquals(10.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testRegularProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (721) )}));
			double unitsPerHour1;
			unitsPerHour1 = 10;
			startTime = 0;
			worldTime = 7200;
			// 10 * 7200 / 3600 = 20.
			production = global::zaltanix.buildings.BuildingsController.CalculateRegularProduction(unitsPerHour1, startTime, worldTime);
			this.assertEquals(20.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testRegularProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (729) )}));
			double unitsPerHour2;
			unitsPerHour2 = 10;
			startTime = 3600;
			worldTime = 7200;
			// Only the elapsed interval counts: 7200 - 3600 = 3600 seconds, which gives 10.
			production = global::zaltanix.buildings.BuildingsController.CalculateRegularProduction(unitsPerHour2, startTime, worldTime);
			this.assertEquals(10.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testRegularProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (737) )}));
			double unitsPerHour3;
			unitsPerHour3 = 10;
			startTime = 0;
			worldTime = 0;
			// Zero elapsed time gives 0.
			production = global::zaltanix.buildings.BuildingsController.CalculateRegularProduction(unitsPerHour3, startTime, worldTime);
			this.assertEquals(0.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testRegularProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (745) )}));
			double unitsPerHour4;
			unitsPerHour4 = 10;
			startTime = 0;
			worldTime = 360;
			// 10 * 360 / 3600 = 1, a tenth of an hour.
			production = global::zaltanix.buildings.BuildingsController.CalculateRegularProduction(unitsPerHour4, startTime, worldTime);
			this.assertEquals(1.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testRegularProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (753) )}));
		}
		
		
		/// <summary>
		/// Checks combined production with a boost from 1800 to 3600 at factor 2 and 10 units per
		/// hour. The expected values fit regular output over [startTime, worldTime] with the
		/// seconds inside the boost window counted at twice the rate.
		/// </summary>
		public virtual void testTotalProduction()
		{
			int startTime;
			startTime = 0;
			int boostStartTime;
			boostStartTime = 0;
			int boostDuration;
			boostDuration = 0;
			double boostFactor;
			boostFactor = 0;
			int worldTime;
			worldTime = 0;
			double production;
			int defaultProduction;
			defaultProduction = 10;
			startTime = 0;
			boostStartTime = 1800;
			boostDuration = 1800;
			boostFactor = 2;
			worldTime = 1800;
			// 0..1800 ends just as the boost begins, so only regular output counts: 5.
			production = global::zaltanix.buildings.BuildingsController.CalculateProduction(defaultProduction, startTime, boostStartTime, boostDuration, boostFactor, worldTime);
			this.assertEquals(5.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (775) )}));
			int defaultProduction1;
			defaultProduction1 = 10;
			startTime = 0;
			boostStartTime = 1800;
			boostDuration = 1800;
			boostFactor = 2;
			worldTime = 3600;
			// 0..1800 gives 5 regular, and 1800..3600 boosted gives 10, for a total of 15.
			production = global::zaltanix.buildings.BuildingsController.CalculateProduction(defaultProduction1, startTime, boostStartTime, boostDuration, boostFactor, worldTime);
			this.assertEquals(15.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (786) )}));
			int defaultProduction2;
			defaultProduction2 = 10;
			startTime = 0;
			boostStartTime = 1800;
			boostDuration = 1800;
			boostFactor = 2;
			worldTime = 5400;
			// 15 up to 3600, plus 5 for 3600..5400 after the boost has ended, gives 20.
			production = global::zaltanix.buildings.BuildingsController.CalculateProduction(defaultProduction2, startTime, boostStartTime, boostDuration, boostFactor, worldTime);
			this.assertEquals(20.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (797) )}));
			int defaultProduction3;
			defaultProduction3 = 10;
			startTime = 0;
			boostStartTime = 1800;
			boostDuration = 1800;
			boostFactor = 2;
			worldTime = 7200;
			// 15 up to 3600, plus 10 for 3600..7200, gives 25.
			production = global::zaltanix.buildings.BuildingsController.CalculateProduction(defaultProduction3, startTime, boostStartTime, boostDuration, boostFactor, worldTime);
			this.assertEquals(25.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (808) )}));
			int defaultProduction4;
			defaultProduction4 = 10;
			startTime = 1800;
			boostStartTime = 1800;
			boostDuration = 1800;
			boostFactor = 2;
			worldTime = 3600;
			// The interval 1800..3600 lies entirely inside the boost, 1800 seconds at double rate,
			// so 10.
			production = global::zaltanix.buildings.BuildingsController.CalculateProduction(defaultProduction4, startTime, boostStartTime, boostDuration, boostFactor, worldTime);
			this.assertEquals(10.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (819) )}));
			int defaultProduction5;
			defaultProduction5 = 10;
			startTime = 1800;
			boostStartTime = 1800;
			boostDuration = 1800;
			boostFactor = 2;
			worldTime = 7200;
			// 10 boosted for 1800..3600 plus 10 regular for 3600..7200 gives 20.
			production = global::zaltanix.buildings.BuildingsController.CalculateProduction(defaultProduction5, startTime, boostStartTime, boostDuration, boostFactor, worldTime);
			this.assertEquals(20.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (830) )}));
			int defaultProduction6;
			defaultProduction6 = 10;
			startTime = 3600;
			boostStartTime = 1800;
			boostDuration = 1800;
			boostFactor = 2;
			worldTime = 7200;
			// Production starts at 3600, after the boost has ended, so only regular output counts:
			// 3600..7200 gives 10.
			production = global::zaltanix.buildings.BuildingsController.CalculateProduction(defaultProduction6, startTime, boostStartTime, boostDuration, boostFactor, worldTime);
			this.assertEquals(10.0, production, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testTotalProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (841) )}));
		}

		/// <summary>
		/// Runs a finished building's produce-and-collect cycle against advancing clock values.
		/// Production is 10 per hour with a storage cap of 20 and no boost. Each ProduceResources
		/// call is expected to return what it added to storedResources, and each CollectResources
		/// call is expected to empty storage and return the amount taken.
		/// </summary>
		public virtual void testProduction()
		{
			this.controller.UpdateTime(0);
			string tmpAddress;
			tmpAddress = null;
			string tmpData;
			tmpData = null;
			global::zaltanix.buildings.BuildingStaticModel acTemplate;
			acTemplate = null;
			global::zaltanix.buildings.BuildingDynamicModel dataObject;
			dataObject = null;
			int time;
			time = 0;
			int amount;
			amount = 0;
			tmpAddress = "TAVERN";
			tmpData = "Test_Building_Data_01";
			acTemplate = this.controller.GetTemplate(tmpAddress);
			// Level 0 produces gold at 10 per hour and stores at most 20. A boost duration of 0
			// and a factor of 1.0 keep boosted output out of the results.
			acTemplate.max_per_main_building_level[0] = 99;
			acTemplate.resource_produced[0] = "gold";
			acTemplate.resource_production[0] = 10;
			acTemplate.resource_storage[0] = 20;
			acTemplate.boost_duration = 0;
			acTemplate.boost_factor = 1.0;
			// Build costs are funded exactly. Premium currency is set to the conversion of the
			// level-0 build duration, the amount FinishBuildInstantly is expected to be able to
			// spend.
			this.resources.Set(acTemplate.build_resource_1[0], acTemplate.build_cost_1[0]);
			this.resources.Set(acTemplate.build_resource_2[0], acTemplate.build_cost_2[0]);
			this.resources.Set(this.resources.GetPremiumId(), this.resources.CalculateConversionToPremium("time", acTemplate.build_duration[0]));
			bool vbResponse;
			vbResponse = this.controller.Create(tmpData, tmpAddress, default(global::haxe.lang.Function));
			this.assertTrue(vbResponse, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (874) )}));
			vbResponse = this.controller.FinishBuildInstantly(tmpData, default(global::haxe.lang.Function));
			this.assertTrue(vbResponse, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (878) )}));
			// At time 0 no time has elapsed, so production, collection and storage are all
			// expected to be 0.
			time = this.controller.ProduceResources(tmpData);
			amount = this.controller.CollectResources(tmpData);
			// This single reference is reused for every later storedResources check, so the later
			// expectations rely on the controller updating this same object.
			dataObject = this.controller.GetData(tmpData);
			this.assertEquals(0, time, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (885) )}));
			this.assertEquals(0, amount, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (886) )}));
			this.assertEquals(0, dataObject.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (887) )}));
			// 1800 seconds at 10 per hour gives 5.
			this.controller.UpdateTime(1800);
			time = this.controller.ProduceResources(tmpData);
			this.assertEquals(5, time, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (893) )}));
			this.assertEquals(5, dataObject.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (894) )}));
			// Collecting returns the 5 stored units and resets storage to 0.
			amount = this.controller.CollectResources(tmpData);
			this.assertEquals(5, amount, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (898) )}));
			this.assertEquals(0, dataObject.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (899) )}));
			// From 1800 to 3600 is another 1800 seconds, so 5 again rather than 10. Each
			// ProduceResources call therefore advances the production start.
			this.controller.UpdateTime(3600);
			time = this.controller.ProduceResources(tmpData);
			this.assertEquals(5, time, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (904) )}));
			this.assertEquals(5, dataObject.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (905) )}));
			amount = this.controller.CollectResources(tmpData);
			this.assertEquals(5, amount, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (909) )}));
			this.assertEquals(0, dataObject.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (910) )}));
			// From 3600 to 18000 is 14400 seconds, which would give 40, but storage caps the
			// amount at 20.
			this.controller.UpdateTime(18000);
			time = this.controller.ProduceResources(tmpData);
			this.assertEquals(20, time, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (915) )}));
			this.assertEquals(20, dataObject.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (916) )}));
			amount = this.controller.CollectResources(tmpData);
			this.assertEquals(20, amount, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (919) )}));
			this.assertEquals(0, dataObject.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (920) )}));
			// From 18000 to 18360 is 360 seconds, which gives 1. The 20 units lost to the cap are
			// not carried forward, because the production start still advanced to 18000.
			this.controller.UpdateTime(18360);
			time = this.controller.ProduceResources(tmpData);
			this.assertEquals(1, time, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (925) )}));
			this.assertEquals(1, dataObject.storedResources, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testProduction", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (926) )}));
		}
	}
}
