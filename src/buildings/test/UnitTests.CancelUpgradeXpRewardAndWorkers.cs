/*
 * Exercises the building controller's timed and instant construction against a TAVERN template and
 * a shared resource store, as unit tests run by haxe.unit.TestCase. Each test sets the controller
 * clock with UpdateTime and rewrites cost, duration, limit, experience or worker fields on the
 * template from GetTemplate. It then seeds balances through the resources field. It drives one
 * building through Create, FinishBuild, Build, CancelBuild, BuildInstantly or CreateInstantly and
 * checks the returned flag, bIsBuilding, level, balances and, in one test,
 * controller.lastOperation.xp. The model fetched once by GetData is read again after later calls,
 * so the assertions expect the controller to keep updating that same object.
 */
using haxe.lang;
namespace zaltanix.buildings.test
{
	public partial class UnitTests : global::haxe.unit.TestCase
	{
		/// <summary>
		/// Verifies that an instant upgrade succeeds once the ordinary build resources are used up,
		/// and is paid from the premium balance instead. Creation is seeded with exactly enough
		/// wood and gold for one step, which leaves both at zero. BuildInstantly to level 1 must
		/// then take its whole charge from the 10 premium units, which end at 0.
		/// </summary>
		public virtual  void  testMixedUpgradeWithNoResources()
		{
			(this.controller).UpdateTime(0);
			string buildingModelId = null;
			string buildingId = null;
			// Holds the result of each controller call in turn; it is overwritten before every new
			// check, so each assertTrue on it tests only the most recent call.
			bool @bool = false;
			buildingModelId = "TAVERN";
			buildingId = "Test_Building_01";
			// The template is changed in place, so the writes below decide what Create and the
			// later build calls charge and how long they take; template fields not assigned here
			// keep whatever values the template already holds.
			zaltanix.buildings.BuildingStaticModel template = (this.controller).GetTemplate(buildingModelId);
			zaltanix.buildings.BuildingDynamicModel model = null;
			// Allows one building of this model at indexes 0 and 1 of the per-level limit table,
			// so creating the single Test_Building_01 stays within the limit.
			template.max_per_main_building_level[0] = 1;
			template.max_per_main_building_level[1] = 1;
			// Each step pairs a resource name with a cost: build_resource_1 with build_cost_1 and
			// build_resource_2 with build_cost_2. Indexes 0 and 1 hold the same values, so
			// whichever step is charged costs 100 wood and 1000 gold.
			template.build_resource_1[0] = "wood";
			template.build_cost_1[0] = 100;
			template.build_resource_2[0] = "gold";
			template.build_cost_2[0] = 1000;
			// The clock is 0 before Create, so a 40-unit duration makes the construction due once
			// UpdateTime reaches 40.
			template.build_duration[0] = 40;
			template.build_resource_1[1] = "wood";
			template.build_cost_1[1] = 100;
			template.build_resource_2[1] = "gold";
			template.build_cost_2[1] = 1000;
			template.build_duration[1] = 40;
			(this.resources).Set("wood", 100.0);
			(this.resources).Set("gold", 1000.0);
			(this.resources).Set((this.resources).GetPremiumId(), 10.0);
			// Create charges the cost up front: the seeded 100 wood and 1000 gold drop to 0 and 0
			// before any time passes, as the checks after it show.
			@bool = (this.controller).Create(buildingId, buildingModelId, null);
			// Fetched once and reused; every later assertion on model reads this reference without
			// calling GetData again.
			model = (this.controller).GetData(buildingId);
			// Each assertion passes a DynamicObject with position information (method name, class
			// name and file name) next to the condition; the pass or fail result depends only on
			// the condition itself.
			this.assertFalse(model == null, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1871}));
			this.assertTrue(@bool, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1872}));
			// bIsBuilding is an integer flag compared with 1 and 0, and a freshly created building
			// reports level -1 until its first construction finishes.
			this.assertTrue(model.bIsBuilding == 1, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1873}));
			this.assertEquals((object) (- 1), (object) model.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1874}));
			// 100 wood minus the 100 cost leaves 0; 1000 gold minus 1000 leaves 0.
			this.assertEquals((object) 0, (object) (this.resources).Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1875}));
			this.assertEquals((object) 0, (object) (this.resources).Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1876}));
			// The timed build leaves the premium balance at its seeded 10.
			this.assertEquals((object) 10, (object) (this.resources).GetPremium(), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1877}));
			(this.controller).UpdateTime(40);
			// UpdateTime(40) moves the clock to the due time, start 0 plus duration 40, so
			// FinishBuild is expected to succeed now.
			@bool = (this.controller).FinishBuild(buildingId);
			this.assertTrue(@bool, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1883}));
			this.assertFalse(model.bIsBuilding == 1, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1884}));
			// Finishing the creation raises the level from -1 to 0 and clears the building flag,
			// with no further resource change.
			this.assertEquals((object) 0, (object) model.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1885}));
			this.assertEquals((object) 0, (object) (this.resources).Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1886}));
			this.assertEquals((object) 0, (object) (this.resources).Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1887}));
			this.assertEquals((object) 10, (object) (this.resources).GetPremium(), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1888}));
			// BuildInstantly targets level 1 while wood and gold are both 0; success here means
			// the controller covered the upgrade without those resources.
			@bool = (this.controller).BuildInstantly(buildingId, 1, null);
			this.assertFalse(model == null, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1892}));
			this.assertTrue(@bool, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1893}));
			this.assertFalse(model.bIsBuilding == 1, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1894}));
			// The instant call leaves no pending construction: the flag stays clear and level
			// moves straight from 0 to 1.
			this.assertEquals((object) 1, (object) model.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1895}));
			this.assertEquals((object) 0, (object) (this.resources).Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1896}));
			this.assertEquals((object) 0, (object) (this.resources).Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1897}));
			// Premium falls from 10 to 0 while wood and gold stay at 0, so the whole instant
			// upgrade was charged to the premium balance.
			this.assertEquals((object) 0, (object) (this.resources).GetPremium(), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testMixedUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1898}));
		}
		
		
		/// <summary>
		/// Confirms that cancelling a pending timed upgrade refunds what Build charged and leaves
		/// the building at its previous level. Create takes 100 wood and 1000 gold, the upgrade
		/// takes another 100 and 1000, and CancelBuild must return that second pair.
		/// </summary>
		public virtual  void  testCancelUpgrade()
		{
			(this.controller).UpdateTime(0);
			string buildingModelId = null;
			string buildingId = null;
			bool @bool = false;
			buildingModelId = "TAVERN";
			buildingId = "Test_Building_01";
			zaltanix.buildings.BuildingStaticModel template = (this.controller).GetTemplate(buildingModelId);
			zaltanix.buildings.BuildingDynamicModel model = null;
			template.max_per_main_building_level[0] = 1;
			template.max_per_main_building_level[1] = 1;
			template.build_resource_1[0] = "wood";
			template.build_cost_1[0] = 100;
			template.build_resource_2[0] = "gold";
			template.build_cost_2[0] = 1000;
			template.build_duration[0] = 40;
			template.build_resource_1[1] = "wood";
			template.build_cost_1[1] = 100;
			template.build_resource_2[1] = "gold";
			template.build_cost_2[1] = 1000;
			template.build_duration[1] = 40;
			(this.resources).Set("wood", 200.0);
			(this.resources).Set("gold", 2000.0);
			(this.resources).Set((this.resources).GetPremiumId(), 10.0);
			// The 200 wood and 2000 gold seeded above cover two steps: creation at 100 wood and
			// 1000 gold leaves exactly one more step's worth for the upgrade.
			@bool = (this.controller).Create(buildingId, buildingModelId, null);
			model = (this.controller).GetData(buildingId);
			this.assertFalse(model == null, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1939}));
			this.assertTrue(@bool, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1940}));
			this.assertTrue(model.bIsBuilding == 1, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1941}));
			this.assertEquals((object) (- 1), (object) model.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1942}));
			// 200 - 100 = 100 wood and 2000 - 1000 = 1000 gold remain after creation.
			this.assertEquals((object) 100, (object) (this.resources).Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1943}));
			this.assertEquals((object) 1000, (object) (this.resources).Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1944}));
			this.assertEquals((object) 10, (object) (this.resources).GetPremium(), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1945}));
			(this.controller).UpdateTime(40);
			// Same timing as the first test: created at 0 with duration 40, so the clock at 40
			// allows finishing.
			@bool = (this.controller).FinishBuild(buildingId);
			this.assertTrue(@bool, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1951}));
			this.assertFalse(model.bIsBuilding == 1, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1952}));
			this.assertEquals((object) 0, (object) model.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1953}));
			this.assertEquals((object) 100, (object) (this.resources).Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1954}));
			this.assertEquals((object) 1000, (object) (this.resources).Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1955}));
			this.assertEquals((object) 10, (object) (this.resources).GetPremium(), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1956}));
			// Build starts a timed upgrade to level 1 and, like Create, charges immediately,
			// taking the remaining 100 wood and 1000 gold.
			@bool = (this.controller).Build(buildingId, 1, null);
			this.assertTrue(@bool, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1960}));
			this.assertTrue(model.bIsBuilding == 1, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1961}));
			// While the upgrade is pending the level stays at 0; only a later FinishBuild would
			// raise it.
			this.assertEquals((object) 0, (object) model.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1962}));
			this.assertEquals((object) 0, (object) (this.resources).Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1963}));
			this.assertEquals((object) 0, (object) (this.resources).Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1964}));
			this.assertEquals((object) 10, (object) (this.resources).GetPremium(), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1965}));
			// No UpdateTime comes between Build and this call, so the upgrade is still pending
			// when it is cancelled.
			@bool = (this.controller).CancelBuild(buildingId);
			this.assertTrue(@bool, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1969}));
			// After cancelling, the flag is cleared and the level is still 0, so the earlier
			// finished creation stays in place.
			this.assertFalse(model.bIsBuilding == 1, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1970}));
			this.assertEquals((object) 0, (object) model.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1971}));
			// The full level-1 charge comes back: wood 0 + 100 = 100 and gold 0 + 1000 = 1000,
			// matching the balances held before Build.
			this.assertEquals((object) 100, (object) (this.resources).Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1972}));
			this.assertEquals((object) 1000, (object) (this.resources).Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1973}));
			this.assertEquals((object) 10, (object) (this.resources).GetPremium(), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelUpgrade", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1974}));
		}
		
		
		/// <summary>
		/// Asserts that each finished build reports the experience reward configured for the step
		/// it completed, through controller.lastOperation.xp. Finishing creation should report 10,
		/// and finishing the later upgrade to level 1 should report 20.
		/// </summary>
		public virtual  void  testXpReward()
		{
			(this.controller).UpdateTime(0);
			string buildingModelId = null;
			string buildingId = null;
			bool @bool = false;
			buildingModelId = "TAVERN";
			buildingId = "Test_Building_01";
			zaltanix.buildings.BuildingStaticModel template = (this.controller).GetTemplate(buildingModelId);
			zaltanix.buildings.BuildingDynamicModel model = null;
			template.max_per_main_building_level[0] = 1;
			template.max_per_main_building_level[1] = 1;
			template.build_resource_1[0] = "wood";
			template.build_cost_1[0] = 100;
			template.build_resource_2[0] = "gold";
			template.build_cost_2[0] = 1000;
			template.build_duration[0] = 40;
			// experience_reward is indexed like the cost arrays; index 0 is set to 10, the value
			// reported when the creation finishes.
			template.experience_reward[0] = 10;
			template.build_resource_1[1] = "wood";
			template.build_cost_1[1] = 100;
			template.build_resource_2[1] = "gold";
			template.build_cost_2[1] = 1000;
			template.build_duration[1] = 40;
			// Index 1 is set to 20, the value reported when the upgrade to level 1 finishes.
			template.experience_reward[1] = 20;
			(this.resources).Set("wood", 200.0);
			(this.resources).Set("gold", 2000.0);
			(this.resources).Set((this.resources).GetPremiumId(), 10.0);
			@bool = (this.controller).Create(buildingId, buildingModelId, null);
			model = (this.controller).GetData(buildingId);
			this.assertFalse(model == null, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2017}));
			this.assertTrue(@bool, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2018}));
			this.assertTrue(model.bIsBuilding == 1, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2019}));
			this.assertEquals((object) (- 1), (object) model.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2020}));
			this.assertEquals((object) 100, (object) (this.resources).Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2021}));
			this.assertEquals((object) 1000, (object) (this.resources).Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2022}));
			this.assertEquals((object) 10, (object) (this.resources).GetPremium(), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2023}));
			(this.controller).UpdateTime(40);
			@bool = (this.controller).FinishBuild(buildingId);
			this.assertTrue(@bool, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2029}));
			this.assertFalse(model.bIsBuilding == 1, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2030}));
			this.assertEquals((object) 0, (object) model.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2031}));
			this.assertEquals((object) 100, (object) (this.resources).Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2032}));
			this.assertEquals((object) 1000, (object) (this.resources).Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2033}));
			this.assertEquals((object) 10, (object) (this.resources).GetPremium(), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2034}));
			// After the first FinishBuild, lastOperation.xp equals experience_reward[0], that is
			// 10.
			this.assertEquals((object) 10, (object) (this.controller).lastOperation.xp, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2035}));
			// The upgrade starts with the clock at 40, so with a duration of 40 it is due at 80.
			@bool = (this.controller).Build(buildingId, 1, null);
			this.assertTrue(@bool, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2039}));
			this.assertTrue(model.bIsBuilding == 1, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2040}));
			this.assertEquals((object) 0, (object) model.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2041}));
			this.assertEquals((object) 0, (object) (this.resources).Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2042}));
			this.assertEquals((object) 0, (object) (this.resources).Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2043}));
			this.assertEquals((object) 10, (object) (this.resources).GetPremium(), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2044}));
			(this.controller).UpdateTime(80);
			// The clock was moved to 80, which is start 40 plus duration 40, so this second
			// FinishBuild can complete the upgrade.
			@bool = (this.controller).FinishBuild(buildingId);
			this.assertTrue(@bool, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2050}));
			// Here the flag is checked against 0 directly, not through assertFalse on == 1.
			this.assertTrue(model.bIsBuilding == 0, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2051}));
			this.assertEquals((object) 1, (object) model.level, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2052}));
			this.assertEquals((object) 0, (object) (this.resources).Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2053}));
			this.assertEquals((object) 0, (object) (this.resources).Get("gold"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2054}));
			this.assertEquals((object) 10, (object) (this.resources).GetPremium(), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2055}));
			// The value is 20, not 10 + 20 = 30: lastOperation reflects only the most recent
			// operation, so each finished build replaces the earlier reward.
			this.assertEquals((object) 20, (object) (this.controller).lastOperation.xp, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testXpReward", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2056}));
		}
		
		
		/// <summary>
		/// Ensures that a template with worker_required takes one unit of that resource when a
		/// timed creation starts and gives it back when the build finishes. Only build_resource_1
		/// and build_cost_1 are set at index 0 here, and the asserted wood charge is 100.
		/// </summary>
		public virtual  void  testWorkerRequiredForCreate()
		{
			(this.controller).UpdateTime(0);
			string buildingModelId = null;
			string buildingId = null;
			bool @bool = false;
			buildingModelId = "TAVERN";
			buildingId = "Test_Building_01";
			zaltanix.buildings.BuildingStaticModel template = (this.controller).GetTemplate(buildingModelId);
			template.max_per_main_building_level[0] = 1;
			template.max_per_main_building_level[1] = 1;
			template.build_resource_1[0] = "wood";
			template.build_cost_1[0] = 100;
			template.build_duration[0] = 10;
			// worker_required names a resource key; the checks below show the balance under
			// "builder" acting as the pool of available workers.
			template.worker_required = "builder";
			(this.resources).Set("wood", 100.0);
			(this.resources).Set("builder", 1.0);
			// Create takes 100 wood and one builder from balances of 100 and 1, leaving both at 0.
			@bool = (this.controller).Create(buildingId, buildingModelId, null);
			this.assertTrue(@bool, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testWorkerRequiredForCreate", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2088}));
			this.assertEquals((object) 0, (object) (this.resources).Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testWorkerRequiredForCreate", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2089}));
			this.assertEquals((object) 0, (object) (this.resources).Get("builder"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testWorkerRequiredForCreate", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2090}));
			(this.controller).UpdateTime(10);
			// The clock at 10 equals start 0 plus build_duration[0] of 10, so the build can be
			// finished.
			@bool = (this.controller).FinishBuild(buildingId);
			this.assertTrue(@bool, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testWorkerRequiredForCreate", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2096}));
			this.assertEquals((object) 0, (object) (this.resources).Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testWorkerRequiredForCreate", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2097}));
			// Finishing returns the builder, 0 back to 1, while the spent wood is not refunded.
			this.assertEquals((object) 1, (object) (this.resources).Get("builder"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testWorkerRequiredForCreate", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2098}));
		}
		
		
		/// <summary>
		/// Expects Create to refuse to start when the required worker resource is at 0, even though
		/// the wood cost is fully covered.
		/// </summary>
		public virtual  void  testWorkerRequiredForCreateFail()
		{
			(this.controller).UpdateTime(0);
			string buildingModelId = null;
			string buildingId = null;
			bool @bool = false;
			buildingModelId = "TAVERN";
			buildingId = "Test_Building_01";
			zaltanix.buildings.BuildingStaticModel template = (this.controller).GetTemplate(buildingModelId);
			template.max_per_main_building_level[0] = 1;
			template.max_per_main_building_level[1] = 1;
			template.build_resource_1[0] = "wood";
			template.build_cost_1[0] = 100;
			template.build_duration[0] = 10;
			template.worker_required = "builder";
			(this.resources).Set("wood", 100.0);
			(this.resources).Set("builder", 0.0);
			// The builder balance is 0, so Create is expected to return false.
			@bool = (this.controller).Create(buildingId, buildingModelId, null);
			this.assertFalse(@bool, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testWorkerRequiredForCreateFail", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2130}));
			// Wood stays at 100 and builder at 0, so a refused Create charges nothing, neither the
			// wood nor a worker.
			this.assertEquals((object) 100, (object) (this.resources).Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testWorkerRequiredForCreateFail", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2131}));
			this.assertEquals((object) 0, (object) (this.resources).Get("builder"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testWorkerRequiredForCreateFail", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2132}));
		}
		
		
		/// <summary>
		/// Shows that CreateInstantly on a template that requires a worker succeeds, pays in "gems"
		/// rather than wood, and leaves the builder balance where it was.
		/// </summary>
		public virtual  void  testWorkerRequiredForCreateInstant()
		{
			(this.controller).UpdateTime(0);
			string buildingModelId = null;
			string buildingId = null;
			bool @bool = false;
			buildingModelId = "TAVERN";
			buildingId = "Test_Building_01";
			zaltanix.buildings.BuildingStaticModel template = (this.controller).GetTemplate(buildingModelId);
			template.max_per_main_building_level[0] = 1;
			template.max_per_main_building_level[1] = 1;
			template.build_resource_1[0] = "wood";
			template.build_cost_1[0] = 100;
			template.build_duration[0] = 10;
			template.worker_required = "builder";
			(this.resources).Set("wood", 100.0);
			(this.resources).Set("builder", 1.0);
			(this.resources).Set("gems", 2.0);
			// CreateInstantly is called with the clock at 0 and no later UpdateTime or
			// FinishBuild, so the building must be complete after this one call.
			@bool = (this.controller).CreateInstantly(buildingId, buildingModelId, null);
			this.assertTrue(@bool, new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testWorkerRequiredForCreateInstant", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2165}));
			// Wood stays at its seeded 100, so this instant creation does not charge the build
			// resource.
			this.assertEquals((object) 100, (object) (this.resources).Get("wood"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testWorkerRequiredForCreateInstant", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2166}));
			// Gems fall from 2 to 0, showing the instant creation is paid from that balance.
			this.assertEquals((object) 0, (object) (this.resources).Get("gems"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testWorkerRequiredForCreateInstant", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2167}));
			// The builder stays at 1: the instant creation neither holds nor consumes the worker.
			this.assertEquals((object) 1, (object) (this.resources).Get("builder"), new global::haxe.lang.DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testWorkerRequiredForCreateInstant", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{2168}));
		}
	}
}
