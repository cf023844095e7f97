using zaltanix.corebase.user;
using Xunit;

namespace Tests {
    public class BuildingSystemTests {
        // UserController prices a conversion from premium through BuildingSystem.GetPremiumForResource, on the
        // resources of the static data: the market sells no resource for premium, so it is refused and costs nothing
        [Fact]
        public void ConvertingPremiumIntoAResourceThatIsNotForSaleIsRefusedAndSpendsNothing() {
            using(BootedGame game = new BootedGame()) {
                game.Wait(10);
                UserController user = game.container.Resolve<UserController>();
                int gems = user.GetResourceAmount("gems");
                Assert.True(gems > 0);

                Assert.False(user.ConvertResourcesFromPremium("gems", "wood", 1));
                Assert.Equal(gems, user.GetResourceAmount("gems"));
            }
        }
    }
}
