/*
 * Plays the game through Game's text commands and checks the results: timed ad offers and their
 * rewards, the bonus bus, leaderboard sign-in and scores, rain and mud, sky items, lighting by
 * hour, camera and object controls, and UI effects. Each test loads the game, often skips the
 * tutorial, advances simulated time with wait or WaitFor, and ends with Game.NoErrors. Printed
 * captures console output for the checks that read what the game prints.
 */
using System;
using System.IO;
using System.Linq;
using PopulationEngine;
using TalroDor.social;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Ads and the bonus bus, leaderboard, weather and sky, camera and world controls, UI effects.</summary>
public class AdsAndWorldTests
{
    /// <summary>
    /// Swaps Console.Out for a StringWriter while the commands run and restores it in finally, so a
    /// throwing command still leaves the console as it was; returns everything printed meanwhile.
    /// </summary>
    static string Printed(params string[] commands)
    {
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try { Game.Do(commands); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    [Fact]
    public void TheAdOffersTakeTurnsButNotInTheTutorial()
    {
        Game.Load();
        Game.Do("wait 151");
        Assert.False(Game.Shown("AdvertisementManager.popupBus"));
        Game.SkipTutorial();
        // After the skip the triple offer is up at 175 seconds and gone by 200, and the bus offer
        // is up by 350.
        Game.Do("wait 175");
        Assert.True(Game.Shown("AdvertisementManager.popupTriple"));
        Game.Do("wait 25");
        Assert.False(Game.Shown("AdvertisementManager.popupTriple"));
        Game.Do("wait 150");
        Assert.True(Game.Shown("AdvertisementManager.popupBus"));
        Game.NoErrors();
    }

    [Fact]
    public void AFinishedBusAdBringsVisitorsAndTheBusGoesHome()
    {
        Game.Load();
        Game.SkipTutorial();
        BonusBus bus = Game.Get<BonusBus>();
        Vector3 home = bus.transform.position;
        // Asking for the bus ad before its offer is up brings no visitors.
        Game.Do("AdvertisementManager.ShowAd bus", "wait 10");
        Assert.Empty(Object.FindObjectsOfType<NPCMotor>());
        Game.WaitFor(() => Game.Shown("AdvertisementManager.popupBus"), 180);
        Game.Do("AdvertisementManager.ShowAd bus");
        // Shown while the offer is up, the bus ad brings exactly two riders, each a bus visitor
        // bound for a gate entrance point, and the bus then goes back to its start.
        Game.WaitFor(() => Object.FindObjectsOfType<NPCMotor>().Length == 2);
        Game.Do("wait 0.1");
        NPCMotor[] riders = Object.FindObjectsOfType<NPCMotor>();
        Assert.All(riders, v => Assert.True(v.isBus));
        Assert.All(riders, v => Assert.Contains(Game.Get<FestivalManager>().gateEntrancePoints, g => g.position == v.currentDestination));
        Game.WaitFor(() => bus.transform.position == home);
        Game.NoErrors();
    }

    [Fact]
    public void ADoubleOrTripleAdMakesCoinsPayMoreForThreeMinutes()
    {
        Game.Load();
        Game.SkipTutorial();
        Game.Do("AdvertisementManager.ShowAd double");
        Assert.True(Game.Shown("AdvertisementManager.popupDouble"));
        Game.Do("wait 0.3");
        // At 0.3 seconds into the double bonus the timer reads 02:59; the pattern below accepts
        // either of two readings ten seconds in.
        Assert.Equal("02:59", Game.Text("AdvertisementManager.timerText"));
        Game.Do("wait 9.7");
        Assert.Matches("^02:4[78]$", Game.Text("AdvertisementManager.timerText"));
        int cash = PlayerManager.mCurrentCash;
        Game.Do("tap 120 150");
        Assert.Equal(cash + 200, PlayerManager.mCurrentCash);
        Game.Do("wait 140");
        Assert.False(Game.Shown("AdvertisementManager.popupDouble"));
        // After 150 seconds in all (0.3 + 9.7 + 140), the popup is gone and the timer shows 0:00,
        // a shorter format than the running 02:59.
        Assert.Equal("0:00", Game.Text("AdvertisementManager.timerText"));
        Game.Do("AdvertisementManager.ShowAd triple");
        // A triple ad asked for before the triple offer appears does not start tripling.
        Assert.False(AdvertisementManager.isInTriple);
        Game.WaitFor(() => Game.Shown("AdvertisementManager.popupTriple"), 420);
        Game.Do("AdvertisementManager.ShowAd triple", "tap 140 150");
        // cash + 500 includes the 200 from the earlier tap, so this tripled tap added 300.
        Assert.Equal(cash + 500, PlayerManager.mCurrentCash);
        Game.NoErrors();
    }

    [Fact]
    public void ASkippedOrFailedAdRewardsNothingAndTheOffersStartAgain()
    {
        Game.Load();
        Game.SkipTutorial();
        // Under 'ad Skipped' the double ad starts no doubling.
        Game.Do("ad Skipped", "AdvertisementManager.ShowAd double");
        Assert.False(AdvertisementManager.isInDouble);
        Game.WaitFor(() => Game.Shown("AdvertisementManager.popupBus"), 180);
        Game.Do("ad Failed", "AdvertisementManager.ShowAd bus");
        // Under 'ad Failed' the failure is logged as an error starting 'Video failed to show', and
        // it is taken here before the final NoErrors.
        Assert.Contains(Host.TakeErrors(), e => e.StartsWith("Video failed to show"));
        Game.Do("wait 211");
        Assert.False(Game.Shown("AdvertisementManager.popupBus"));
        Assert.Empty(Object.FindObjectsOfType<NPCMotor>());
        Game.NoErrors();
    }

    [Fact]
    public void TheLeaderboardIsSetOnceAndItsButtonsPostAndShowScores()
    {
        Social.scores.Clear();
        Game.Load();
        new GameObject("SecondInit").AddComponent<LeaderboardInit>().leaderboardIds.LEADERBOARDID = "festival.attendees";
        // Splitting on 'sign-in' gives two pieces only when it was printed exactly once, although
        // two LeaderboardInit objects exist at this point.
        Assert.Equal(2, Printed("wait 0.1").Split("sign-in").Length);
        Assert.Equal("festival.attendees", LeaderboardManager.LEADERBOARDID);
        Assert.True(LeaderboardManager.LEADERBOARD_INIT_IS_INITIALIZED);
        Assert.Null(GameObject.Find("LeaderboardInit"));
        Assert.Null(GameObject.Find("SecondInit"));
        Assert.Equal("Open Leaderboard", Game.Text("LeaderboardText"));
        Game.Do("press PostScoreButton");
        Assert.Equal(new long[] { 10 }, Social.scores["festival.attendees"]);
        Assert.Contains("Leaderboard festival.attendees: 10", Printed("press LeaderboardButton"));
        Assert.Contains("OpenURL: http://more-games.example/", Printed("OpenMoreGames.OnClicked"));
        Game.NoErrors();
    }

    [Fact]
    public void RainComesAndGoesWithItsMud()
    {
        Game.Load();
        GameObject rain = Game.Get<WeatherManager>().rainObj.gameObject;
        GameObject[] mud = Game.Get<WeatherManager>().mudOverlayObjects;
        // Rain may take up to 2000 seconds to start. The mud lags behind it: there is none for 1.6
        // seconds, then one overlay that holds for at least 1.6 more, then all of them within 20
        // seconds. It clears within 20 seconds once the rain stops.
        Game.WaitFor(() => rain.activeSelf, 2000);
        Game.Do("wait 1.6");
        Assert.Equal(0, mud.Count(m => m.activeSelf));
        Game.WaitFor(() => mud.Count(m => m.activeSelf) == 1, 3);
        Game.Do("wait 1.6");
        Assert.Equal(1, mud.Count(m => m.activeSelf));
        Game.WaitFor(() => mud.All(m => m.activeSelf), 20);
        Game.WaitFor(() => !rain.activeSelf, 3000);
        Game.WaitFor(() => mud.All(m => !m.activeSelf), 20);
        Game.NoErrors();
    }

    [Fact]
    public void SkyItemsFollowTheDensityAndOrbit()
    {
        Game.Load();
        SkyManager sky = Game.Get<SkyManager>();
        Game.Do("SkyManager.SetUp", "wait 0.1");
        Assert.Equal(20, sky.skyItems.Count);
        Assert.All(sky.skyItems, s => Assert.Same(sky.parent.transform, s.item.transform.parent));
        Assert.All(sky.skyItems, s => Assert.InRange(s.itemParticles.startSize, 10, 49));
        Vector3 at = sky.skyItems[0].item.transform.position;
        Game.Do("wait 1");
        Assert.NotEqual(at, sky.skyItems[0].item.transform.position);
        // Lowering density to 1 leaves 10 items a tenth of a second later, so the count follows
        // density while running, not only at SetUp.
        sky.density = 1;
        Game.Do("wait 0.1");
        Assert.Equal(10, sky.skyItems.Count);
        Game.NoErrors();
    }

    [Fact]
    public void EnvironmentTransitionsChangeTheRenderSettingsInTheirHour()
    {
        Game.Load();
        // Ambient light starts at the loaded value, is partway toward white at 12:30 and is
        // exactly white by 13:01, so the transition runs within that hour.
        Assert.Equal(new Color(0.1f, 0.1f, 0.2f), RenderSettings.ambientLight);
        Game.RunUntil(12, 30);
        Assert.InRange(RenderSettings.ambientLight.r, 0.2f, 0.99f);
        Game.RunUntil(13, 1);
        Assert.Equal(Color.white, RenderSettings.ambientLight);
        Game.NoErrors();
    }

    [Fact]
    public void TheCameraPansZoomsTurnsAndFollows()
    {
        Game.Load();
        GameObject controls = Game.Find("ControlCamera");
        Game.Do("ControlCamera:CameraMovement.set_enabled true", "drag 230 230 200 250");
        Game.Near(new Vector3(260, 75, 210), controls.transform.position);
        // Two touches 100 pixels apart, then 140 apart, spread a pinch that sets the orthographic
        // size; the last Equal argument is decimal places, so the size must round to 230.0.
        Game.Do("touch 600 360 700 360", "touch 580 360 720 360");
        Assert.Equal(230, controls.GetComponent<Camera>().orthographicSize, 1);
        // With TouchCamera alone on, a touch moving left from 640 to 540 carries the camera past x
        // 260.
        Game.Do("touch", "ControlCamera:CameraMovement.set_enabled false", "ControlCamera:TouchCamera.set_enabled true", "touch 640 360", "touch 540 360");
        Assert.True(controls.transform.position.x > 260);
        Game.Do("touch", "ControlCamera:TouchCamera.set_enabled false", "ControlCamera:SimpleMouseLook.set_enabled true");
        // Mouse_X held at 1 for 0.02 seconds turns the main camera to 2 degrees about y, rounded
        // to one decimal.
        Game.Do("axis Mouse_X 1", "wait 0.02");
        Assert.Equal(2, Camera.main.transform.localEulerAngles.y, 1);
        Game.Do("axis Mouse_X 0");

        Game.SkipTutorial();
        Game.Do("UpgradesManager.BuyAStage 2");
        // Buying a stage brings the main camera to (235, 80, 235), the stage's spawn point in x
        // and z, and dragging the stage to (255, 275) brings the camera along at the same height.
        Game.Near(new Vector3(235, 80, 235), Camera.main.transform.position);
        Game.Do("drag 235 235 255 275");
        Game.Near(new Vector3(255, 80, 275), Camera.main.transform.position);
        Game.NoErrors();
    }

    [Fact]
    public void ObjectsAreDraggedAndTilesHighlighted()
    {
        Game.Load();
        GameObject crate = Game.Find("Crate");
        Game.Do("WorldControls:MovingObjects.set_enabled true", "drag 405 405 425 395");
        Game.Near(new Vector3(425, 3, 395), crate.transform.position);

        Game.SkipTutorial();
        Game.ReadyStage(0);
        GameObject stage = GameObject.FindGameObjectWithTag("Stage");
        Camera cam = Camera.main;
        Vector2 from = cam.WorldToScreenPoint(new Vector3(240, 0, 240)), to = cam.WorldToScreenPoint(new Vector3(300, 0, 300));
        Game.Do("WorldControls:MovingObjects.set_enabled false", "WorldControls:Objects.set_enabled true", $"touch {from.x} {from.y}", $"touch {to.x} {to.y}", "touch");
        // The stage dropped at (300,0,300) settles at (295,0,295). The next touch starts at the
        // old spot, where the stage no longer is, so the stage stays put.
        Game.Near(new Vector3(295, 0, 295), stage.transform.position);
        Game.Do($"touch {from.x} {from.y}", $"touch {from.x} {from.y + 50}", "touch");
        Game.Near(new Vector3(295, 0, 295), stage.transform.position);

        Game.Do("WorldControls:Objects.set_enabled false", "WorldControls:TestRaycast.set_enabled true", "tap 105 105");
        TileProperty tile = Game.Get<GridTiles>().tilePropScripts.First(t => t.transform.position == new Vector3(105, 0, 105));
        Assert.Same(tile.selectedOutline, tile.rendererProp.material);
        Game.NoErrors();
    }

    [Fact]
    public void UiEffectsFadeFloatBuildIconsAndBringTheirParts()
    {
        Game.Load();
        Image fade = Game.Find("Fade").GetComponent<Image>();
        Game.Do("wait 0.3");
        // The fade image is about half transparent 0.3 seconds in and is switched off by 0.7
        // seconds.
        Assert.InRange(fade.color.a, 0.4f, 0.6f);
        Game.Do("wait 0.4");
        Assert.False(fade.enabled);

        RectTransform floater = (RectTransform)Game.Find("Floater").transform, repeat = (RectTransform)Game.Find("RepeatFloater").transform;
        // The plain floater has already moved by this point, while the repeating one is still at 0
        // and moves only within the next 16.8 seconds.
        Assert.NotEqual(0, floater.anchoredPosition.y);
        Assert.Equal(0, repeat.anchoredPosition.y);
        Game.Do("wait 16.8");
        Assert.NotEqual(0, repeat.anchoredPosition.y);

        Transform icons = Game.Find("IconPreview").transform;
        Assert.Equal(3, icons.childCount);
        Assert.NotNull(icons.GetChild(2).GetComponent<Image>());
        GameObject accordion = Game.Find("Accordion");
        Assert.NotNull(accordion.GetComponent<VerticalLayoutGroup>());
        Assert.NotNull(accordion.GetComponent<ContentSizeFitter>());
        Assert.NotNull(accordion.GetComponent<ToggleGroup>());

        Game.Do("tap 120 150");
        // The coin tap spawns a CoinAnimation clone whose sprite is nearly opaque at 0.8 seconds,
        // and the clone is deactivated by 1.7 seconds.
        GameObject coin = GameObject.Find("CoinAnimation(Clone)");
        SpriteRenderer sprite = coin.GetComponent<SpriteRenderer>();
        Game.Do("wait 0.8");
        Assert.InRange(sprite.color.a, 0.9f, 1.05f);
        Game.Do("wait 0.9");
        Assert.False(coin.activeSelf);
        Game.NoErrors();
    }
}
