/*
 * Tests the building controller's cancel and instant paths against a shared resource store, using
 * the controller and resources fields. Each test sets the clock with UpdateTime(0), edits the
 * TAVERN template's per-level limit, cost and duration arrays, seeds wood, gold and premium
 * amounts, and then calls Create, Build and CancelBuild or CreateInstantly and BuildInstantly. It
 * then checks the returned flag, the dynamic model from GetData and the amounts left. Template
 * edits always come before the controller call whose outcome the asserts depend on. The tests
 * never advance the clock after UpdateTime(0), so a nonzero duration keeps a timed build pending
 * for the rest of the test.
 */
using Newtonsoft.Json;
using haxe.lang;
using haxe.unit;

namespace zaltanix.buildings.test
{
	public partial class UnitTests : TestCase 
	{
		#region Tests

		/// <summary>
		/// Runs two cancel scenarios that share one template and one instance name. Canceling a
		/// timed creation refunds both costs in full and removes the instance. Canceling a timed
		/// upgrade refunds that upgrade's cost, keeps the instance and leaves its level unchanged.
		/// The first scenario must remove the instance, because the second one creates it again
		/// under the same name.
		/// </summary>
		public virtual void  testCancelBuilding() 
		{
			//Set default test data
			
			this.controller.UpdateTime(0);
			
			//Create new default building
			
			string building_id = null;
			
			string building_name = null;
			
			zaltanix.buildings.BuildingStaticModel building_test_model = null;
			
			zaltanix.buildings.BuildingDynamicModel test_model = null;
			
			bool result = false;
			
			// "TAVERN" is the template key used by GetTemplate and Create. building_name is the
			// instance key that GetData, Build and CancelBuild look up.
			building_id = "TAVERN";
			
			building_name = "Test_Building_Data_01";
			
			// The asserts below depend on the controller seeing the edits made to this static
			// model's arrays. In these tests, index 0 is set before a creation and index 1 before
			// an upgrade to level 1.
			building_test_model = controller.GetTemplate(building_id);
			
			// A large limit keeps the per-level cap from deciding whether either of this test's
			// two Create calls succeeds.
			building_test_model.max_per_main_building_level[(int) (0)] = 999;
			
			// The creation cost is 100 wood plus 50 gold, with duration 10.
			building_test_model.build_resource_1[(int) (0)] = "wood";
			
			building_test_model.build_cost_1[(int) (0)] = (int) (100);
			
			building_test_model.build_resource_2[(int) (0)] = "gold";
			
			building_test_model.build_cost_2[(int) (0)] = (int) (50);
			
			building_test_model.build_duration[(int) (0)] = (int) (10);
			
			// With 100 wood and 100 gold seeded, the creation is affordable. Create should leave
			// 100 - 100 = 0 wood and 100 - 50 = 50 gold.
			this.resources.Set("wood", 100);
			
			this.resources.Set("gold", 100);
			
			
			//initial create
			result = this.controller.Create(building_name, building_id, null);
			
			// Fetches the instance's dynamic model once; the level check below reads this object.
			test_model = this.controller.GetData(building_name);
			
			// The last argument of every assertion is a DynamicObject that carries this test's
			// name, the class name and a source file name. haxe.unit reports it when the check
			// fails.
			this.assertTrue(result, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1491}));
			
			// 100 wood minus the 100 cost gives 0, so the wood is taken as soon as Create is
			// called, not when the build finishes.
			this.assertEquals(0, this.resources.Get("wood"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1492}));
			
			// 100 gold minus the 50 cost leaves 50.
			this.assertEquals(50, this.resources.Get("gold"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1493}));
			
			// The level is -1, below the first level, while the 10-unit creation is still pending.
			// The building does not count as level 0 until construction completes.
			this.assertEquals(0 - 1, test_model.level, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1494}));
			
			
			//cancel building
			result = this.controller.CancelBuild(building_name);
			
			// CancelBuild succeeds on a building whose creation is still pending.
			this.assertTrue(result, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1498}));
			
			// The wood is back to the seeded 100, so the cancel refunds the whole 100, not part of
			// it.
			this.assertEquals(100, this.resources.Get("wood"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1499}));
			
			// The gold also returns to 100, refunding the full 50.
			this.assertEquals(100, this.resources.Get("gold"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1500}));
			
			// GetData now returns null, so canceling a creation deletes the instance. Without
			// this, the next Create under the same name would meet an existing entry.
			this.assertEquals(null, this.controller.GetData(building_name), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1501}));
			
			
			//Create building, instant, on first level
			
			building_test_model.max_per_main_building_level[(int) (0)] = 999;
			
			// A duration of 0 lets the creation finish at once, so the model reads level 0 right
			// after Create, not -1.
			building_test_model.build_duration[(int) (0)] = (int) (0);
			
			building_test_model.build_resource_1[(int) (0)] = "wood";
			
			building_test_model.build_cost_1[(int) (0)] = (int) (100);
			
			building_test_model.build_resource_2[(int) (0)] = "gold";
			
			building_test_model.build_cost_2[(int) (0)] = (int) (50);
			
			// The level-1 upgrade costs the same 100 wood and 50 gold.
			building_test_model.build_resource_1[(int) (1)] = "wood";
			
			building_test_model.build_cost_1[(int) (1)] = (int) (100);
			
			building_test_model.build_resource_2[(int) (1)] = "gold";
			
			building_test_model.build_cost_2[(int) (1)] = (int) (50);
			
			// The upgrade gets duration 10, so Build leaves it pending and CancelBuild has
			// something to cancel.
			building_test_model.build_duration[(int) (1)] = (int) (10);
			
			
			// 200 wood and 150 gold cover both steps. After Create, 100 and 100 remain; after the
			// upgrade, 0 and 50 remain.
			this.resources.Set("wood", 200);
			
			this.resources.Set("gold", 150);
			
			
			//initial building creation
			result = this.controller.Create(building_name, building_id, null);
			
			// Fetched again because the earlier instance was deleted by the first cancel.
			test_model = this.controller.GetData(building_name);
			
			this.assertTrue(result, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1522}));
			
			// 200 - 100 = 100 wood after the instant creation; the cost is still charged even
			// though the duration is 0.
			this.assertEquals(100, this.resources.Get("wood"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1523}));
			
			// 150 - 50 = 100 gold.
			this.assertEquals(100, this.resources.Get("gold"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1524}));
			
			// The creation completed immediately, so the level is 0.
			this.assertEquals(0, test_model.level, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1525}));
			
			
			//upgrade building
			result = this.controller.Build(building_name, 1, null);
			
			// Build asks for the target level 1 and is accepted, since 100 wood and 100 gold cover
			// its cost.
			this.assertTrue(result, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1529}));
			
			// 100 - 100 = 0 wood; the upgrade cost is also charged when the build starts.
			this.assertEquals(0, this.resources.Get("wood"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1530}));
			
			// 100 - 50 = 50 gold.
			this.assertEquals(50, this.resources.Get("gold"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1531}));
			
			// test_model is not fetched again, so this reads the object obtained after the second
			// Create. It stays at level 0 while the 10-unit upgrade is pending.
			this.assertEquals(0, test_model.level, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1532}));
			
			
			//cancel upgrade building
			result = this.controller.CancelBuild(building_name);
			
			// Fetching again here confirms that, unlike the first cancel, canceling an upgrade
			// keeps the instance in the controller.
			test_model = this.controller.GetData(building_name);
			
			
			this.assertTrue(result, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1537}));
			
			// Wood returns to 100, refunding the full 100 upgrade cost but not the creation cost.
			this.assertEquals(100, this.resources.Get("wood"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1538}));
			
			// Gold returns to 100, refunding the 50 upgrade cost.
			this.assertEquals(100, this.resources.Get("gold"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1539}));
			
			// The level stays 0, so the cancel drops the pending upgrade without undoing the
			// finished creation.
			this.assertEquals(0, test_model.level, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testCancelBuilding", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1540}));
		}
		
		/// <summary>
		/// With no wood or gold and 10 premium, CreateInstantly still succeeds. It finishes the
		/// building at once and spends the 10 premium.
		/// </summary>
		public virtual void  testInstantlyCreationOnlyPremium() 
		{
			//Set default test data
			
			this.controller.UpdateTime(0);
			
			//Create new default building
			
			string building_id = null;
			
			string building_name = null;
			
			bool result = false;
			
			building_id = "TAVERN";
			
			building_name = "Test_Building_01";
			
			zaltanix.buildings.BuildingStaticModel building_test_model = this.controller.GetTemplate(building_id);
			
			zaltanix.buildings.BuildingDynamicModel test_model = null;
			
			
			// The limit for the first index is set to 1, enough for the single instance this test
			// creates.
			building_test_model.max_per_main_building_level[(int) (0)] = 1;
			
			// These regular costs of 100 wood, 1000 gold and duration 40 are set, yet the asserts
			// show none of the wood or gold is taken.
			building_test_model.build_resource_1[(int) (0)] = "wood";
			
			building_test_model.build_cost_1[(int) (0)] = (int) (100);
			
			building_test_model.build_resource_2[(int) (0)] = "gold";
			
			building_test_model.build_cost_2[(int) (0)] = (int) (1000);
			
			// Duration 40 would leave a normal Create pending while the clock is at 0. The
			// bIsBuilding check below shows CreateInstantly does not wait for it.
			building_test_model.build_duration[(int) (0)] = (int) (40);
			
			
			// Wood and gold are zero, so only premium is available to pay.
			this.resources.Set("wood", 0);
			
			this.resources.Set("gold", 0);
			
			// GetPremiumId gives the key under which premium is stored in the same store that Set
			// writes. GetPremium reads it back below.
			this.resources.Set(this.resources.GetPremiumId(), 10);
			
			
			//initial create
			result = this.controller.CreateInstantly(building_name, building_id, null);
			
			// GetData returns the new instance right after the call, since nothing remains
			// pending.
			test_model = this.controller.GetData(building_name);
			
			// A model exists, so the instant creation registered the instance under building_name.
			this.assertFalse(test_model == null, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyCreationOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1575}));
			
			this.assertTrue(result, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyCreationOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1576}));
			
			// bIsBuilding is not 1, so the building is marked as finished despite its 40 duration.
			this.assertFalse(test_model.bIsBuilding == 1, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyCreationOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1577}));
			
			// Wood stays 0; the instant path did not need the 100-wood cost.
			this.assertEquals(0, this.resources.Get("wood"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyCreationOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1578}));
			
			// Gold stays 0 as well.
			this.assertEquals(0, this.resources.Get("gold"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyCreationOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1579}));
			
			// Premium goes from 10 to 0, so this instant creation costs the full 10 premium.
			this.assertEquals(0, this.resources.GetPremium(), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyCreationOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1580}));
		}
		
		/// <summary>
		/// Seeds exactly the regular cost of 100 wood and 1000 gold plus 10 premium. The instant
		/// creation charges premium only and leaves wood and gold untouched.
		/// </summary>
		public virtual void  testInstantlyCreationWithRegularResources() 
		{
			//Set default test data
			
			this.controller.UpdateTime(0);
			
			//Create new default building
			
			string building_id = null;
			
			string building_name = null;
			
			bool result = false;
			
			building_id = "TAVERN";
			
			building_name = "Test_Building_01";
			
			zaltanix.buildings.BuildingStaticModel building_test_model = this.controller.GetTemplate(building_id);
			
			zaltanix.buildings.BuildingDynamicModel test_model = null;
			
			
			// The same level-0 template values as the premium-only test, so the only difference is
			// the seeded wood and gold.
			building_test_model.max_per_main_building_level[(int) (0)] = 1;
			
			building_test_model.build_resource_1[(int) (0)] = "wood";
			
			building_test_model.build_cost_1[(int) (0)] = (int) (100);
			
			building_test_model.build_resource_2[(int) (0)] = "gold";
			
			building_test_model.build_cost_2[(int) (0)] = (int) (1000);
			
			building_test_model.build_duration[(int) (0)] = (int) (40);
			
			
			// 100 wood and 1000 gold match the regular cost exactly.
			this.resources.Set("wood", 100);
			
			this.resources.Set("gold", 1000);
			
			// 10 premium, the amount an instant creation spent in the previous test.
			this.resources.Set(this.resources.GetPremiumId(), 10);
			
			
			//initial create
			result = this.controller.CreateInstantly(building_name, building_id, null);
			
			// Fetches the instance to check the finished state below.
			test_model = this.controller.GetData(building_name);
			
			// The instance exists after the call.
			this.assertFalse(test_model == null, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyCreationWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1615}));
			
			this.assertTrue(result, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyCreationWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1616}));
			
			// The building is finished, not pending, even though its duration is 40.
			this.assertFalse(test_model.bIsBuilding == 1, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyCreationWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1617}));
			
			// Wood stays at 100, so CreateInstantly does not spend regular resources even when
			// they are enough.
			this.assertEquals(100, this.resources.Get("wood"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyCreationWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1618}));
			
			// Gold stays at 1000.
			this.assertEquals(1000, this.resources.Get("gold"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyCreationWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1619}));
			
			// Premium drops from 10 to 0, the same charge as with no regular resources.
			this.assertEquals(0, this.resources.GetPremium(), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyCreationWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1620}));
		}
		
		/// <summary>
		/// With only 5 premium, CreateInstantly fails and changes nothing, even though the wood and
		/// gold would cover the regular cost.
		/// </summary>
		public virtual void  testInstantlyCreationWithNoResources() 
		{
			//Set default test data
			
			this.controller.UpdateTime(0);
			
			//Create new default building
			
			string building_id = null;
			
			string building_name = null;
			
			bool result = false;
			
			building_id = "TAVERN";
			
			building_name = "Test_Building_01";
			
			zaltanix.buildings.BuildingStaticModel building_test_model = this.controller.GetTemplate(building_id);
			
			zaltanix.buildings.BuildingDynamicModel test_model = null;
			
			
			// The same template values as the two tests above, so only the premium amount differs.
			building_test_model.max_per_main_building_level[(int) (0)] = 1;
			
			building_test_model.build_resource_1[(int) (0)] = "wood";
			
			building_test_model.build_cost_1[(int) (0)] = (int) (100);
			
			building_test_model.build_resource_2[(int) (0)] = "gold";
			
			building_test_model.build_cost_2[(int) (0)] = (int) (1000);
			
			building_test_model.build_duration[(int) (0)] = (int) (40);
			
			
			// The regular cost is fully covered, which shows the failure below is due to premium
			// alone.
			this.resources.Set("wood", 100);
			
			this.resources.Set("gold", 1000);
			
			// 5 premium is less than the 10 that the tests above show an instant creation costs.
			this.resources.Set(this.resources.GetPremiumId(), 5);
			
			
			//initial create
			result = this.controller.CreateInstantly(building_name, building_id, null);
			
			// Looks up the instance that the failed call should not have created.
			test_model = this.controller.GetData(building_name);
			
			// A null model shows that a failed instant creation registers no instance.
			this.assertTrue(test_model == null, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyCreationWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1655}));
			
			// The call reports failure with false.
			this.assertFalse(result, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyCreationWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1656}));
			
			// Wood stays at 100; nothing is taken on failure.
			this.assertEquals(100, this.resources.Get("wood"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyCreationWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1657}));
			
			// Gold stays at 1000.
			this.assertEquals(1000, this.resources.Get("gold"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyCreationWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1658}));
			
			// Premium stays at 5, so the failed call charges nothing, not even part of it.
			this.assertEquals(5, this.resources.GetPremium(), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyCreationWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1659}));
		}
		
		/// <summary>
		/// 20 premium pays for an instant creation, leaving 10, and then an instant upgrade to
		/// level 1, leaving 0. Wood and gold are zero throughout.
		/// </summary>
		public virtual void  testInstantlyUpgradeWithOnlyPremium() 
		{
			//Set default test data
			
			this.controller.UpdateTime(0);
			
			//Create new default building
			
			string building_id = null;
			
			string building_name = null;
			
			bool result = false;
			
			building_id = "TAVERN";
			
			building_name = "Test_Building_01";
			
			zaltanix.buildings.BuildingStaticModel building_test_model = this.controller.GetTemplate(building_id);
			
			zaltanix.buildings.BuildingDynamicModel test_model = null;
			
			
			building_test_model.max_per_main_building_level[(int) (0)] = 1;
			
			// Also sets index 1 of the limit array to 1, alongside index 0.
			building_test_model.max_per_main_building_level[(int) (1)] = 1;
			
			building_test_model.build_resource_1[(int) (0)] = "wood";
			
			building_test_model.build_cost_1[(int) (0)] = (int) (100);
			
			building_test_model.build_resource_2[(int) (0)] = "gold";
			
			building_test_model.build_cost_2[(int) (0)] = (int) (1000);
			
			building_test_model.build_duration[(int) (0)] = (int) (40);
			
			
			// The level-1 values mirror level 0: 100 wood, 1000 gold, duration 40.
			building_test_model.build_resource_1[(int) (1)] = "wood";
			
			building_test_model.build_cost_1[(int) (1)] = (int) (100);
			
			building_test_model.build_resource_2[(int) (1)] = "gold";
			
			building_test_model.build_cost_2[(int) (1)] = (int) (1000);
			
			building_test_model.build_duration[(int) (1)] = (int) (40);
			
			
			// No wood or gold, so both instant steps must be paid from premium.
			this.resources.Set("wood", 0);
			
			this.resources.Set("gold", 0);
			
			// 20 premium is exactly two of the 10-premium instant charges.
			this.resources.Set(this.resources.GetPremiumId(), 20);
			
			
			//create building
			result = this.controller.CreateInstantly(building_name, building_id, null);
			
			// Fetched once; the upgrade checks below read this same object.
			test_model = this.controller.GetData(building_name);
			
			// The instant creation registered the instance.
			this.assertFalse(test_model == null, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1700}));
			
			this.assertTrue(result, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1701}));
			
			// The creation is finished, not pending.
			this.assertFalse(test_model.bIsBuilding == 1, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1702}));
			
			// A finished creation puts the building at level 0.
			this.assertEquals(0, test_model.level, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1703}));
			
			// Wood stays 0.
			this.assertEquals(0, this.resources.Get("wood"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1704}));
			
			// Gold stays 0.
			this.assertEquals(0, this.resources.Get("gold"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1705}));
			
			// 20 - 10 = 10 premium left for the upgrade.
			this.assertEquals(10, this.resources.GetPremium(), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1706}));
			
			
			//upgrade instantly, with premium
			result = this.controller.BuildInstantly(building_name, 1, null);
			
			this.assertFalse(test_model == null, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1710}));
			
			// The instant upgrade is accepted with the remaining 10 premium.
			this.assertTrue(result, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1711}));
			
			// test_model is not fetched again after BuildInstantly. This check and the level check
			// pass only if the controller updates the object GetData returned earlier.
			this.assertFalse(test_model.bIsBuilding == 1, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1712}));
			
			// The level moves from 0 to 1 at once, with no pending upgrade.
			this.assertEquals(1, test_model.level, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1713}));
			
			// Wood is still 0; the upgrade also used no regular resources.
			this.assertEquals(0, this.resources.Get("wood"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1714}));
			
			// Gold is still 0.
			this.assertEquals(0, this.resources.Get("gold"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1715}));
			
			// 10 - 10 = 0: the instant upgrade to level 1 also costs 10 premium.
			this.assertEquals(0, this.resources.GetPremium(), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithOnlyPremium", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1716}));
		}
		
		/// <summary>
		/// 200 wood and 2000 gold would cover two steps of 100 and 1000, yet both instant steps
		/// leave them unchanged. Premium alone goes 20, then 10, then 0.
		/// </summary>
		public virtual void  testInstantlyUpgradeWithRegularResources() 
		{
			//Set default test data
			
			this.controller.UpdateTime(0);
			
			//Create new default building
			
			string building_id = null;
			
			string building_name = null;
			
			bool result = false;
			
			building_id = "TAVERN";
			
			building_name = "Test_Building_01";
			
			zaltanix.buildings.BuildingStaticModel building_test_model = this.controller.GetTemplate(building_id);
			
			zaltanix.buildings.BuildingDynamicModel test_model = null;
			
			
			building_test_model.max_per_main_building_level[(int) (0)] = 1;
			
			building_test_model.max_per_main_building_level[(int) (1)] = 1;
			
			building_test_model.build_resource_1[(int) (0)] = "wood";
			
			building_test_model.build_cost_1[(int) (0)] = (int) (100);
			
			building_test_model.build_resource_2[(int) (0)] = "gold";
			
			building_test_model.build_cost_2[(int) (0)] = (int) (1000);
			
			building_test_model.build_duration[(int) (0)] = (int) (40);
			
			
			building_test_model.build_resource_1[(int) (1)] = "wood";
			
			building_test_model.build_cost_1[(int) (1)] = (int) (100);
			
			building_test_model.build_resource_2[(int) (1)] = "gold";
			
			building_test_model.build_cost_2[(int) (1)] = (int) (1000);
			
			building_test_model.build_duration[(int) (1)] = (int) (40);
			
			
			// Twice each level's regular cost.
			this.resources.Set("wood", 200);
			
			this.resources.Set("gold", 2000);
			
			// 20 premium funds both instant steps.
			this.resources.Set(this.resources.GetPremiumId(), 20);
			
			
			//create building
			result = this.controller.CreateInstantly(building_name, building_id, null);
			
			// This object is also read after the upgrade without fetching it again.
			test_model = this.controller.GetData(building_name);
			
			this.assertFalse(test_model == null, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1757}));
			
			this.assertTrue(result, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1758}));
			
			this.assertFalse(test_model.bIsBuilding == 1, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1759}));
			
			this.assertEquals(0, test_model.level, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1760}));
			
			// Wood stays 200 after the instant creation.
			this.assertEquals(200, this.resources.Get("wood"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1761}));
			
			// Gold stays 2000.
			this.assertEquals(2000, this.resources.Get("gold"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1762}));
			
			// The instant creation took 10 of the 20 premium.
			this.assertEquals(10, this.resources.GetPremium(), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1763}));
			
			
			//upgrade instantly, with premium
			result = this.controller.BuildInstantly(building_name, 1, null);
			
			this.assertFalse(test_model == null, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1767}));
			
			// The upgrade succeeds on the remaining 10 premium.
			this.assertTrue(result, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1768}));
			
			// The upgrade completes at once, so the building is not left pending.
			this.assertFalse(test_model.bIsBuilding == 1, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1769}));
			
			// The held model shows level 1.
			this.assertEquals(1, test_model.level, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1770}));
			
			// Wood stays at 200 across both instant steps.
			this.assertEquals(200, this.resources.Get("wood"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1771}));
			
			// Gold stays at 2000 across both instant steps.
			this.assertEquals(2000, this.resources.Get("gold"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1772}));
			
			// 10 - 10 = 0 premium after the upgrade.
			this.assertEquals(0, this.resources.GetPremium(), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithRegularResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1773}));
		}
		
		/// <summary>
		/// 10 premium pays for the instant creation only. The instant upgrade then fails with 0
		/// premium, and the building stays at level 0 even though 200 wood and 2000 gold would
		/// cover the level-1 cost.
		/// </summary>
		public virtual void  testInstantlyUpgradeWithNoResources() 
		{
			//Set default test data
			
			this.controller.UpdateTime(0);
			
			//Create new default building
			
			string building_id = null;
			
			string building_name = null;
			
			bool result = false;
			
			building_id = "TAVERN";
			
			building_name = "Test_Building_01";
			
			zaltanix.buildings.BuildingStaticModel building_test_model = this.controller.GetTemplate(building_id);
			
			zaltanix.buildings.BuildingDynamicModel test_model = null;
			
			
			building_test_model.max_per_main_building_level[(int) (0)] = 1;
			
			building_test_model.max_per_main_building_level[(int) (1)] = 1;
			
			building_test_model.build_resource_1[(int) (0)] = "wood";
			
			building_test_model.build_cost_1[(int) (0)] = (int) (100);
			
			building_test_model.build_resource_2[(int) (0)] = "gold";
			
			building_test_model.build_cost_2[(int) (0)] = (int) (1000);
			
			building_test_model.build_duration[(int) (0)] = (int) (40);
			
			
			building_test_model.build_resource_1[(int) (1)] = "wood";
			
			building_test_model.build_cost_1[(int) (1)] = (int) (100);
			
			building_test_model.build_resource_2[(int) (1)] = "gold";
			
			building_test_model.build_cost_2[(int) (1)] = (int) (1000);
			
			building_test_model.build_duration[(int) (1)] = (int) (40);
			
			
			// The regular amounts cover the level-1 cost of 100 wood and 1000 gold twice over.
			this.resources.Set("wood", 200);
			
			this.resources.Set("gold", 2000);
			
			// Only 10 premium, enough for one instant step.
			this.resources.Set(this.resources.GetPremiumId(), 10);
			
			
			//create building
			result = this.controller.CreateInstantly(building_name, building_id, null);
			
			// Fetched once; the failed upgrade's checks below read this object.
			test_model = this.controller.GetData(building_name);
			
			this.assertFalse(test_model == null, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1814}));
			
			this.assertTrue(result, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1815}));
			
			this.assertFalse(test_model.bIsBuilding == 1, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1816}));
			
			// The creation finished at level 0.
			this.assertEquals(0, test_model.level, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1817}));
			
			this.assertEquals(200, this.resources.Get("wood"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1818}));
			
			this.assertEquals(2000, this.resources.Get("gold"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1819}));
			
			// 10 - 10 = 0; nothing is left for the upgrade.
			this.assertEquals(0, this.resources.GetPremium(), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1820}));
			
			
			//upgrade instantly, with premium
			result = this.controller.BuildInstantly(building_name, 1, null);
			
			this.assertFalse(test_model == null, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1824}));
			
			// With 0 premium, BuildInstantly returns false.
			this.assertFalse(result, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1825}));
			
			// The failed call does not leave a pending upgrade behind.
			this.assertFalse(test_model.bIsBuilding == 1, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1826}));
			
			// The level stays 0.
			this.assertEquals(0, test_model.level, new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1827}));
			
			// Wood stays at 200. BuildInstantly did not fall back to regular resources even though
			// they covered the cost.
			this.assertEquals(200, this.resources.Get("wood"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1828}));
			
			// Gold stays at 2000.
			this.assertEquals(2000, this.resources.Get("gold"), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1829}));
			
			// Premium remains 0, so the failed call charged nothing.
			this.assertEquals(0, this.resources.GetPremium(), new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{"testInstantlyUpgradeWithNoResources", "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{1830}));
		}
		
		#endregion
	}
}
