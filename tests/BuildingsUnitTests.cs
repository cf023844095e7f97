using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using zaltanix.buildings.test;
using Xunit;

namespace Tests {
    // the haxe-generated building tests (src/buildings/test): each test... method of UnitTests after its
    // setup, which reads Buildings/*.json as zaltanix/buildings/test/*.json from the working directory
    public class BuildingsUnitTests {
        public static IEnumerable<object[]> TestMethods() {
            return typeof(UnitTests).GetMethods().Where(method => method.Name.StartsWith("test"))
                .Select(method => new object[] { method.Name });
        }

        [Theory]
        [MemberData(nameof(TestMethods))]
        public void Passes(string testMethod) {
            UnitTests tests = new UnitTests();
            tests.setup();
            try {
                typeof(UnitTests).GetMethod(testMethod).Invoke(tests, null);
            } catch(TargetInvocationException failure) {
                throw failure.InnerException;
            }
        }
    }
}
