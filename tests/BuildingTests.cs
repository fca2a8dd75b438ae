/*
 * Builds the festival ground through Game's commands and checks cash, tile occupancy, outline
 * materials, saved JSON and popups. Tile finds a grid tile by its x and z, and Normal is the plain
 * outline used to check that a tile is no longer highlighted. PlaceProps sets up one stage, four
 * props along z 205 and a parking lot for the tests that tap, move or sell them.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Building the festival ground.</summary>
public class BuildingTests
{
    /// <summary>
    /// Compares x and z exactly and ignores height; First throws if no tile sits at that point, so
    /// callers must pass tile centres such as (305, 205).
    /// </summary>
    static TileProperty Tile(float x, float z)
    {
        return Game.Get<GridTiles>().tilePropScripts.First(t => t.transform.position.x == x && t.transform.position.z == z);
    }

    /// <summary>
    /// Other tiles' materials are compared to this one with Same, so those checks pass only when
    /// the tiles share this one normalOutline object.
    /// </summary>
    static Material Normal { get { return Tile(5, 5).normalOutline; } }

    [Fact]
    public void ABoughtStageIsChargedPlacedOnFreeTilesTurnedAndSet()
    {
        Game.Load();
        FestivalManager.isInGameTutorial = false;
        // These finishing and editing commands run with nothing bought or selected; the final
        // NoErrors shows they log no errors then.
        Game.Do("FestivalManager.RotateStage", "FestivalManager.DoneSettingStage", "FestivalManager.DoneSettingVendor",
            "TilesManager.EditObjectPlacement", "TilesManager.StartSellObject");
        Game.Do("UpgradesManager.BuyAStage 2");
        // Cash starts at 95000 and stage 2 costs 15000.
        Assert.Equal(95000 - 15000, PlayerManager.mCurrentCash);
        GameObject stage = Game.Get<FestivalManager>().mObjToRotate.gameObject;
        Game.Do("drag 235 235 255 275");
        // The stage spawns at (235, 235), and the drag leaves it at (255, 275) at height 5.
        Assert.Equal(new Vector3(255, 5, 275), stage.transform.position);
        // While the stage is held over free ground, the tile at (265, 285) is green. That tile is
        // ten units off the centre in x and z, so the footprint reaches past the centre tile.
        Assert.Same(Tile(265, 285).greenOutline, Tile(265, 285).rendererProp.material);
        Game.Do("FestivalManager.RotateStage", "FestivalManager.DoneSettingStage");

        Assert.Equal(270, stage.transform.eulerAngles.y, 1);
        Assert.Equal("Stage", stage.tag);
        Assert.True(Game.Get<FestivalManager>().hasStage);
        // Setting the stage marks 9 tiles used, records object id 35 on its centre tile and in the
        // tile save, and clears the green outline.
        Assert.Equal(9, Game.Get<GridTiles>().tilePropScripts.Count(t => t.tileUsed));
        Assert.Equal(35, Tile(255, 275).objectOn);
        Assert.Contains("\"currentObjectOn\":35", File.ReadAllText(Game.TileSave));
        Assert.Same(Normal, Tile(265, 285).rendererProp.material);
        Game.NoErrors();
    }

    [Fact]
    public void AStageOnUsedTilesIsRefusedAndAStageNeedsCashAndCannotBeBoughtTwice()
    {
        Game.Load();
        // Stage 2 is set where it spawned, then stage 4 is dragged to overlap it. Placement is
        // refused, the overlapped tile turns red, and DoneSettingStage keeps stage 4 held.
        Game.Do("UpgradesManager.BuyAStage 2", "FestivalManager.DoneSettingStage", "UpgradesManager.BuyAStage 4", "drag 235 235 245 245");
        Assert.False(FestivalManager.canPlaceObject);
        Assert.Same(Tile(235, 235).redOutline, Tile(235, 235).rendererProp.material);
        Game.Do("FestivalManager.DoneSettingStage");
        Assert.NotNull(Game.Get<FestivalManager>().mObjToRotate);

        // This cash is read while stage 4 is still held. Buying stage 2 again charges nothing, and
        // with 100 cash stage 3 is refused with no charge and no purchase mark.
        int cash = PlayerManager.mCurrentCash;
        Game.Do("UpgradesManager.BuyAStage 2");
        Assert.Equal(cash, PlayerManager.mCurrentCash);
        PlayerManager.mCurrentCash = 100;
        Game.Do("UpgradesManager.BuyAStage 3");
        Assert.True(Game.Shown("UpgradesManager.notEnoughMoney"));
        Assert.Equal(100, PlayerManager.mCurrentCash);
        Assert.False(UpgradesManager.stagesBought[3]);
    }

    [Fact]
    public void EveryPropTypeIsChargedSpawnedAndPlaced()
    {
        Game.Load();
        FestivalManager.isInGameTutorial = false;
        PlayerManager.mCurrentCash = 500000;
        // Types 0 to 32 are bought in turn; type 18, the parking lot, has its own placement rules
        // and is covered in PropRefusals.
        for (int i = 0; i < 12; i++) PlayerManager.UnlockItem("Concession", i);
        for (int i = 0; i < 14; i++) PlayerManager.UnlockItem("Misc", i);
        var fest = Game.Get<FestivalManager>();
        for (int type = 0; type < 33; type++)
        {
            if (type == 18) continue;
            int cash = PlayerManager.mCurrentCash;
            Game.Do("FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor " + type);
            Assert.Equal(cash - Scenes.PropCosts[type], PlayerManager.mCurrentCash);
            GameObject prop = fest.mObjToRotate.gameObject;
            Assert.Equal("Prop" + type + "(Clone)", prop.name);
            // Each prop starts at (305, 205) and goes to x 15 + 20·(type mod 20), z 305 + 20·(type
            // / 20): type 0 to (15, 305), 19 to (395, 305), 20 to (15, 325), 32 to (255, 325).
            Game.Do($"drag 305 205 {15 + 20 * (type % 20)} {305 + 20 * (type / 20)}", "FestivalManager.DoneSettingVendor");
            Assert.Null(fest.mObjToRotate);
            Assert.Equal("Vendor", prop.tag);
        }
        // Of all the types exactly one is a trash can, and the twelve concession types mark their
        // vendors bought.
        Assert.Equal(1, FestivalManager.currentTrashCanCount);
        Assert.All(Enumerable.Range(0, 12), i => Assert.True(FoodManager.foodMan.vendorsPurchased[i]));
        Assert.Contains(fest.randomDestinations, d => d.name == "Wander");
        // There are 32 marked tiles: the 33 types less the skipped 18, one tile each holding its
        // object id.
        Assert.Equal(32, Game.Get<GridTiles>().tilePropScripts.Count(t => t.objectOn >= 0));
        Game.NoErrors();
    }

    [Fact]
    public void PropRefusals()
    {
        Game.Load();
        FestivalManager.isInGameTutorial = false;
        var fest = Game.Get<FestivalManager>();
        PlayerManager.mCurrentCash = 200;
        Game.Do("FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 17");
        Assert.True(Game.Shown("FestivalManager.lockedNotifier"));
        Assert.Equal(200, PlayerManager.mCurrentCash);
        PlayerManager.mCurrentCash = 50000;
        // A prop flagged in propsLocked is refused without a charge, even with 50000 cash.
        Game.Get<PlayerManager>().propsLocked[4] = true;
        Game.Do("FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 4");
        Assert.Equal(50000, PlayerManager.mCurrentCash);
        // The cookie stand's button stays locked until its award.
        Game.Do("FestivalManager.SetVendor 25");
        Assert.Equal(50000, PlayerManager.mCurrentCash);

        // The first parking lot must lie on parking ground and touch the road.
        Game.Do("FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 18");
        // Before the parking lot is dragged onto valid ground, neither finishing command releases
        // it, and the entrance is not yet on the street.
        Game.Do("FestivalManager.DoneSettingStage", "FestivalManager.DoneSettingVendor");
        Assert.False(FestivalManager.entranceByStreet);
        Assert.NotNull(fest.mObjToRotate);
        // Along z 25 at x 305 the lot is refused; at (105, 5) it is accepted and released.
        Game.Do("drag 105 25 305 25");
        Assert.False(FestivalManager.canPlaceParkingObject);
        Game.Do("drag 305 25 105 5", "FestivalManager.DoneSettingVendor");
        Assert.Null(fest.mObjToRotate);

        // Once the festival has started, a notice replaces the construct window and choosing a
        // prop charges nothing.
        FestivalManager.StartedFestival = true;
        Game.Do("FestivalManager.OpenConstructWindow");
        Assert.True(Game.Shown("FestivalManager.cannotConstructWindow"));
        Assert.False(Game.Shown("FestivalManager.ConstructWindow"));
        int cash = PlayerManager.mCurrentCash;
        Game.Do("FestivalManager.SetVendor 12");
        Assert.Equal(cash, PlayerManager.mCurrentCash);
        Game.NoErrors();
    }

    /// <summary>
    /// Each prop spawns at (305, 205). Prop 1 stays there, and props 0, 17 and 11 are dragged 20,
    /// 40 and 60 units along x. The parking lot goes from (105, 25) to (105, 5), and stage 2 ends
    /// at (255, 275).
    /// </summary>
    static void PlaceProps()
    {
        FestivalManager.isInGameTutorial = false;
        Game.Do("UpgradesManager.BuyAStage 2", "drag 235 235 255 275", "FestivalManager.DoneSettingStage",
            "FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 1", "FestivalManager.DoneSettingVendor",
            "FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 0", "drag 305 205 325 205", "FestivalManager.DoneSettingVendor",
            "FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 17", "drag 305 205 345 205", "FestivalManager.DoneSettingVendor",
            "FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 11", "drag 305 205 365 205", "FestivalManager.DoneSettingVendor",
            "FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 18", "drag 105 25 105 5", "FestivalManager.DoneSettingVendor");
    }

    [Fact]
    public void TappingWhatIsInTheWorldOpensItsPopup()
    {
        Game.Load();
        PlaceProps();
        // Taps hit the points used in PlaceProps: first the stage, then each prop in turn, with
        // each popup closed before the next tap.
        Game.Do("tap 255 275");
        Assert.True(Game.Shown("FestivalManager.mStageInfo"));
        Assert.Equal(1, Game.Find("StageInfoPopup.healthSlider").GetComponent<Slider>().value);
        Assert.True(Game.Find("TilesManager.editMoveBtn").GetComponent<Button>().interactable);
        Game.Do("FestivalManager.SetStageUnSelected");
        Assert.False(Game.Find("TilesManager.editMoveBtn").GetComponent<Button>().interactable);
        Game.Do("tap 305 205");
        Assert.True(Game.Shown("FestivalManager.vendPopup"));
        Assert.Equal("Hot Dog Stand", Game.Text("TilePropInfo.titleNameUI"));
        Assert.Equal("Inventory: 50", Game.Text("TilePropInfo.inventoryVendUI"));
        Assert.Equal("Money Made: $0", Game.Text("TilePropInfo.moneyMadeVendUI"));
        Assert.Equal("$5", Game.Text("FoodVendorPrices.itemCostText"));
        Game.Do("FestivalManager.CloseVendPopup", "tap 325 205");
        Assert.Equal("# Used: 0", Game.Text("TilePortoInfo.amtUsedText"));
        Game.Do("FestivalManager.ClosePortoProp", "tap 345 205");
        Assert.Equal("# Used: 0", Game.Text("TileATMInfo.amtUsedText"));
        Game.Do("FestivalManager.CloseATMProp", "tap 365 205");
        Assert.Equal("Autograph Tent", Game.Text("TilePropInfo.titleNameUI"));
        Game.Do("FestivalManager.CloseVendPopup", "tap 105 5");
        Assert.True(Game.Shown("FestivalManager.parkingPopup"));
        Assert.Equal("Filled: 0%", Game.Text("TilePropInfo_ParkingLot.parkingSpacesTakenText"));
        Game.Do("FestivalManager.CloseParkingPopup");

        // During a festival the popups open, but moving and selling are not offered.
        FestivalManager.StartedFestival = true;
        Game.Do("tap 305 205");
        Assert.True(Game.Shown("FestivalManager.vendPopup"));
        Assert.False(Game.Find("TilesManager.editMoveBtn").GetComponent<Button>().interactable);
        // The tent tapped after the stand, in the same panel, shows its own takings.
        Game.Do("FestivalManager.SetObjectDeselected", "tap 365 205");
        Game.Get<AutographTent>().MoneyMade = 20;
        // The tent's takings change after its panel has opened; the wait lets the panel show the
        // new value.
        Game.Do("wait 0.1");
        Assert.Equal("Money Made: $20", Game.Text("TilePropInfo.moneyMadeUI"));
        Game.NoErrors();
    }

    [Fact]
    public void APlacedStandIsMovedAndSold()
    {
        Game.Load();
        PlaceProps();
        // While the stand is being moved, its price stays at $5, its popup stays open, and the
        // tile it left is freed.
        Game.Do("tap 305 205", "TilesManager.EditObjectPlacement", "FoodVendorPrices.IncreaseItemCost", "FestivalManager.CloseVendPopup");
        Assert.True(Game.Shown("FestivalManager.vendPopup"));
        Assert.Equal("$5", Game.Text("FoodVendorPrices.itemCostText"));
        Assert.False(Tile(305, 205).tileUsed);
        Game.Do("drag 305 205 305 225", "FestivalManager.DoneSettingVendor", "FestivalManager.CloseVendPopup");
        Assert.True(Tile(305, 225).tileUsed);
        Assert.Equal(new Vector3(305, 5, 225), GameObject.FindGameObjectWithTag("Concessions").transform.position);

        int cash = PlayerManager.mCurrentCash;
        Game.Do("tap 305 225", "TilesManager.StartSellObject");
        Assert.Equal("Are you sure you want to sell this for $1000?", Game.Text("SellItem.description"));
        Game.Do("TilesManager.SellItem");
        Assert.Equal(cash + 1000, PlayerManager.mCurrentCash);
        Assert.Null(GameObject.FindGameObjectWithTag("Concessions"));
        Assert.False(FoodManager.foodMan.vendorsPurchased[0]);
        // The trailing comma makes this check match id 1 only, not ids such as 12 or 10.
        Assert.DoesNotContain("\"currentObjectOn\":1,", File.ReadAllText(Game.TileSave));
        Assert.False(Tile(305, 225).tileUsed);
        Assert.True(Game.Find("FestivalManager.festStartButton").GetComponent<Button>().interactable);
        Assert.False(Game.Shown("FestivalManager.mMoveStageButtons"));
        Game.Do("TilesManager.EditObjectPlacement", "TilesManager.StartSellObject");

        // The stage is moved from (255, 275) to (215, 275), and its popup then opens from the new
        // spot.
        Game.Do("tap 255 275", "TilesManager.EditObjectPlacement", "drag 255 275 215 275", "FestivalManager.DoneSettingVendor",
            "FestivalManager.SetStageUnSelected", "tap 215 275");
        Assert.True(Game.Shown("FestivalManager.mStageInfo"));
        Game.NoErrors();
    }

    [Fact]
    public void AnExpansionIsBoughtForItsPrice()
    {
        Game.Load();
        Game.Do("GridTiles.BuyExpansion 1");
        Assert.True(Game.Shown("GridTiles.needMoreMoney"));
        PlayerManager.mCurrentCash = 300000;
        Game.Do("GridTiles.BuyExpansion 1");
        // 300000 less 250000 leaves 50000, so expansion 1 costs 250000; it is saved at index 1 of
        // the three flags.
        Assert.Equal(50000, PlayerManager.mCurrentCash);
        Assert.False(Game.Shown("GridTiles.constructionObjects[1]"));
        Assert.True(Game.Shown("GridTiles.exp2[0]"));
        Assert.Contains(Game.Get<FestivalManager>().randomDestinations, d => d.name == "Area2Destination0");
        Assert.Contains("\"expansionsBought\":[false,true,false]", File.ReadAllText(Game.PlayerSave));
        PlayerManager.mCurrentCash = 300000;
        Game.Do("GridTiles.BuyExpansion 1");
        Assert.Equal(300000, PlayerManager.mCurrentCash);
        Game.NoErrors();
    }

    [Fact]
    public void TheParkingLotUpgradesToItsMaximumLevel()
    {
        Game.Load();
        // With no parking lot placed, upgrading charges nothing from the starting 95000.
        Game.Do("ParkingManager.UpgradeLot");
        Assert.Equal(95000, PlayerManager.mCurrentCash);
        FestivalManager.isInGameTutorial = false;
        Game.Do("FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 18", "drag 105 25 105 5", "FestivalManager.DoneSettingVendor", "tap 105 5");
        int cash = PlayerManager.mCurrentCash;
        Game.Do("ParkingManager.UpgradeLot");
        Assert.Equal(cash - 10000, PlayerManager.mCurrentCash);
        Assert.Equal("Level: 2", Game.Text("ParkingManager.curLevelText"));
        Assert.Equal("Upgrade 25,000", Game.Text("ParkingManager.upgradeText"));
        // Two more upgrades cost 35000 in all, 10000 + 25000, so the last call charges nothing.
        // The stored level 2 shows as 'Level: 3'.
        Game.Do("ParkingManager.UpgradeLot", "ParkingManager.UpgradeLot");
        Assert.Equal(cash - 35000, PlayerManager.mCurrentCash);
        Assert.Equal(2, ParkingManager.curParkingLevel);
        Assert.Equal("Level: 3", Game.Text("ParkingManager.curLevelText"));
        Game.NoErrors();
    }
}
