/*
 * Provides the program entry point: Main sets up the runtime, then runs main, which has no body.
 */
namespace zaltanix
{
	public class BuildReferences : global::haxe.lang.HxObject
	{
		public BuildReferences(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public BuildReferences() : 
				this(global::haxe.lang.EmptyObject.EMPTY)
		{
			global::zaltanix.BuildReferences.__hx_ctor_zaltanix_BuildReferences(this);
		}
		
		
		public static void __hx_ctor_zaltanix_BuildReferences(global::zaltanix.BuildReferences __hx_this)
		{
		}
		
		
		public static void main()
		{
		}
		
		
		public static void Main()
		{
			// Runs first so the runtime is set up before main.
			global::cs.Boot.init();
			global::zaltanix.BuildReferences.main();
		}
		
	}
}
