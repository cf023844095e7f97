/*
 * Exercises the building controller's timed and instant construction paths through the test
 * fixture's shared controller and resources fields. Each test edits a building template in place
 * through GetTemplate and stocks resources with Set. It then drives Create, Build, their instant
 * variants and FinishBuild, moving the clock with UpdateTime, and asserts the boolean results,
 * resource balances and the bIsBuilding flag. A building id goes through Create before Build
 * upgrades it, and a timed job is finished with FinishBuild once UpdateTime has moved the clock
 * past its duration. The resource named by worker_required is a counter that a timed job takes and
 * that finishing gives back.
 */
namespace zaltanix.buildings.test{
public partial class UnitTests : global::haxe.unit.TestCase{
	
	/// <summary>
	/// Checks that an instant creation succeeds while the only builder is tied up in a timed
	/// creation, and that it leaves the new building finished and the builder count untouched.
	/// </summary>
	public virtual   void testCreateInstantlyWhileCreating(){
		unchecked {
			// Pins the clock to 0 before any job starts, so every job started below begins at a
			// known time.
			this.controller.UpdateTime(0);
			string jobId = null;
			string buildingId = null;
			bool result = false;
			jobId = "TAVERN";
			buildingId = "Test_Building_01";
			// GetTemplate hands back a template whose per-level arrays the test writes into
			// directly. Index 0 configures creation and index 1 the upgrade to level 1, as the
			// cost traces in the later tests show.
			global::zaltanix.buildings.data.BuildingStaticModel template = this.controller.GetTemplate(jobId);
			// The per-level cap is raised to 2, the number of TAVERN instances this test creates.
			@template.max_per_main_building_level[0] = 2;
			@template.max_per_main_building_level[1] = 2;
			// Creation costs 100 wood over 10 time units, and the level-1 upgrade costs 200 wood
			// over 20. This test never upgrades, so only the index-0 values come into play.
			@template.build_resource_1[0] = "wood";
			@template.build_cost_1[0] = 100;
			@template.build_duration[0] = 10;
			@template.build_resource_1[1] = "wood";
			@template.build_cost_1[1] = 200;
			@template.build_duration[1] = 20;
			// Naming "builder" as the worker makes each timed job draw one unit from the resource
			// of that name, which is what the builder assertions below count.
			@template.worker_required = "builder";
			// Only one builder is stocked, so the first timed Create uses up every worker and the
			// instant path runs with none free. Gems are stocked, but their balance is never
			// asserted here.
			this.resources.Set("wood", 300);
			this.resources.Set("gems", 2);
			this.resources.Set("builder", 1);
			// Timed creation at the level-0 cost and duration, started at time 0.
			result = this.controller.Create(buildingId, jobId, null);
			// Each assertion's last argument is a position record naming this test method and its
			// class, which the test framework reports when the assertion fails.
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateInstantlyWhileCreating", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2603) )}));
			// A builder count of 0 shows the timed Create holds the only builder while its job
			// runs.
			this.assertEquals((object) 0, (object) this.resources.Get("builder"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateInstantlyWhileCreating", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2604) )}));
			// Creates a second TAVERN instance, "WOSEL", instantly while no builder is free.
			result = this.controller.CreateInstantly("WOSEL", jobId, null);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateInstantlyWhileCreating", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2608) )}));
			// The builder count stays 0, so the instant path neither needs nor takes a worker.
			this.assertEquals((object) 0, (object) this.resources.Get("builder"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateInstantlyWhileCreating", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2609) )}));
			// bIsBuilding of 0 shows WOSEL is complete as soon as CreateInstantly returns, with no
			// FinishBuild call.
			this.assertEquals((object) 0, (object) this.controller.GetData("WOSEL").bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateInstantlyWhileCreating", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2610) )}));
		}
	}
	
	
	/// <summary>
	/// Runs two TAVERN instances through timed creation, then upgrades one with the timed Build and
	/// the other with BuildInstantly while the single builder is busy with the first upgrade.
	/// </summary>
	public virtual   void testBuildInstantlyWhileBuilding(){
		unchecked {
			this.controller.UpdateTime(0);
			string jobId = null;
			string buildingId = null;
			bool result = false;
			jobId = "TAVERN";
			buildingId = "Test_Building_01";
			global::zaltanix.buildings.data.BuildingStaticModel template = this.controller.GetTemplate(jobId);
			// The cap of 2 allows the second instance, "WOSEL", created below.
			@template.max_per_main_building_level[0] = 2;
			@template.max_per_main_building_level[1] = 2;
			// Both creation and the level-1 upgrade last 10 units here, which keeps the clock
			// arithmetic below simple.
			@template.build_resource_1[0] = "wood";
			@template.build_cost_1[0] = 100;
			@template.build_duration[0] = 10;
			@template.build_resource_1[1] = "wood";
			@template.build_cost_1[1] = 200;
			@template.build_duration[1] = 10;
			@template.worker_required = "builder";
			// Wood covers exactly two creations at 100 each and one timed upgrade at 200: 400 -
			// 100 - 100 - 200 = 0.
			this.resources.Set("wood", 400);
			this.resources.Set("gems", 4);
			this.resources.Set("builder", 1);
			// Started at time 0 with build_duration[0] of 10, so this job is due at 10.
			result = this.controller.Create(buildingId, jobId, null);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildInstantlyWhileBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2646) )}));
			this.assertEquals((object) 0, (object) this.resources.Get("builder"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildInstantlyWhileBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2647) )}));
			// At time 10 the first creation is due, and FinishBuild completes it.
			this.controller.UpdateTime(10);
			result = this.controller.FinishBuild(buildingId);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildInstantlyWhileBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2653) )}));
			// Finishing gave the builder back, bringing the count from 0 to 1 so the next timed
			// job can start.
			this.assertEquals((object) 1, (object) this.resources.Get("builder"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildInstantlyWhileBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2654) )}));
			// WOSEL is created at time 10 with the same level-0 duration of 10, so it is due at
			// 20. It takes the freed builder, and bIsBuilding reads 1 while it runs.
			result = this.controller.Create("WOSEL", jobId, null);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildInstantlyWhileBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2658) )}));
			this.assertEquals((object) 0, (object) this.resources.Get("builder"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildInstantlyWhileBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2659) )}));
			this.assertEquals((object) 1, (object) this.controller.GetData("WOSEL").bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildInstantlyWhileBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2660) )}));
			// UpdateTime takes an absolute time: 20 is WOSEL's start time 10 plus its duration 10.
			this.controller.UpdateTime(20);
			result = this.controller.FinishBuild("WOSEL");
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildInstantlyWhileBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2666) )}));
			// Finishing WOSEL returns its builder and clears its bIsBuilding flag.
			this.assertEquals((object) 1, (object) this.resources.Get("builder"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildInstantlyWhileBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2667) )}));
			this.assertEquals((object) 0, (object) this.controller.GetData("WOSEL").bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildInstantlyWhileBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2668) )}));
			// The timed upgrade of the first building to level 1 charges build_cost_1[1] of 200
			// wood and holds the builder again, leaving both wood and builders at 0.
			result = this.controller.Build(buildingId, 1, null);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildInstantlyWhileBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2672) )}));
			this.assertEquals((object) 0, (object) this.resources.Get("builder"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildInstantlyWhileBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2673) )}));
			this.assertEquals((object) 1, (object) this.controller.GetData(buildingId).bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildInstantlyWhileBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2674) )}));
			// BuildInstantly on WOSEL succeeds with no builder free and, by the wood trace above,
			// no wood left. The builder count stays 0, WOSEL is not left in the building state,
			// and the gems balance is not asserted.
			result = this.controller.BuildInstantly("WOSEL", 1, null);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildInstantlyWhileBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2678) )}));
			this.assertEquals((object) 0, (object) this.resources.Get("builder"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildInstantlyWhileBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2679) )}));
			this.assertEquals((object) 0, (object) this.controller.GetData("WOSEL").bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildInstantlyWhileBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2680) )}));
		}
	}
	
	
	/// <summary>
	/// Covers the free path: CreateInstantly and FinishBuildInstantly called with false leave wood,
	/// gems and builders exactly as they were.
	/// </summary>
	public virtual   void testFreeFinishInstantly(){
		unchecked {
			this.controller.UpdateTime(0);
			string jobId = null;
			string buildingId = null;
			bool result = false;
			jobId = "TAVERN";
			buildingId = "Test_Building_01";
			global::zaltanix.buildings.data.BuildingStaticModel template = this.controller.GetTemplate(jobId);
			// Caps are 1 because this test makes a single TAVERN.
			@template.max_per_main_building_level[0] = 1;
			@template.max_per_main_building_level[1] = 1;
			@template.build_resource_1[0] = "wood";
			@template.build_cost_1[0] = 100;
			@template.build_duration[0] = 10;
			@template.build_resource_1[1] = "wood";
			@template.build_cost_1[1] = 200;
			@template.build_duration[1] = 20;
			@template.worker_required = "builder";
			this.resources.Set("wood", 300);
			this.resources.Set("gems", 2);
			this.resources.Set("builder", 1);
			// With false as the third argument, the instant creation charges nothing: wood stays
			// 300, gems 2 and builders 1. The timed Create in other tests takes the level-0 cost
			// instead.
			result = this.controller.CreateInstantly(buildingId, jobId, false);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testFreeFinishInstantly", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2716) )}));
			this.assertEquals((object) 300, (object) this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testFreeFinishInstantly", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2717) )}));
			this.assertEquals((object) 2, (object) this.resources.Get("gems"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testFreeFinishInstantly", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2718) )}));
			this.assertEquals((object) 1, (object) this.resources.Get("builder"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testFreeFinishInstantly", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2719) )}));
			// The timed upgrade charges build_cost_1[1], so wood goes 300 - 200 = 100. It takes
			// the one builder and leaves gems at 2.
			result = this.controller.Build(buildingId, 1, null);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testFreeFinishInstantly", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2723) )}));
			this.assertEquals((object) 100, (object) this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testFreeFinishInstantly", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2724) )}));
			this.assertEquals((object) 2, (object) this.resources.Get("gems"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testFreeFinishInstantly", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2725) )}));
			this.assertEquals((object) 0, (object) this.resources.Get("builder"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testFreeFinishInstantly", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2726) )}));
			// The upgrade started at time 0 with build_duration[1] of 20, so at time 10 it still
			// has 10 units to run and the finish below comes ahead of schedule.
			this.controller.UpdateTime(10);
			// Finishing early with false costs nothing: wood stays 100 and gems 2, while the held
			// builder comes back, raising the count to 1.
			result = this.controller.FinishBuildInstantly(buildingId, false);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testFreeFinishInstantly", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2732) )}));
			this.assertEquals((object) 100, (object) this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testFreeFinishInstantly", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2733) )}));
			this.assertEquals((object) 2, (object) this.resources.Get("gems"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testFreeFinishInstantly", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2734) )}));
			this.assertEquals((object) 1, (object) this.resources.Get("builder"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testFreeFinishInstantly", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2735) )}));
		}
	}
	
	
	/// <summary>
	/// Checks that a zero build_duration makes Create complete at once, with both cost slots
	/// charged at creation.
	/// </summary>
	public virtual   void testCreationWithNoTime(){
		unchecked {
			string jobId = null;
			bool result = false;
			string buildingId = null;
			global::zaltanix.buildings.data.BuildingDynamicModel bModel = null;
			jobId = "TAVERN";
			global::zaltanix.buildings.data.BuildingStaticModel bStaticModel = this.controller.GetTemplate(jobId);
			// Zero duration for level 0 is the case under test.
			bStaticModel.build_duration[0] = 0;
			bStaticModel.max_per_main_building_level[0] = 1;
			bStaticModel.build_resource_1[0] = "wood";
			bStaticModel.build_cost_1[0] = 100;
			// The second cost slot, build_resource_2 with build_cost_2, charges a second resource
			// alongside the first.
			bStaticModel.build_resource_2[0] = "gold";
			bStaticModel.build_cost_2[0] = 10;
			// Stock exceeds cost so the leftovers can be checked: 150 - 100 = 50 wood and 15 - 10
			// = 5 gold.
			this.resources.Set("wood", 150);
			this.resources.Set("gold", 15);
			this.controller.UpdateTime(0);
			buildingId = "building_01";
			result = this.controller.Create(buildingId, jobId, null);
			// GetData returns the building's dynamic record, read here right after Create.
			bModel = this.controller.GetData(buildingId);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreationWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2765) )}));
			// bIsBuilding of 0 straight after Create shows no timed job was left pending, so no
			// FinishBuild call follows.
			this.assertEquals((object) 0, (object) bModel.bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreationWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2766) )}));
			this.assertEquals((object) 50, (object) this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreationWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2767) )}));
			this.assertEquals((object) 5, (object) this.resources.Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreationWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2768) )}));
		}
	}
	
	
	/// <summary>
	/// Like the creation test, but with zero durations for both level 0 and level 1, so Create and
	/// the upgrade Build each complete within the call.
	/// </summary>
	public virtual   void testBuildWithNoTime(){
		unchecked {
			string jobId = null;
			bool result = false;
			string buildingId = null;
			global::zaltanix.buildings.data.BuildingDynamicModel bModel = null;
			jobId = "TAVERN";
			global::zaltanix.buildings.data.BuildingStaticModel bStaticModel = this.controller.GetTemplate(jobId);
			bStaticModel.build_duration[0] = 0;
			bStaticModel.build_duration[1] = 0;
			bStaticModel.max_per_main_building_level[0] = 1;
			bStaticModel.max_per_main_building_level[1] = 1;
			bStaticModel.build_resource_1[0] = "wood";
			bStaticModel.build_cost_1[0] = 100;
			bStaticModel.build_resource_2[0] = "gold";
			bStaticModel.build_cost_2[0] = 10;
			bStaticModel.build_resource_1[1] = "wood";
			bStaticModel.build_cost_1[1] = 100;
			bStaticModel.build_resource_2[1] = "gold";
			bStaticModel.build_cost_2[1] = 10;
			// Stock covers two charges of 100 wood and 10 gold: 250 to 150 to 50 wood, and 25 to
			// 15 to 5 gold.
			this.resources.Set("wood", 250);
			this.resources.Set("gold", 25);
			this.controller.UpdateTime(0);
			buildingId = "building_01";
			result = this.controller.Create(buildingId, jobId, null);
			// bModel is fetched once and read again after Build, relying on the controller
			// updating this same record.
			bModel = this.controller.GetData(buildingId);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2805) )}));
			this.assertEquals((object) 0, (object) bModel.bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2806) )}));
			this.assertEquals((object) 150, (object) this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2807) )}));
			this.assertEquals((object) 15, (object) this.resources.Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2808) )}));
			result = this.controller.Build(buildingId, 1, null);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2812) )}));
			// Still 0 after Build: with build_duration[1] at 0 the upgrade completes inside the
			// call.
			this.assertEquals((object) 0, (object) bModel.bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2813) )}));
			// Build charges build_cost_1[1] and build_cost_2[1] immediately: 150 - 100 = 50 wood
			// and 15 - 10 = 5 gold.
			this.assertEquals((object) 50, (object) this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2814) )}));
			this.assertEquals((object) 5, (object) this.resources.Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2815) )}));
		}
	}
	
	
	/// <summary>
	/// Mixes an instant level 0 (duration 0) with a timed level 1 (duration 10) to check that costs
	/// are charged when the timed Build starts and not again when it finishes.
	/// </summary>
	public virtual   void testBuildWithMixedTime(){
		unchecked {
			string jobId = null;
			bool result = false;
			string buildingId = null;
			global::zaltanix.buildings.data.BuildingDynamicModel bModel = null;
			jobId = "TAVERN";
			global::zaltanix.buildings.data.BuildingStaticModel bStaticModel = this.controller.GetTemplate(jobId);
			bStaticModel.build_duration[0] = 0;
			bStaticModel.build_duration[1] = 10;
			bStaticModel.max_per_main_building_level[0] = 1;
			bStaticModel.max_per_main_building_level[1] = 1;
			bStaticModel.build_resource_1[0] = "wood";
			bStaticModel.build_cost_1[0] = 100;
			bStaticModel.build_resource_2[0] = "gold";
			bStaticModel.build_cost_2[0] = 10;
			bStaticModel.build_resource_1[1] = "wood";
			bStaticModel.build_cost_1[1] = 100;
			bStaticModel.build_resource_2[1] = "gold";
			bStaticModel.build_cost_2[1] = 10;
			this.resources.Set("wood", 250);
			this.resources.Set("gold", 25);
			this.controller.UpdateTime(0);
			buildingId = "building_01";
			// Creation completes immediately and charges level 0: 250 - 100 = 150 wood and 25 - 10
			// = 15 gold.
			result = this.controller.Create(buildingId, jobId, null);
			// The record is read once here. The later asserts on bModel see bIsBuilding go 0, 1, 0
			// with no further GetData, so the controller updates this same object in place.
			bModel = this.controller.GetData(buildingId);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithMixedTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2852) )}));
			this.assertEquals((object) 0, (object) bModel.bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithMixedTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2853) )}));
			this.assertEquals((object) 150, (object) this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithMixedTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2854) )}));
			this.assertEquals((object) 15, (object) this.resources.Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithMixedTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2855) )}));
			// The level-1 upgrade lasts 10 units, so bIsBuilding becomes 1, and the full cost is
			// taken at the start: wood 150 to 50 and gold 15 to 5.
			result = this.controller.Build(buildingId, 1, null);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithMixedTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2859) )}));
			this.assertEquals((object) 1, (object) bModel.bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithMixedTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2860) )}));
			this.assertEquals((object) 50, (object) this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithMixedTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2861) )}));
			this.assertEquals((object) 5, (object) this.resources.Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithMixedTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2862) )}));
			// The clock moves to 10, the start time 0 plus build_duration[1] of 10, and then the
			// job is finished.
			this.controller.UpdateTime(10);
			result = this.controller.FinishBuild(buildingId);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithMixedTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2868) )}));
			this.assertEquals((object) 0, (object) bModel.bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithMixedTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2869) )}));
			// Balances stay at 50 and 5, so FinishBuild charges nothing further.
			this.assertEquals((object) 50, (object) this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithMixedTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2870) )}));
			this.assertEquals((object) 5, (object) this.resources.Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildWithMixedTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2871) )}));
		}
	}
	
	
	/// <summary>
	/// Raises MAIN_BUILDING from level 1 to level 5 with timed builds, each finished before the
	/// next starts, then creates a SIMPLE_BUILDING instance.
	/// </summary>
	public virtual   void testSimpleBuild(){
		unchecked {
			string jobId = null;
			bool result = false;
			jobId = "SIMPLE_BUILDING";
			global::zaltanix.buildings.data.BuildingStaticModel template = this.controller.GetTemplate(jobId);
			// Wood is stocked for this test. With build_cost_1 zeroed for MAIN_BUILDING, the
			// upgrades take none of it through that slot.
			this.resources.Set("wood", 1000);
			// The template variable is reused for MAIN_BUILDING, so the writes that follow change
			// the main building and leave SIMPLE_BUILDING as loaded.
			template = this.controller.GetTemplate("MAIN_BUILDING");
			// Zeroes the first cost slot for levels 0 through 5 so the upgrades below are not held
			// back by wood.
			@template.build_cost_1[0] = 0;
			@template.build_cost_1[1] = 0;
			@template.build_cost_1[2] = 0;
			@template.build_cost_1[3] = 0;
			@template.build_cost_1[4] = 0;
			@template.build_cost_1[5] = 0;
			// Durations grow by 10 per level, and an upgrade to level n runs for
			// build_duration[n].
			@template.build_duration[0] = 10;
			@template.build_duration[1] = 20;
			@template.build_duration[2] = 30;
			@template.build_duration[3] = 40;
			@template.build_duration[4] = 50;
			@template.build_duration[5] = 60;
			// The upgrade to level 1 runs for build_duration[1] of 20.
			result = this.controller.Build("MAIN_BUILDING", 1, null);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testSimpleBuild", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2908) )}));
			// Each clock value adds the next level's duration to the previous one: 20, 20 + 30 =
			// 50, 50 + 40 = 90, 90 + 50 = 140 and 140 + 60 = 200.
			this.controller.UpdateTime(20);
			result = this.controller.FinishBuild("MAIN_BUILDING");
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testSimpleBuild", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2914) )}));
			// Level 2 starts only after FinishBuild has completed level 1. It runs for
			// build_duration[2] of 30, due at 20 + 30 = 50.
			result = this.controller.Build("MAIN_BUILDING", 2, null);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testSimpleBuild", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2918) )}));
			this.controller.UpdateTime(50);
			result = this.controller.FinishBuild("MAIN_BUILDING");
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testSimpleBuild", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2924) )}));
			// Level 3 runs for 40 units, due at 50 + 40 = 90.
			result = this.controller.Build("MAIN_BUILDING", 3, null);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testSimpleBuild", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2928) )}));
			this.controller.UpdateTime(90);
			result = this.controller.FinishBuild("MAIN_BUILDING");
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testSimpleBuild", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2934) )}));
			// Level 4 runs for 50 units, due at 90 + 50 = 140.
			result = this.controller.Build("MAIN_BUILDING", 4, null);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testSimpleBuild", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2938) )}));
			this.controller.UpdateTime(140);
			result = this.controller.FinishBuild("MAIN_BUILDING");
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testSimpleBuild", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2944) )}));
			// Level 5 runs for 60 units, due at 140 + 60 = 200.
			result = this.controller.Build("MAIN_BUILDING", 5, null);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testSimpleBuild", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2948) )}));
			this.controller.UpdateTime(200);
			result = this.controller.FinishBuild("MAIN_BUILDING");
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testSimpleBuild", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2954) )}));
			// SIMPLE_BUILDING's template is left as loaded, so this Create runs against its own
			// settings, with 1000 wood stocked and the main building through its fifth upgrade.
			result = this.controller.Create("ID1", jobId, null);
			this.assertTrue(result, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testSimpleBuild", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) (2958) )}));
		}
	}
	
}
}
