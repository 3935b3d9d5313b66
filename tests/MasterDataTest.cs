/*
 * Loads the five master tables straight from their resources, without starting a scene, and checks
 * that each holds every id the game looks up: text 55 with its ##num## slot, eleven facilities
 * with four power-up levels each, power-up ids 5 to 8, twelve investments and four friends.
 */
using System.Linq;
using Xunit;

// The master data that Main.Awake loads comes from src/Resources through Resources.Load and LitJson.
public class MasterDataTest : GameTest {
	[Fact]
	public void MastersLoadWithTheIdsTheCodeAsksFor() {
		TextData.LoadMasters();
		FacilityData.LoadMasters();
		PowerupItemData.LoadMasters();
		CapitalItemData.LoadMasters();
		FriendData.LoadMasters();
		Assert.Contains("##num##", TextData.MasterByID(55).text);
		Assert.All(Enumerable.Range(1, 11), id => Assert.NotNull(FacilityData.MasterByID(id)));
		Assert.All(Enumerable.Range(1, 11), f => Assert.All(Enumerable.Range(0, 4), l => Assert.NotNull(PowerupItemData.MasterByFacilityAndLevel(f, l))));
		Assert.All(Enumerable.Range(5, 4), id => Assert.NotNull(PowerupItemData.MasterByID(id)));
		Assert.All(Enumerable.Range(1, 12), id => Assert.NotNull(CapitalItemData.MasterByID(id)));
		Assert.All(Enumerable.Range(1, 4), id => Assert.NotNull(FriendData.MasterByID(id)));
	}
}
