/*
 * Checks how the building controller charges wood, gems and workers when a TAVERN is created,
 * upgraded and finished, on both the timed path and the instant path, and with charging turned
 * off. Each test sets the clock to 0, rewrites the cost, duration and worker fields of the
 * template object that GetTemplate returns, and then seeds the shared resource store. The
 * assertions therefore depend on the controller reading that same template object. Calls run in a
 * fixed order: Create or CreateInstantly first, then FinishBuild after the clock is advanced, then
 * Build or BuildInstantly for index 1. The worker is itself a resource count, so taking it and
 * giving it back shows up in resources.Get("builder").
 */
using haxe.lang;
using haxe.unit;
using zaltanix.buildings;
using zaltanix.resources;

namespace zaltanix.buildings.test {
	public partial class UnitTests : TestCase {
		
		/// <summary>
		/// Builds the position object passed as the last argument of every assertion. It is a
		/// DynamicObject that holds the test method name, this class name and a file name as
		/// strings, plus lineNumber converted to double, together with the fixed integer arrays the
		/// constructor takes.
		/// </summary>
		private static DynamicObject MakePosInfos(string methodName, int lineNumber) {
			return new DynamicObject(new int[]{302979532, 1547539107, 1648581351}, new object[]{methodName, "zaltanix.buildings.test.UnitTests", "UnitTests.hx"}, new int[]{1981972957}, new double[]{((double) lineNumber)});
		}
		
		
		/// <summary>
		/// No builder is free here (the count is 0), yet CreateInstantly still succeeds. It pays
		/// with gems instead of the 100 wood and neither needs nor takes a worker.
		/// </summary>
		public virtual void testWorkerNotRequiredForCreateInstant() {
			this.controller.UpdateTime(0);
			string buildingTemplateId = default(string);
			string buildingInstanceId = default(string);
			bool status = default(bool);
			buildingTemplateId = "TAVERN";
			buildingInstanceId = "Test_Building_01";
			BuildingStaticModel templateModel = this.controller.GetTemplate(buildingTemplateId);
			// Entries 0 and 1 of the cap array are both set to 1 before anything is created. Each
			// test creates only one instance, Test_Building_01.
			templateModel.max_per_main_building_level[0] = 1;
			templateModel.max_per_main_building_level[1] = 1;
			templateModel.build_resource_1[0] = "wood";
			templateModel.build_cost_1[0] = 100;
			templateModel.build_duration[0] = 10;
			// The worker named here is a resource key. Its count is set to 0 below to show that
			// the instant creation path does not check it.
			templateModel.worker_required = "builder";
			this.resources.Set("wood", 100);
			this.resources.Set("builder", 0);
			this.resources.Set("gems", 2);
			// Passing null as the third argument leaves charging on, as the drop in gems confirms.
			status = this.controller.CreateInstantly(buildingInstanceId, buildingTemplateId, null);
			this.assertTrue(status, MakePosInfos("testWorkerNotRequiredForCreateInstant", 2201));
			this.assertEquals<object>(100, this.resources.Get("wood"), MakePosInfos("testWorkerNotRequiredForCreateInstant", 2202));
			// Both seeded gems are spent, so 2 gems is the asserted instant price for a level-0
			// build of duration 10 with these settings.
			this.assertEquals<object>(0, this.resources.Get("gems"), MakePosInfos("testWorkerNotRequiredForCreateInstant", 2203));
			this.assertEquals<object>(0, this.resources.Get("builder"), MakePosInfos("testWorkerNotRequiredForCreateInstant", 2204));
		}
		
		
		/// <summary>
		/// Walks the timed path through two levels with a single builder. It checks that the worker
		/// is held while a build runs and is given back by FinishBuild.
		/// </summary>
		public virtual void testWorkerRequiredForBuild() {
			this.controller.UpdateTime(0);
			string buildingTemplateId = default(string);
			string buildingInstanceId = default(string);
			bool status = default(bool);
			buildingTemplateId = "TAVERN";
			buildingInstanceId = "Test_Building_01";
			BuildingStaticModel templateModel = this.controller.GetTemplate(buildingTemplateId);
			templateModel.max_per_main_building_level[0] = 1;
			templateModel.max_per_main_building_level[1] = 1;
			templateModel.build_resource_1[0] = "wood";
			templateModel.build_cost_1[0] = 100;
			templateModel.build_duration[0] = 10;
			// Index 1 holds the cost and duration that Build(id, 1, ...) uses. The second step
			// therefore charges 200 wood and lasts 20.
			templateModel.build_resource_1[1] = "wood";
			templateModel.build_cost_1[1] = 200;
			templateModel.build_duration[1] = 20;
			templateModel.worker_required = "builder";
			this.resources.Set("wood", 300);
			this.resources.Set("builder", 1);
			// Create charges the index-0 cost, so wood goes from 300 - 100 = 200. It also takes
			// the only builder, leaving 0.
			status = this.controller.Create(buildingInstanceId, buildingTemplateId, null);
			this.assertTrue(status, MakePosInfos("testWorkerRequiredForBuild", 2239));
			this.assertEquals<object>(200, this.resources.Get("wood"), MakePosInfos("testWorkerRequiredForBuild", 2240));
			this.assertEquals<object>(0, this.resources.Get("builder"), MakePosInfos("testWorkerRequiredForBuild", 2241));
			// Time 10 equals the level-0 duration started at 0, and FinishBuild then reports
			// success. It charges nothing more and returns the builder.
			this.controller.UpdateTime(10);
			status = this.controller.FinishBuild(buildingInstanceId);
			this.assertTrue(status, MakePosInfos("testWorkerRequiredForBuild", 2247));
			this.assertEquals<object>(200, this.resources.Get("wood"), MakePosInfos("testWorkerRequiredForBuild", 2248));
			this.assertEquals<object>(1, this.resources.Get("builder"), MakePosInfos("testWorkerRequiredForBuild", 2249));
			// This step only works because FinishBuild returned the builder. It charges the
			// index-1 cost (200 - 200 = 0 wood) and takes the builder again.
			status = this.controller.Build(buildingInstanceId, 1, null);
			this.assertTrue(status, MakePosInfos("testWorkerRequiredForBuild", 2253));
			this.assertEquals<object>(0, this.resources.Get("wood"), MakePosInfos("testWorkerRequiredForBuild", 2254));
			this.assertEquals<object>(0, this.resources.Get("builder"), MakePosInfos("testWorkerRequiredForBuild", 2255));
			// Time 30 is the start time of 10 plus the level-1 duration of 20.
			this.controller.UpdateTime(30);
			status = this.controller.FinishBuild(buildingInstanceId);
			this.assertTrue(status, MakePosInfos("testWorkerRequiredForBuild", 2261));
			this.assertEquals<object>(0, this.resources.Get("wood"), MakePosInfos("testWorkerRequiredForBuild", 2262));
			this.assertEquals<object>(1, this.resources.Get("builder"), MakePosInfos("testWorkerRequiredForBuild", 2263));
		}
		
		
		/// <summary>
		/// Same setup as the timed test, but the upgrade to index 1 uses BuildInstantly. That call
		/// pays in gems instead of wood and leaves the builder count unchanged.
		/// </summary>
		public virtual void testWorkerRequiredForBuildInstant() {
			this.controller.UpdateTime(0);
			string buildingTemplateId = default(string);
			string buildingInstanceId = default(string);
			bool status = default(bool);
			buildingTemplateId = "TAVERN";
			buildingInstanceId = "Test_Building_01";
			BuildingStaticModel templateModel = this.controller.GetTemplate(buildingTemplateId);
			templateModel.max_per_main_building_level[0] = 1;
			templateModel.max_per_main_building_level[1] = 1;
			templateModel.build_resource_1[0] = "wood";
			templateModel.build_cost_1[0] = 100;
			templateModel.build_duration[0] = 10;
			templateModel.build_resource_1[1] = "wood";
			templateModel.build_cost_1[1] = 200;
			templateModel.build_duration[1] = 20;
			templateModel.worker_required = "builder";
			this.resources.Set("wood", 300);
			// The instant level-1 upgrade below uses up all 4 gems, leaving 0.
			this.resources.Set("gems", 4);
			this.resources.Set("builder", 1);
			status = this.controller.Create(buildingInstanceId, buildingTemplateId, null);
			this.assertTrue(status, MakePosInfos("testWorkerRequiredForBuildInstant", 2299));
			this.assertEquals<object>(200, this.resources.Get("wood"), MakePosInfos("testWorkerRequiredForBuildInstant", 2300));
			// The timed Create leaves gems untouched; only wood and the worker are charged.
			this.assertEquals<object>(4, this.resources.Get("gems"), MakePosInfos("testWorkerRequiredForBuildInstant", 2301));
			this.assertEquals<object>(0, this.resources.Get("builder"), MakePosInfos("testWorkerRequiredForBuildInstant", 2302));
			this.controller.UpdateTime(10);
			status = this.controller.FinishBuild(buildingInstanceId);
			this.assertTrue(status, MakePosInfos("testWorkerRequiredForBuildInstant", 2308));
			this.assertEquals<object>(200, this.resources.Get("wood"), MakePosInfos("testWorkerRequiredForBuildInstant", 2309));
			this.assertEquals<object>(4, this.resources.Get("gems"), MakePosInfos("testWorkerRequiredForBuildInstant", 2310));
			this.assertEquals<object>(1, this.resources.Get("builder"), MakePosInfos("testWorkerRequiredForBuildInstant", 2311));
			// Wood stays at 200 and the builder stays at 1. The instant upgrade therefore spends
			// no build resources and does not hold a worker.
			status = this.controller.BuildInstantly(buildingInstanceId, 1, null);
			this.assertTrue(status, MakePosInfos("testWorkerRequiredForBuildInstant", 2315));
			this.assertEquals<object>(200, this.resources.Get("wood"), MakePosInfos("testWorkerRequiredForBuildInstant", 2316));
			this.assertEquals<object>(0, this.resources.Get("gems"), MakePosInfos("testWorkerRequiredForBuildInstant", 2317));
			this.assertEquals<object>(1, this.resources.Get("builder"), MakePosInfos("testWorkerRequiredForBuildInstant", 2318));
		}
		
		
		/// <summary>
		/// Starts a timed level-1 upgrade and then completes it early with FinishBuildInstantly.
		/// That call must release the worker the upgrade took.
		/// </summary>
		public virtual void testWorkerRequiredForFinishInstant() {
			this.controller.UpdateTime(0);
			string buildingTemplateId = default(string);
			string buildingInstanceId = default(string);
			bool status = default(bool);
			buildingTemplateId = "TAVERN";
			buildingInstanceId = "Test_Building_01";
			BuildingStaticModel templateModel = this.controller.GetTemplate(buildingTemplateId);
			templateModel.max_per_main_building_level[0] = 1;
			templateModel.max_per_main_building_level[1] = 1;
			templateModel.build_resource_1[0] = "wood";
			templateModel.build_cost_1[0] = 100;
			templateModel.build_duration[0] = 10;
			templateModel.build_resource_1[1] = "wood";
			templateModel.build_cost_1[1] = 200;
			templateModel.build_duration[1] = 20;
			templateModel.worker_required = "builder";
			this.resources.Set("wood", 300);
			// A single gem is enough at the time chosen below. Compare the 4 gems that
			// testWorkerRequiredForBuildInstant spends on the whole upgrade.
			this.resources.Set("gems", 1);
			this.resources.Set("builder", 1);
			status = this.controller.Create(buildingInstanceId, buildingTemplateId, null);
			this.assertTrue(status, MakePosInfos("testWorkerRequiredForFinishInstant", 2354));
			this.assertEquals<object>(200, this.resources.Get("wood"), MakePosInfos("testWorkerRequiredForFinishInstant", 2355));
			this.assertEquals<object>(1, this.resources.Get("gems"), MakePosInfos("testWorkerRequiredForFinishInstant", 2356));
			this.assertEquals<object>(0, this.resources.Get("builder"), MakePosInfos("testWorkerRequiredForFinishInstant", 2357));
			this.controller.UpdateTime(10);
			status = this.controller.FinishBuild(buildingInstanceId);
			this.assertTrue(status, MakePosInfos("testWorkerRequiredForFinishInstant", 2363));
			this.assertEquals<object>(200, this.resources.Get("wood"), MakePosInfos("testWorkerRequiredForFinishInstant", 2364));
			this.assertEquals<object>(1, this.resources.Get("gems"), MakePosInfos("testWorkerRequiredForFinishInstant", 2365));
			this.assertEquals<object>(1, this.resources.Get("builder"), MakePosInfos("testWorkerRequiredForFinishInstant", 2366));
			status = this.controller.Build(buildingInstanceId, 1, null);
			this.assertTrue(status, MakePosInfos("testWorkerRequiredForFinishInstant", 2370));
			this.assertEquals<object>(0, this.resources.Get("wood"), MakePosInfos("testWorkerRequiredForFinishInstant", 2371));
			this.assertEquals<object>(1, this.resources.Get("gems"), MakePosInfos("testWorkerRequiredForFinishInstant", 2372));
			this.assertEquals<object>(0, this.resources.Get("builder"), MakePosInfos("testWorkerRequiredForFinishInstant", 2373));
			// At time 20, the upgrade that started at 10 with duration 20 still has 10 left to
			// run. It is not finished yet, so finishing it early has to be paid for.
			this.controller.UpdateTime(20);
			// Spends the single gem (1 to 0) and returns the builder to 1, while wood stays at 0.
			status = this.controller.FinishBuildInstantly(buildingInstanceId, null);
			this.assertTrue(status, MakePosInfos("testWorkerRequiredForFinishInstant", 2379));
			this.assertEquals<object>(0, this.resources.Get("wood"), MakePosInfos("testWorkerRequiredForFinishInstant", 2380));
			this.assertEquals<object>(0, this.resources.Get("gems"), MakePosInfos("testWorkerRequiredForFinishInstant", 2381));
			this.assertEquals<object>(1, this.resources.Get("builder"), MakePosInfos("testWorkerRequiredForFinishInstant", 2382));
		}
		
		
		/// <summary>
		/// Passing false as the third argument turns off resource charging but not the worker. Wood
		/// stays at 300, yet the builder is held until FinishBuild.
		/// </summary>
		public virtual void testFreeCreate() {
			this.controller.UpdateTime(0);
			string buildingTemplateId = default(string);
			string buildingInstanceId = default(string);
			bool status = default(bool);
			buildingTemplateId = "TAVERN";
			buildingInstanceId = "Test_Building_01";
			BuildingStaticModel templateModel = this.controller.GetTemplate(buildingTemplateId);
			templateModel.max_per_main_building_level[0] = 1;
			templateModel.max_per_main_building_level[1] = 1;
			templateModel.build_resource_1[0] = "wood";
			templateModel.build_cost_1[0] = 100;
			templateModel.build_duration[0] = 10;
			templateModel.build_resource_1[1] = "wood";
			templateModel.build_cost_1[1] = 200;
			templateModel.build_duration[1] = 20;
			templateModel.worker_required = "builder";
			this.resources.Set("wood", 300);
			this.resources.Set("builder", 1);
			// With charging off, the 100 wood at index 0 is not taken. The builder count still
			// falls from 1 to 0.
			status = this.controller.Create(buildingInstanceId, buildingTemplateId, false);
			this.assertTrue(status, MakePosInfos("testFreeCreate", 2417));
			this.assertEquals<object>(300, this.resources.Get("wood"), MakePosInfos("testFreeCreate", 2418));
			this.assertEquals<object>(0, this.resources.Get("builder"), MakePosInfos("testFreeCreate", 2419));
			this.controller.UpdateTime(10);
			// Time 10 covers the level-0 duration of 10. Finishing returns the builder, and wood
			// stays at its seeded 300.
			status = this.controller.FinishBuild(buildingInstanceId);
			this.assertTrue(status, MakePosInfos("testFreeCreate", 2425));
			this.assertEquals<object>(300, this.resources.Get("wood"), MakePosInfos("testFreeCreate", 2426));
			this.assertEquals<object>(1, this.resources.Get("builder"), MakePosInfos("testFreeCreate", 2427));
		}
		
		
		/// <summary>
		/// With charging off, CreateInstantly spends neither wood nor gems, and the builder count
		/// stays at 1.
		/// </summary>
		public virtual void testFreeCreateInstantly() {
			this.controller.UpdateTime(0);
			string buildingTemplateId = default(string);
			string buildingInstanceId = default(string);
			bool status = default(bool);
			buildingTemplateId = "TAVERN";
			buildingInstanceId = "Test_Building_01";
			BuildingStaticModel templateModel = this.controller.GetTemplate(buildingTemplateId);
			templateModel.max_per_main_building_level[0] = 1;
			templateModel.max_per_main_building_level[1] = 1;
			templateModel.build_resource_1[0] = "wood";
			templateModel.build_cost_1[0] = 100;
			templateModel.build_duration[0] = 10;
			templateModel.build_resource_1[1] = "wood";
			templateModel.build_cost_1[1] = 200;
			templateModel.build_duration[1] = 20;
			templateModel.worker_required = "builder";
			this.resources.Set("wood", 300);
			this.resources.Set("gems", 2);
			this.resources.Set("builder", 1);
			// Even the gem price of instant creation is skipped here, so the 2 seeded gems remain.
			status = this.controller.CreateInstantly(buildingInstanceId, buildingTemplateId, false);
			this.assertTrue(status, MakePosInfos("testFreeCreateInstantly", 2463));
			this.assertEquals<object>(300, this.resources.Get("wood"), MakePosInfos("testFreeCreateInstantly", 2464));
			this.assertEquals<object>(2, this.resources.Get("gems"), MakePosInfos("testFreeCreateInstantly", 2465));
			this.assertEquals<object>(1, this.resources.Get("builder"), MakePosInfos("testFreeCreateInstantly", 2466));
		}
		
		
		/// <summary>
		/// Chains a free instant creation with a free timed upgrade to index 1. This checks that
		/// turning off charging on Build still leaves the worker rule in force.
		/// </summary>
		public virtual void testFreeBuild() {
			this.controller.UpdateTime(0);
			string buildingTemplateId = default(string);
			string buildingInstanceId = default(string);
			bool status = default(bool);
			buildingTemplateId = "TAVERN";
			buildingInstanceId = "Test_Building_01";
			BuildingStaticModel templateModel = this.controller.GetTemplate(buildingTemplateId);
			templateModel.max_per_main_building_level[0] = 1;
			templateModel.max_per_main_building_level[1] = 1;
			templateModel.build_resource_1[0] = "wood";
			templateModel.build_cost_1[0] = 100;
			templateModel.build_duration[0] = 10;
			templateModel.build_resource_1[1] = "wood";
			templateModel.build_cost_1[1] = 200;
			templateModel.build_duration[1] = 20;
			templateModel.worker_required = "builder";
			this.resources.Set("wood", 300);
			this.resources.Set("gems", 2);
			this.resources.Set("builder", 1);
			status = this.controller.CreateInstantly(buildingInstanceId, buildingTemplateId, false);
			this.assertTrue(status, MakePosInfos("testFreeBuild", 2502));
			this.assertEquals<object>(300, this.resources.Get("wood"), MakePosInfos("testFreeBuild", 2503));
			this.assertEquals<object>(2, this.resources.Get("gems"), MakePosInfos("testFreeBuild", 2504));
			this.assertEquals<object>(1, this.resources.Get("builder"), MakePosInfos("testFreeBuild", 2505));
			// Passing false skips the 200-wood charge at index 1, so wood stays at 300 while the
			// builder drops to 0.
			status = this.controller.Build(buildingInstanceId, 1, false);
			this.assertTrue(status, MakePosInfos("testFreeBuild", 2509));
			this.assertEquals<object>(300, this.resources.Get("wood"), MakePosInfos("testFreeBuild", 2510));
			this.assertEquals<object>(2, this.resources.Get("gems"), MakePosInfos("testFreeBuild", 2511));
			this.assertEquals<object>(0, this.resources.Get("builder"), MakePosInfos("testFreeBuild", 2512));
			// The clock was not advanced after UpdateTime(0), so the upgrade began at 0 and time
			// 20 matches its level-1 duration. FinishBuild then returns the builder.
			this.controller.UpdateTime(20);
			status = this.controller.FinishBuild(buildingInstanceId);
			this.assertTrue(status, MakePosInfos("testFreeBuild", 2518));
			this.assertEquals<object>(300, this.resources.Get("wood"), MakePosInfos("testFreeBuild", 2519));
			this.assertEquals<object>(2, this.resources.Get("gems"), MakePosInfos("testFreeBuild", 2520));
			this.assertEquals<object>(1, this.resources.Get("builder"), MakePosInfos("testFreeBuild", 2521));
		}
		
		
		/// <summary>
		/// Both steps are instant and free, so every resource, including the builder, ends where it
		/// was seeded.
		/// </summary>
		public virtual void testFreeBuildInstantly() {
			this.controller.UpdateTime(0);
			string buildingTemplateId = default(string);
			string buildingInstanceId = default(string);
			bool status = default(bool);
			buildingTemplateId = "TAVERN";
			buildingInstanceId = "Test_Building_01";
			BuildingStaticModel templateModel = this.controller.GetTemplate(buildingTemplateId);
			templateModel.max_per_main_building_level[0] = 1;
			templateModel.max_per_main_building_level[1] = 1;
			templateModel.build_resource_1[0] = "wood";
			templateModel.build_cost_1[0] = 100;
			templateModel.build_duration[0] = 10;
			templateModel.build_resource_1[1] = "wood";
			templateModel.build_cost_1[1] = 200;
			templateModel.build_duration[1] = 20;
			templateModel.worker_required = "builder";
			this.resources.Set("wood", 300);
			this.resources.Set("gems", 2);
			this.resources.Set("builder", 1);
			status = this.controller.CreateInstantly(buildingInstanceId, buildingTemplateId, false);
			this.assertTrue(status, MakePosInfos("testFreeBuildInstantly", 2557));
			this.assertEquals<object>(300, this.resources.Get("wood"), MakePosInfos("testFreeBuildInstantly", 2558));
			this.assertEquals<object>(2, this.resources.Get("gems"), MakePosInfos("testFreeBuildInstantly", 2559));
			this.assertEquals<object>(1, this.resources.Get("builder"), MakePosInfos("testFreeBuildInstantly", 2560));
			// The timed version of this index-1 upgrade would take the builder. The free instant
			// version spends nothing and leaves the builder at 1.
			status = this.controller.BuildInstantly(buildingInstanceId, 1, false);
			this.assertTrue(status, MakePosInfos("testFreeBuildInstantly", 2564));
			this.assertEquals<object>(300, this.resources.Get("wood"), MakePosInfos("testFreeBuildInstantly", 2565));
			this.assertEquals<object>(2, this.resources.Get("gems"), MakePosInfos("testFreeBuildInstantly", 2566));
			this.assertEquals<object>(1, this.resources.Get("builder"), MakePosInfos("testFreeBuildInstantly", 2567));
		}
	}
}
