/*
 * Tests how a buildings controller creates, times, finishes and upgrades buildings while charging
 * a shared resources warehouse. Before each test, setup builds a fresh warehouse and controller
 * from two JSON files, sets the clock to 0, links the warehouse into the controller and creates a
 * main building and a builders guild. Each test then edits the level-indexed arrays of the TAVERN
 * template in place, sets exact wood and gold amounts, and drives the controller with Create,
 * Build, UpdateTime and FinishBuild. Resource balances, the returned flags and the level and
 * bIsBuilding fields of the record from GetData are checked after each step.
 */
using haxe.lang;
using zaltanix.resources;

namespace zaltanix.buildings.test
{
	 	public partial class UnitTests : haxe.unit.TestCase
	{
		/// <summary>
		/// Controller under test; setup replaces it before every test, so template edits made by
		/// one test do not carry into the next.
		/// </summary>
		public BuildingsController controller;
		
		/// <summary>
		/// Warehouse the controller charges build costs against; setup attaches this same instance
		/// to controller.resources, so balances read here show what the controller spent.
		/// </summary>
		public ResourcesWarehouse resources;
		
		/// <summary>
		/// Calls the base with the EMPTY marker and runs no further initialization, unlike the
		/// parameterless constructor below.
		/// </summary>
		public UnitTests(haxe.lang.EmptyObject empty) : base(haxe.lang.EmptyObject.EMPTY)
		{
		}
		
		
		/// <summary>
		/// Normal construction path: it delegates to the static constructor helper so that the
		/// TestCase initialization runs.
		/// </summary>
		public UnitTests() : base(haxe.lang.EmptyObject.EMPTY)
		{
			global::zaltanix.buildings.test.UnitTests.__hx_ctor_zaltanix_buildings_test_UnitTests(this);
		}
		
		
		/// <summary>
		/// Only chains to the TestCase constructor helper; this class has no state of its own to
		/// set up here, because both fields are assigned in setup.
		/// </summary>
		public static void __hx_ctor_zaltanix_buildings_test_UnitTests(global::zaltanix.buildings.test.UnitTests __hx_this)
		{
			global::haxe.unit.TestCase.__hx_ctor_haxe_unit_TestCase(__hx_this);
		}
		
		
		/// <summary>
		/// Runs before each test method, so every test starts at time 0 with a main building and a
		/// builders guild already created.
		/// </summary>
		public override void setup()
		{
			// Relative paths, so the test must run from a working directory that contains the
			// zaltanix/buildings/test folder.
			string content = global::sys.io.File.getContent("zaltanix/buildings/test/resources.json");
			string content1 = global::sys.io.File.getContent("zaltanix/buildings/test/buildings.json");
			this.resources = new global::zaltanix.resources.ResourcesWarehouse();
			this.controller = new global::zaltanix.buildings.BuildingsController();
			// Both Init calls take the raw JSON text; the templates that the tests later fetch
			// come from the buildings file loaded here.
			this.resources.Init(content);
			this.controller.Init(content1);
			// Sets the controller clock to 0; the timed tests measure remaining build time from
			// this point.
			this.controller.UpdateTime(0);
			// Assigned before any Create call, because Create charges costs to this warehouse, as
			// the balance checks in the tests show.
			this.controller.resources = this.resources;
			global::zaltanix.buildings.BuildingStaticModel main_building = default(global::zaltanix.buildings.BuildingStaticModel);
			// GetTemplate returns an object whose array edits are visible to later Create calls,
			// which is why the tests can reconfigure a template simply by writing into its arrays.
			main_building = this.controller.GetTemplate("MAIN_BUILDING");
			// A level 0 build duration of 0 lets the main building finish as soon as it is
			// created, without advancing the clock.
			main_building.build_duration[0] = 0;
			this.controller.UpdateTime(0);
			// Records which building counts as the main building; the per-level caps set in the
			// tests are indexed by its level.
			this.controller.main_building_id = main_building.id;
			// Funds exactly the level 0 cost of the main building, so Create can pay for it.
			this.resources.Set(main_building.build_resource_1[0], main_building.build_cost_1[0]);
			this.resources.Set(main_building.build_resource_2[0], main_building.build_cost_2[0]);
			// Creates the main building; the return value and the GetData result on the next line
			// are not checked.
			this.controller.Create("MAIN_BUILDING", main_building.id, null);
			this.controller.GetData("MAIN_BUILDING");
			
			// The variable is reused for the builders guild template; no resources are set for it
			// after the main building has been paid for.
			main_building = this.controller.GetTemplate("BUILDERS_GUILD");
			this.controller.Create("BUILDERS_GUILD", main_building.id, null);
		}
		
		
		/// <summary>
		/// Expects Create with the id "01" to fail and to leave the warehouse untouched.
		/// </summary>
		public virtual void testCreateBuildingInvalidId()
		{
			string building_template = "";
			bool bCreateResult = false;
			string building_id = "";
			
			// Makes TAVERN instant and cheap: level 0 costs 100 wood and 10 gold, with at most one
			// per main building level.
			building_template = "TAVERN";
			global::zaltanix.buildings.BuildingStaticModel main_building = this.controller.GetTemplate(building_template);
			main_building.build_duration[0] = 0;
			main_building.max_per_main_building_level[0] = 1;
			main_building.build_resource_1[0] = "wood";
			main_building.build_cost_1[0] = 100;
			main_building.build_resource_2[0] = "gold";
			main_building.build_cost_2[0] = 10;
			// 150 wood and 15 gold would cover the cost, so the expected failure cannot come from
			// missing resources.
			this.resources.Set("wood", 150);
			this.resources.Set("gold", 15);
			this.controller.UpdateTime(0);
			building_id = "01";
			// Create takes the new building id first and the template name second.
			bCreateResult = this.controller.Create(building_id, building_template, null);
			this.controller.GetData(building_id);
			// Each assertion gets a record naming the test method, the class and the file, so that
			// a failure report points to the exact check.
			this.assertFalse(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingInvalidId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{73d}));
			// Wood still at 150 shows that a refused Create charges nothing.
			this.assertEquals(150, this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingInvalidId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{74d}));
			this.assertEquals(15, this.resources.Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingInvalidId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{75d}));
		}
		
		
		/// <summary>
		/// The first Create with a given id must succeed and charge the cost; a second Create with
		/// the same id must fail and charge nothing.
		/// </summary>
		public virtual void testCreateBuildingUsedId()
		{
			string building_template = "";
			bool bCreateResult = false;
			string building_id = "";
			
			building_template = "TAVERN";
			global::zaltanix.buildings.BuildingStaticModel main_building = this.controller.GetTemplate(building_template);
			main_building.build_duration[0] = 0;
			main_building.max_per_main_building_level[0] = 1;
			main_building.build_resource_1[0] = "wood";
			main_building.build_cost_1[0] = 100;
			main_building.build_resource_2[0] = "gold";
			main_building.build_cost_2[0] = 10;
			
			// 250 wood and 25 gold cover two taverns, so only the duplicate id can make the second
			// attempt fail.
			this.resources.Set("wood", 250);
			this.resources.Set("gold", 25);
			this.controller.UpdateTime(0);
			building_id = "building_01";
			bCreateResult = this.controller.Create(building_id, building_template, null);
			
			this.controller.GetData(building_id);
			
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingUsedId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{105d}));
			// After the first Create: 250 - 100 = 150 wood and 25 - 10 = 15 gold.
			this.assertEquals(150, this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingUsedId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{106d}));
			this.assertEquals(15, this.resources.Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingUsedId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{107d}));
			// Same id and template again; the assertions below expect false.
			bCreateResult = this.controller.Create(building_id, building_template, null);
			this.assertFalse(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingUsedId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{111d}));
			// Balances are still 150 and 15, so the duplicate Create charged nothing.
			this.assertEquals(150, this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingUsedId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{112d}));
			this.assertEquals(15, this.resources.Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingUsedId", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{113d}));
		}
		
		
		/// <summary>
		/// With a build duration of 0, Create must finish the building at once, with no UpdateTime
		/// or FinishBuild call.
		/// </summary>
		public virtual void testCreateBuildingWithNoTime()
		{
			string building_template = "";
			bool bCreateResult = false;
			string building_id = "";
			global::zaltanix.buildings.BuildingDynamicModel building_data = default(global::zaltanix.buildings.BuildingDynamicModel);
			
			building_template = "TAVERN";
			global::zaltanix.buildings.BuildingStaticModel main_building = this.controller.GetTemplate(building_template);
			main_building.build_duration[0] = 0;
			main_building.max_per_main_building_level[0] = 1;
			main_building.build_resource_1[0] = "wood";
			main_building.build_cost_1[0] = 100;
			main_building.build_resource_2[0] = "gold";
			main_building.build_cost_2[0] = 10;
			
			// 150 wood and 15 gold, then the 100 and 10 cost leaves 50 and 5.
			this.resources.Set("wood", 150);
			this.resources.Set("gold", 15);
			this.controller.UpdateTime(0);
			building_id = "building_01";
			bCreateResult = this.controller.Create(building_id, building_template, null);
			building_data = this.controller.GetData(building_id);
			
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{147d}));
			// bIsBuilding is an integer flag, with 0 meaning not under construction.
			this.assertEquals(0, building_data.bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{148d}));
			
			this.assertEquals(50, this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{149d}));
			this.assertEquals(5, this.resources.Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithNoTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{150d}));
		}
		
		
		/// <summary>
		/// Walks one 60-second build through time 0, 30, 60 and 90, checking when FinishBuild
		/// succeeds and what remaining time is reported at each point.
		/// </summary>
		public virtual void testCreateBuildingWithTime()
		{
			string building_template = "";
			bool bCreateResult = false;
			bool bIsBuilding = false;
			string building_id = "";
			global::zaltanix.buildings.BuildingDynamicModel building_data = default(global::zaltanix.buildings.BuildingDynamicModel);
			
			building_template = "TAVERN";
			global::zaltanix.buildings.BuildingStaticModel main_building = this.controller.GetTemplate(building_template);
			// A 60-second level 0 duration puts the new building under construction straight away.
			main_building.build_duration[0] = 60;
			main_building.max_per_main_building_level[0] = 1;
			main_building.build_resource_1[0] = "wood";
			main_building.build_cost_1[0] = 100;
			main_building.build_resource_2[0] = "gold";
			main_building.build_cost_2[0] = 10;
			
			this.resources.Set("wood", 150);
			this.resources.Set("gold", 15);
			this.controller.UpdateTime(0);
			building_id = "building_01";
			bCreateResult = this.controller.Create(building_id, building_template, null);
			// The record is fetched once; the later bIsBuilding checks read this same object, so
			// they rely on the controller updating it in place.
			building_data = this.controller.GetData(building_id);
			bIsBuilding = building_data.bIsBuilding == 1;
			
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{181d}));
			this.assertTrue(bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{182d}));
			this.assertEquals(50, this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{183d}));
			this.assertEquals(5, this.resources.Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{184d}));
			// At time 0, right after the start, the whole 60 seconds remain; the second argument
			// is passed as 0 throughout.
			this.assertEquals(60, this.controller.CalculateBuildRemainingTime(building_id, 0), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{185d}));
			// FinishBuild before the duration has passed must return false and leave the building
			// under construction.
			bCreateResult = this.controller.FinishBuild(building_id);
			bIsBuilding = building_data.bIsBuilding == 1;
			
			this.assertFalse(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{190d}));
			this.assertTrue(bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{191d}));
			this.assertEquals(60, this.controller.CalculateBuildRemainingTime(building_id, 0), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{192d}));
			
			// Halfway point: 60 - 30 = 30 seconds remain, and FinishBuild is still refused.
			this.controller.UpdateTime(30);
			bCreateResult = this.controller.FinishBuild(building_id);
			bIsBuilding = building_data.bIsBuilding == 1;
			this.assertFalse(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{198d}));
			this.assertTrue(bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{199d}));
			this.assertEquals(30, this.controller.CalculateBuildRemainingTime(building_id, 0), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{200d}));
			
			// At time 60 the duration has elapsed, so FinishBuild succeeds, clears bIsBuilding and
			// remaining time drops to 0.
			this.controller.UpdateTime(60);
			bCreateResult = this.controller.FinishBuild(building_id);
			bIsBuilding = building_data.bIsBuilding == 1;
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{206d}));
			this.assertFalse(bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{207d}));
			this.assertEquals(0, this.controller.CalculateBuildRemainingTime(building_id, 0), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{208d}));
			
			// At time 90 there is nothing left to finish, so FinishBuild returns false and
			// remaining time stays at 0 rather than going negative.
			this.controller.UpdateTime(90);
			bCreateResult = this.controller.FinishBuild(building_id);
			bIsBuilding = building_data.bIsBuilding == 1;
			this.assertFalse(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{214d}));
			this.assertFalse(bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{215d}));
			this.assertEquals(0, this.controller.CalculateBuildRemainingTime(building_id, 0), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateBuildingWithTime", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{216d}));
		}
		
		
		/// <summary>
		/// Builds a tavern to level 0 and then upgrades it to level 1, tracking level, construction
		/// flag and balances at each stage.
		/// </summary>
		public virtual void testBuildingUpgradeLevel()
		{
			string building_template = "";
			string building_id = "";
			global::zaltanix.buildings.BuildingDynamicModel building_data = default(global::zaltanix.buildings.BuildingDynamicModel);
			
			building_template = "TAVERN";
			// Only levels 0 and 1 are configured; each takes 60 seconds and costs 100 wood and 10
			// gold.
			global::zaltanix.buildings.BuildingStaticModel dynamic_building = this.controller.GetTemplate(building_template);
			building_id = "TEST_TAVERN";
			dynamic_building.build_duration[0] = 60;
			dynamic_building.max_per_main_building_level[0] = 1;
			dynamic_building.build_resource_1[0] = "wood";
			dynamic_building.build_cost_1[0] = 100;
			dynamic_building.build_resource_2[0] = "gold";
			dynamic_building.build_cost_2[0] = 10;
			
			dynamic_building.build_duration[1] = 60;
			dynamic_building.max_per_main_building_level[1] = 1;
			dynamic_building.build_resource_1[1] = "wood";
			dynamic_building.build_cost_1[1] = 100;
			dynamic_building.build_resource_2[1] = "gold";
			dynamic_building.build_cost_2[1] = 10;
			
			// 200 wood and 20 gold pay for exactly the two builds, ending at 0 and 0.
			this.resources.Set("wood", 200);
			this.resources.Set("gold", 20);
			
			// No UpdateTime(0) here; the clock is still at 0 from setup, so the build finishes at
			// time 60.
			bool bCreateResult = this.controller.Create(building_id, building_template, null);
			building_data = this.controller.GetData(building_id);
			
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{254d}));
			this.assertEquals(100, this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{255d}));
			this.assertEquals(10, this.resources.Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{256d}));
			// While the first build runs the level is -1, meaning no level has been completed yet.
			this.assertEquals(-1, building_data.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{257d}));
			this.assertTrue((building_data.bIsBuilding == 1), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{258d}));
			
			// Time 60 reaches the end of the level 0 build.
			this.controller.UpdateTime(60);
			bCreateResult = this.controller.FinishBuild(building_id);
			
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{264d}));
			// Finishing charges nothing more: wood and gold stay at 100 and 10.
			this.assertEquals(100, this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{265d}));
			this.assertEquals(10, this.resources.Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{266d}));
			// The level becomes 0 once the first build completes.
			this.assertEquals(0, building_data.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{267d}));
			this.assertFalse((building_data.bIsBuilding == 1), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{268d}));
			
			// Build takes the target level as its second argument; here it upgrades to level 1 and
			// charges that level's cost at the start.
			bCreateResult = this.controller.Build(building_id, 1, null);
			
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{272d}));
			// 100 - 100 = 0 wood and 10 - 10 = 0 gold are charged at once, while the level stays
			// at 0 until the upgrade finishes.
			this.assertEquals(0, this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{273d}));
			this.assertEquals(0, this.resources.Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{274d}));
			this.assertEquals(0, building_data.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{275d}));
			this.assertTrue((building_data.bIsBuilding == 1), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{276d}));
			
			// The upgrade started at time 60 with a 60-second duration, so it can finish at 120.
			this.controller.UpdateTime(120);
			bCreateResult = this.controller.FinishBuild(building_id);
			
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{282d}));
			this.assertEquals(0, this.resources.Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{283d}));
			this.assertEquals(0, this.resources.Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{284d}));
			// Level 1 is reached only after FinishBuild, and the construction flag is cleared.
			this.assertEquals(1, building_data.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{285d}));
			this.assertFalse((building_data.bIsBuilding == 1), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testBuildingUpgradeLevel", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{286d}));
		}
		
		
		/// <summary>
		/// Builds taverns with a cap of 2 for the current main building level, finishing each
		/// before starting the next, and expects the third to be refused.
		/// </summary>
		public virtual void testCreateVarious()
		{
			string building_template = "";
			bool bCreateResult = false;
			string building_id = "";
			
			building_template = "TAVERN";
			global::zaltanix.buildings.BuildingStaticModel main_building = this.controller.GetTemplate(building_template);
			main_building.build_duration[0] = 10;
			// Allows two taverns at main building level 0; each costs 100 wood and 10 gold and
			// takes 10 seconds.
			main_building.max_per_main_building_level[0] = 2;
			main_building.build_resource_1[0] = "wood";
			main_building.build_cost_1[0] = 100;
			main_building.build_resource_2[0] = "gold";
			main_building.build_cost_2[0] = 10;
			
			// 300 wood and 30 gold would pay for three taverns, so the refusal of the third comes
			// from the cap, not from funds.
			this.resources.Set("wood", 300);
			this.resources.Set("gold", 30);
			this.controller.UpdateTime(0);
			building_id = "building_01";
			bCreateResult = this.controller.Create(building_id, building_template, null);
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateVarious", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{313d}));
			// The first tavern started at 0, so it finishes at 10.
			this.controller.UpdateTime(10);
			bCreateResult = this.controller.FinishBuild(building_id);
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateVarious", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{318d}));
			
			building_id = "building_02";
			bCreateResult = this.controller.Create(building_id, building_template, null);
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateVarious", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{322d}));
			// The second tavern started at 10, so it finishes at 20.
			this.controller.UpdateTime(20);
			bCreateResult = this.controller.FinishBuild(building_id);
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateVarious", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{327d}));
			
			// Two taverns already exist, so a third breaks the cap of 2 even though 100 wood and
			// 10 gold are still left.
			building_id = "building_03";
			bCreateResult = this.controller.Create(building_id, building_template, null);
			this.assertFalse(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCreateVarious", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{331d}));
		}
		
		
		/// <summary>
		/// Creates an instant level 0 tavern, upgrades it to level 1 with a 10-second duration,
		/// then expects an upgrade to level 2 to be refused.
		/// </summary>
		public virtual void testUpgradeBuilding()
		{
			string building_template = "";
			bool bCreateResult = false;
			string building_id = "";
			global::zaltanix.buildings.BuildingDynamicModel building_data = default(global::zaltanix.buildings.BuildingDynamicModel);
			
			building_template = "TAVERN";
			global::zaltanix.buildings.BuildingStaticModel main_building = this.controller.GetTemplate(building_template);
			// Level 0 is instant and level 1 takes 10 seconds; nothing for level 2 is set in this
			// test.
			main_building.build_duration[0] = 0;
			main_building.build_duration[1] = 10;
			main_building.max_per_main_building_level[0] = 1;
			main_building.max_per_main_building_level[1] = 2;
			main_building.build_resource_1[0] = "wood";
			main_building.build_cost_1[0] = 100;
			main_building.build_resource_2[0] = "gold";
			main_building.build_cost_2[0] = 10;
			
			main_building.build_resource_1[1] = "wood";
			main_building.build_cost_1[1] = 200;
			main_building.build_resource_2[1] = "gold";
			main_building.build_cost_2[1] = 20;
			
			// 1000 wood and 100 gold are far more than levels 0 and 1 cost together (300 and 30).
			this.resources.Set("wood", 1000);
			this.resources.Set("gold", 100);
			this.controller.UpdateTime(0);
			building_id = "building_01";
			bCreateResult = this.controller.Create(building_id, building_template, null);
			building_data = this.controller.GetData(building_id);
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{366d}));
			// With zero duration the building is complete right after Create, at level 0.
			this.assertEquals(0, building_data.bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{367d}));
			this.assertEquals(0, building_data.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{368d}));
			// The upgrade to level 1 starts and sets bIsBuilding to 1, while the level stays at 0
			// until it is finished.
			bCreateResult = this.controller.Build(building_id, 1, null);
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{372d}));
			this.assertEquals(1, building_data.bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{373d}));
			this.assertEquals(0, building_data.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{374d}));
			
			// The upgrade started at time 0 with a 10-second duration, so it is due at 10.
			this.controller.UpdateTime(10);
			bCreateResult = this.controller.FinishBuild(building_id);
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{380d}));
			this.assertEquals(0, building_data.bIsBuilding, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{381d}));
			this.assertEquals(1, building_data.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{382d}));
			// Asks for level 2 after level 1 is complete; the test expects false.
			bCreateResult = this.controller.Build(building_id, 2, null);
			this.assertFalse(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{386d}));
		}
		
		
		/// <summary>
		/// Chains instant upgrades to level 1, starts a timed upgrade to level 2, then expects a
		/// second request for level 2 to be refused while it is still under construction.
		/// </summary>
		public virtual void testUpgradeBuildingStillBuilding()
		{
			string building_template = "";
			bool bCreateResult = false;
			string building_id = "";
			
			building_template = "TAVERN";
			global::zaltanix.buildings.BuildingStaticModel main_building = this.controller.GetTemplate(building_template);
			// Levels 0 and 1 are instant, so Create and the first Build complete at once; level 2
			// takes 10 seconds and is still running when the last Build is called.
			main_building.build_duration[0] = 0;
			main_building.build_duration[1] = 0;
			main_building.build_duration[2] = 10;
			main_building.max_per_main_building_level[0] = 1;
			main_building.max_per_main_building_level[1] = 2;
			main_building.max_per_main_building_level[2] = 2;
			main_building.build_resource_1[0] = "wood";
			main_building.build_cost_1[0] = 100;
			main_building.build_resource_2[0] = "gold";
			main_building.build_cost_2[0] = 10;
			
			main_building.build_resource_1[1] = "wood";
			main_building.build_cost_1[1] = 200;
			main_building.build_resource_2[1] = "gold";
			main_building.build_cost_2[1] = 20;
			
			main_building.build_resource_1[2] = "wood";
			main_building.build_cost_1[2] = 200;
			main_building.build_resource_2[2] = "gold";
			main_building.build_cost_2[2] = 20;
			
			// Total charged if all three steps succeed is 100 + 200 + 200 = 500 wood and 10 + 20 +
			// 20 = 50 gold, leaving 500 and 50, so funds do not explain the final refusal.
			this.resources.Set("wood", 1000);
			this.resources.Set("gold", 100);
			// The clock stays at 0 for the rest of the test, so the level 2 build never reaches
			// its 10 seconds.
			this.controller.UpdateTime(0);
			building_id = "building_01";
			bCreateResult = this.controller.Create(building_id, building_template, null);
			
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuildingStillBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{424d}));
			
			// Succeeds and completes at once, because level 1 has zero duration.
			bCreateResult = this.controller.Build(building_id, 1, null);
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuildingStillBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{426d}));
			
			// Starts the 10-second level 2 build, which leaves the building under construction.
			bCreateResult = this.controller.Build(building_id, 2, null);
			this.assertTrue(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuildingStillBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{428d}));
			
			// Same target while level 2 is still building; this must return false.
			bCreateResult = this.controller.Build(building_id, 2, null);
			this.assertFalse(bCreateResult, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testUpgradeBuildingStillBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{430d}));
		}
	}

}
