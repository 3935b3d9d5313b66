/*
 * Drives the money features of a started game through the Player's text commands, then reads the
 * results back from the saved data, the screen dump and the scene objects. Play writes a save past
 * the tutorial, lets each test edit it, saves it and starts the game, so every test begins from a
 * known state. Obj, Flashing and State read that state back. The theories at the end call the
 * price and speed rules directly and check that refused purchases leave State unchanged.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The money jobs, on a save past the tutorial, through the Player's commands.
public class MoneyTest : GameTest {
	/// <summary>
	/// Opens the shop tab; the power-up, investment and tea items are clicked only after it.
	/// </summary>
	const string Shop = "click BottomButtonController OnClickBtn1 1";

	/// <summary>
	/// Reads through UserData.instance on each use rather than keeping a reference.
	/// </summary>
	static UserData.StoredData D { get { return UserData.instance.data; } }

	// A save past the tutorial (tap level 1, power 1, next price 2), changed by edit, then the start.
	static void Play(decimal money, int crystals, Action<UserData.StoredData> edit = null) {
		// ResetData runs first, so any field the edit leaves alone keeps its default. The edit
		// runs after the tutorial defaults, so it can override them, as the completion test does
		// with tapItemPrice.
		UserData.ResetData();
		UserData.StoredData s = D;
		s.tutoProgress = 999;
		s.feverTutoFlg = s.shopOpen = s.capitalTutoFlg = true;
		s.currentCookieCount = money;
		s.currentCrystal = crystals;
		s.tapItemLevel = s.tapItemLevelIncremental = 1;
		s.tapItemPrice = 2;
		// Stamping the suspend time as now keeps the time since the last session near zero at the
		// start.
		s.lastSuspendTime = TimeHelper.TickSec();
		if (edit != null) edit(s);
		// The save is written before Start, so the game loads this state from disk as it would on
		// a real continue.
		UserData.Save();
		Start();
	}

	// The first facility built to that level, its power-up slot 1 open and seen.
	static void Built(UserData.StoredData s, int level) {
		// Index 0 is the first facility. Its level sets its earning rate, traced in
		// FacilitiesEarnTheirSpeedEachSecond.
		s.facilitiesLevel[0] = level;
		// Slot 0 at 3 is bought and slot 1 at 2 is open and seen; once bought, slot 1 reads 3 in
		// PowerupItemDoublesTheFacility.
		s.powerupItemLevel[0] = new[] { 3, 2, 0, 0 };
	}

	/// <summary>
	/// Instantiated objects carry a "(Clone)" suffix, so the plain name is tried first and the
	/// suffixed one second.
	/// </summary>
	static GameObject Obj(string name) { return GameObject.Find(name) ?? GameObject.Find(name + "(Clone)"); }

	/// <summary>
	/// A shortfall is shown by turning the named text red.
	/// </summary>
	static bool Flashing(string text) { return Obj(text).GetComponent<Text>().color == Color.red; }

	/// <summary>
	/// Packs every level and stock that a purchase can change into one string, so a refused
	/// purchase is checked with a single equality. Money and crystals are compared separately
	/// because income keeps moving money.
	/// </summary>
	static string State() {
		return string.Join(" ", D.tapItemLevel, string.Join(",", D.facilitiesLevel), string.Join(",", D.powerupItemLevel.SelectMany(l => l)),
			string.Join(",", D.capitalItemValue), string.Join(",", D.teaItemLevel), D.teaset, D.maxTeaSet);
	}

	[Fact]
	public void TapLevelUpPaysRaisesPowerAndChangesTheCoin() {
		// Trace: power 4 plus the increment 1 gives +5, and 1000 minus the price 8 leaves 992. The
		// test then expects level 2 and a next price of 10.
		Play(1000, 0, s => { s.clickMakeCount = 4; s.tapItemPrice = 8; });
		string screen = Do("click PiggyBank OnClickTapLevelUp");
		Assert.Contains("PopText: +5", screen);
		Assert.Contains("cookieText: 992円", screen);
		Assert.Contains("nextCostText: 10", screen);
		Assert.Contains("tapItemLevelText: 2", screen);
		Assert.NotNull(Obj("PostCoin"));
		// The PostCoin effect is gone after 0.8 s while the pig is still scaled up; one second
		// later the centre coin shows coin_1.
		Do("wait 0.8");
		Assert.Null(Obj("PostCoin"));
		Assert.True(PiggyBank.instance.transform.localScale.x > 1f);
		Do("wait 1");
		Assert.Equal("coin_1", Main.instance.centerCoin.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void PigLooksNewAtLevel100() {
		// Level 99 plus one reaches 100, but the pig sprite changes only after the 4 seconds of
		// waiting.
		Play(1000, 0, s => { s.tapItemLevel = 99; s.clickMakeCount = 60; s.tapItemPrice = 840; });
		Do("click PiggyBank OnClickTapLevelUp");
		Assert.Equal("Chokinbako1", PiggyBank.instance.pigImage.sprite.name);
		Do("wait 4");
		Assert.Equal("Chokinbako2", PiggyBank.instance.pigImage.sprite.name);
	}

	[Fact]
	public void FacilitiesEarnTheirSpeedEachSecond() {
		// At level 10 with slot 0 bought, the facility earns 10 yen a second, so two seconds add
		// about 20; the range allows for frame steps.
		Play(0, 0, s => Built(s, 10));
		decimal before = D.currentCookieCount;
		string screen = Do("wait 2");
		Assert.InRange(D.currentCookieCount - before, 19m, 21m);
		Assert.Contains("cookieSpeedText: 10.0円/秒", screen);
		Assert.NotNull(Obj("FallCoin"));
	}

	[Fact]
	public void FacilityBuiltWithMoneyThenRaisedWithCrystals() {
		Play(1000, 10);
		// Level 0 costs 100, so buying with money leaves 900 plus up to a yen of new income.
		Assert.Contains("priceText: 100円", Do("click Facility0 OnClickBuy"));
		Do("click FacilityWindow OnClickBuy 0");
		Assert.InRange(D.currentCookieCount, 900m, 901m);
		// Reaching level 1 turns slot 1 from locked 0 to 1.
		Assert.Equal(new[] { 3, 1, 0, 0 }, D.powerupItemLevel[0]);
		Assert.Null(Obj("FacilityWindow"));
		// After three seconds the wall has moved to y 250, and the bought window and item badge
		// are up.
		Do("wait 3");
		Facility f = Obj("Facility0").GetComponent<Facility>();
		Assert.Equal(250f, f.Wall.transform.localPosition.y);
		Assert.NotNull(Obj("FacilityBoughtWin"));
		Assert.True(Main.instance.itemBadge.activeSelf);
		Do("click FacilityBoughtWin OnClickClose");
		// Level 1 costs 115, which is 100 raised by 15 percent. The crystal buy (index 1) costs 5
		// of the 10 crystals, and level 2 then costs 132.
		Assert.Contains("priceText: 115円", Do("click Facility0 OnClickBuy"));
		string screen = Do("click FacilityWindow OnClickBuy 1");
		Assert.Equal(5, D.currentCrystal);
		Assert.Contains("levelText: 2", screen);
		Assert.Contains("priceText: 132円", screen);
		Assert.Contains("titleText: 駄菓子屋:2", screen);
		// ItemArea shows two children after the second level.
		Assert.Equal(2, f.ItemArea.transform.childCount);
	}

	[Fact]
	public void PowerupItemDoublesTheFacility() {
		// With shopOpen false, the first shop visit shows ShopOpenWin. Level 3 with slot 1 only
		// seen earns 3 yen a second before the purchase.
		Play(2000, 0, s => { Built(s, 3); s.shopOpen = false; });
		Do(Shop);
		Assert.NotNull(Obj("ShopOpenWin"));
		// 44 children: 11 facilities times 4 slots, each named powerupItem_facility_slot.
		Assert.Equal(44, PowerupItemController.instance.transform.childCount);
		Assert.Contains("priceText: 1,000円", Do("click powerupItem_1_1 ItemOnClick"));
		// Buying slot 1 with money marks it 3 and doubles level 3's 3 yen a second to 6; the icon
		// then switches to the bought sprite.
		string screen = Do("click PowerupItemWindow OnClickBuy 0");
		Assert.Equal(3, D.powerupItemLevel[0][1]);
		Assert.Equal(6d, D.autoMakeSpeed);
		Assert.Contains("titleText: 人気の駄菓子屋:3", screen);
		Assert.Contains("speedText: 6.0円/秒", screen);
		Assert.Equal("Facility/Money_IF_Item_01_02", Obj("powerupItem_1_1").GetComponent<PowerupItem>().FGImage.sprite.name);
	}

	[Fact]
	public void InvestmentGrowsAndSellsFromTheList() {
		// With capitalTutoFlg false, the first investment click opens CapitalDescriptionWin.
		Play(20000, 0, s => s.capitalTutoFlg = false);
		Do(Shop);
		Do("click capitalItem_1 ItemOnClick");
		Assert.NotNull(Obj("CapitalDescriptionWin"));
		Do("click CapitalItemWindow OnClickBuyAndSell");
		// Item 1 costs 10000 of the 20000.
		Assert.Equal(10000m, D.currentCookieCount);
		Assert.True(FacilityController.instance.capitalArea.activeSelf && FacilityController.instance.capitalItems[0].activeSelf);
		// Two seconds of growth lift its value to about 10004. The list row shows this value, and
		// selling from the row pays it in.
		Do("wait 2");
		Assert.InRange(D.capitalItemValue[0], 10003m, 10005m);
		Assert.Contains("price: 10,00", Do("click FacilityController OnClickBuyCapital"));
		Do("click CapitalListRow OnClick");
		// After a sale the stored value is 1, and the profit over the 10000 price, 3 to 5, goes to
		// rankingCookie.
		Assert.Equal(1m, D.capitalItemValue[0]);
		Assert.InRange(D.currentCookieCount, 20003m, 20005m);
		Assert.InRange(D.rankingCookie, 3m, 5m);
		Assert.False(FacilityController.instance.capitalItems[0].activeSelf);
	}

	[Fact]
	public void TeaItemRaisesTheCapThatTeaSetsFill() {
		// One tea item raise costs 5 crystals and lifts the tea set cap to 2.
		Play(20000, 10);
		Do(Shop);
		Do("click repelStockObj0 OnClick");
		Assert.Contains("maxQuantityText: 最大2個", Do("click RepelItemWindow OnClickBuy 1"));
		Assert.Equal(5, D.currentCrystal);
		Assert.Equal(new[] { 2, 1, 0, 0 }, D.teaItemLevel);
		// Tea sets cost 100, then 1000. The third buy is refused at the cap of 2, leaving 20000 −
		// 1100 = 18900 and flashing maxAmountText without opening a dialog.
		Assert.Contains("priceText: 100円", Do("click RepelItemController OnClickRepelBuy"));
		Assert.Contains("priceText: 1,000円", Do("click RepelWindow OnClickBuy"));
		Do("click RepelWindow OnClickBuy");
		Do("click RepelWindow OnClickBuy");
		Assert.Equal(2, D.teaset);
		Assert.Equal(18900m, D.currentCookieCount);
		Assert.True(Flashing("maxAmountText"));
		Assert.Null(DialogManager.Current);
	}

	[Fact]
	public void CompletionOpensOnceWithTheBoost() {
		// Every power-up is bought, every investment sits at 1 and the tea items are raised. The
		// level-up then lifts power from 9,999,000 by 1000 to 10,000,000.
		Play(1000000000, 0, s => {
			s.powerupItemLevel = Enumerable.Range(0, 11).Select(i => new[] { 3, 3, 3, 3 }).ToArray();
			s.capitalItemValue = Enumerable.Repeat(1m, 12).ToArray();
			s.teaItemLevel = new[] { 2, 2, 2, 2 };
			s.clickMakeCount = 9999000;
			s.tapItemLevelIncremental = 1000;
			s.tapItemPrice = 1000;
		});
		Do("click PiggyBank OnClickTapLevelUp");
		// Within 5.5 s, completeFlg is set and CompleteWin opens with about 300 s of video boost,
		// the boost music, the fever background and coins under moneyAnchor.
		Do("wait 5.5");
		Assert.True(D.completeFlg);
		CompleteWin w = Obj("CompleteWin").GetComponent<CompleteWin>();
		Assert.InRange(D.videoBoostOnTime - TimeHelper.TickSec(), 295, 300);
		Assert.Equal("bgm_boost", AudioSource.Played.Last(c => c.StartsWith("bgm")));
		Assert.True(Main.instance.feverBG.activeSelf);
		Assert.True(w.moneyAnchor.transform.childCount > 0);
		Do("wait 3");
		// Closing the window ends the boost and the fever background, and a later level-up does
		// not open it again.
		Do("click CompleteWin OnClick");
		Assert.Null(Obj("CompleteWin"));
		Assert.True(D.videoBoostOnTime < TimeHelper.TickSec());
		Assert.False(Main.instance.feverBG.activeSelf);
		Do("click PiggyBank OnClickTapLevelUp");
		Do("wait 2");
		Assert.Null(Obj("CompleteWin"));
	}

	// The rules the jobs rest on.

	[Theory]
	[InlineData(0, 0, 100)]
	[InlineData(0, 2, 132)]
	[InlineData(2, 1, 23000)]
	[InlineData(0, 150, 117306430)]
	public void PriceRises15PercentALevelUpTo100(int index, int level, long price) {
		// Trace for level 2: 100 × 1.15 × 1.15 = 132.25, shown as 132. The level 150 row checks
		// the 100-level limit given in the name.
		FacilityData.LoadMasters();
		Assert.Equal(price, FacilityData.getPrice(index, level));
	}

	[Theory]
	[InlineData(0, 3, 0)]
	[InlineData(2, 0, 16)]
	[InlineData(2, 1, 32)]
	[InlineData(2, 3, 3200)]
	public void SpeedIsLevelTimesTheHighestBoughtItem(int level, int bought, double speed) {
		FacilityData.LoadMasters();
		UserData.ResetData();
		// Marks slots 0 through bought as bought on facility index 1. At level 0 the facility
		// earns 0, whatever is bought.
		for (int i = 0; i <= bought; i++) D.powerupItemLevel[1][i] = 3;
		Assert.Equal(speed, FacilityData.getSpeed(1, level));
	}

	[Theory]
	[InlineData(9, 2)]
	[InlineData(24, 3)]
	public void FacilityLevelsUnlockPowerupSlots(int level, int slot) {
		// Raising the first facility from 9 to 10 opens slot 2, and from 24 to 25 opens slot 3.
		// Each slot opens at level 1, with both shop badges on.
		Play(10000, 0, s => Built(s, level));
		Do("click Facility0 OnClickBuy");
		Do("click FacilityWindow OnClickBuy 0");
		Assert.Equal(1, D.powerupItemLevel[0][slot]);
		Assert.True(Main.instance.itemBadge.activeSelf && D.shopBadgeFlg);
	}

	[Fact]
	public void Level100RemovesTheBuyButtons() {
		// From 99, one buy reaches 100, after which the buy button and crystal area are removed.
		Play(1000000000, 0, s => Built(s, 99));
		Do("click Facility0 OnClickBuy");
		Do("click FacilityWindow OnClickBuy 0");
		Assert.Equal(100, D.facilitiesLevel[0]);
		Assert.Null(Obj("buyButton"));
		Assert.Null(Obj("crystalArea"));
	}

	// Each refusal spends nothing and changes nothing; a shortfall flashes its text.
	[Theory]
	[InlineData(1, 0, "", "click PiggyBank OnClickTapLevelUp", "nextCostText", false)]
	[InlineData(1, 0, "click Facility0 OnClickBuy", "click FacilityWindow OnClickBuy 0", "priceText", false)]
	[InlineData(1, 0, "click Facility0 OnClickBuy", "click FacilityWindow OnClickBuy 1", "currenCrystalText", false)]
	[InlineData(1, 0, "click powerupItem_1_1 ItemOnClick", "click PowerupItemWindow OnClickBuy 0", "priceText", false)]
	[InlineData(1, 0, "click powerupItem_1_1 ItemOnClick", "click PowerupItemWindow OnClickBuy 1", "currenCrystalText", false)]
	[InlineData(1e12, 1000, "click powerupItem_1_2 ItemOnClick", "click PowerupItemWindow OnClickBuy 0", null, false)]
	[InlineData(1, 0, "click capitalItem_1 ItemOnClick", "click CapitalItemWindow OnClickBuyAndSell", "priceText", false)]
	[InlineData(1e12, 0, "click capitalItem_2 ItemOnClick", "click CapitalItemWindow OnClickBuyAndSell", null, false)]
	[InlineData(1, 0, "click repelStockObj0 OnClick", "click RepelItemWindow OnClickBuy 0", "priceText", false)]
	[InlineData(1, 0, "click repelStockObj0 OnClick", "click RepelItemWindow OnClickBuy 1", "currenCrystalText", false)]
	[InlineData(1, 0, "click RepelItemController OnClickRepelBuy", "click RepelWindow OnClickBuy", "priceText", false)]
	[InlineData(1000, 0, "click RepelItemController OnClickRepelBuy", "click RepelWindow OnClickBuy", "maxAmountText", true)]
	public void RefusalsSpendNothing(double money, int crystals, string open, string buy, string flashes, bool dialog) {
		// At level 1 the first facility earns income, so money may rise by up to one yen while the
		// commands run; hence the range check below.
		Play((decimal)money, crystals, s => Built(s, 1));
		Do(Shop);
		// An empty open means the buy command needs no window first.
		if (open != "") Do(open);
		string before = State();
		string screen = Do(buy);
		Assert.Equal(before, State());
		Assert.InRange(D.currentCookieCount, (decimal)money, (decimal)money + 1);
		Assert.Equal(crystals, D.currentCrystal);
		// A null flash marks refusals made with ample funds, on the locked slot 2 and on
		// investment 2, where no text turns red.
		if (flashes != null) Assert.True(Flashing(flashes));
		// Only the tea set over the cap opens this dialog; the other refusals show none.
		Assert.Equal(dialog, screen.Contains("dialog: お茶セットはまだ持てません。"));
	}

	[Fact]
	public void SaleAddsTheProfitToTheRanking() {
		// Item 1 is held at 15000 with capitalHistory set. The sale pays 15000 and adds 15000 −
		// 10000 = 5000 to rankingCookie.
		Play(0, 0, s => { s.capitalItemValue[0] = 15000; s.capitalHistory = true; });
		Do(Shop);
		Do("click capitalItem_1 ItemOnClick");
		Do("click CapitalItemWindow OnClickBuyAndSell");
		Assert.Equal(1m, D.capitalItemValue[0]);
		Assert.InRange(D.currentCookieCount, 15000m, 15001m);
		Assert.InRange(D.rankingCookie, 5000m, 5001m);
	}
}
