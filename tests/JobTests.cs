/*
 * Drive the selection screen and the level only through Host.Run commands, capturing the console
 * to count log lines such as ads and scene loads, and read scene objects and PlayerPrefs to check
 * state. Selection and Level clear PlayerPrefs, load a scene and run one frame, so Awake and Start
 * have happened before a test acts. Engine's lists, PlayerPrefs, Time.timeScale,
 * Input.acceleration and the scripts' static fields outlive scene loads, so tests run one at a
 * time and reset what they rely on.
 */
using System;
using System.IO;
using EVP;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of the vehicle selection and the level, through the example's scenes and commands.</summary>
public class JobTests
{
    /// <summary>
    /// Sent by every test that needs the level clock or flight running.
    /// </summary>
    const string Fly = "click GamePlay AccelerometerSetting";

    /// <summary>
    /// Engine.scenes is static, so the scenes are registered once for all tests.
    /// </summary>
    static JobTests() => Scenes.Register();

    /// <summary>
    /// Host.Run's exceptions are not caught here, unlike in Main, so an unknown command or object
    /// fails the test; finally restores the console either way.
    /// </summary>
    static string Run(params string[] lines)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { foreach (var line in lines) Host.Run(line); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    static GameObject Find(string name) => Host.Find(name);
    static bool On(string name) => Find(name).activeInHierarchy;
    static string Text(string name) => Find(name).GetComponent<Text>().text;
    /// <summary>
    /// Occurrences from the pieces: "x [ads] y [ads]" splits on "[ads]" into 3 pieces, so 2.
    /// </summary>
    static int Count(string output, string part) => output.Split(part).Length - 1;
    static int Cash => PlayerPrefs.GetInt("UserCash");

    static void Selection(int cash)
    {
        PlayerPrefs.data.Clear();
        PlayerPrefs.SetInt("UserCash", cash);
        // wait 0 is one 1/64 s frame, enough for the scene's scripts to run Awake and Start.
        Run("load VehicleSelection", "wait 0");
    }

    /// <summary>The level with a vehicle selected; the sets come before its first frame starts it.</summary>
    static void Level(int bus = 1, params string[] sets)
    {
        PlayerPrefs.data.Clear();
        PlayerPrefs.SetInt("SelectedBus", bus);
        // Input.acceleration is static, so the tilt is levelled before the load, or an earlier
        // test's tilt would steer this one.
        Run("tilt 0 0", "load Level");
        Run(sets);
        Run("wait 0");
    }

    [Fact]
    public void Browsing_hides_the_edge_buttons_and_shows_a_locked_vehicle_with_its_price()
    {
        Selection(0);
        Assert.False(On("Left"));
        Run("click BusSelection RightButtonClicked", "wait 0");
        Assert.True(On("Bus6") && !On("Bus5") && On("Left") && On("locked") && On("Buy"));
        Assert.Equal("2000 XPs", Text("BusPrice"));
        // Two more steps reach Bus8, the last, where Right hides; three Lefts return to Bus5.
        Run("click BusSelection RightButtonClicked", "click BusSelection RightButtonClicked", "wait 0");
        Assert.True(On("Bus8") && !On("Right"));
        Assert.Equal("4000 XPs", Text("BusPrice"));
        Run("click BusSelection LeftButtonClicked", "click BusSelection LeftButtonClicked", "click BusSelection LeftButtonClicked", "wait 0");
        Assert.True(On("Bus5") && !On("locked") && !On("Buy") && !On("Left"));
    }

    [Fact]
    public void Buying_with_just_enough_cash_confirms_and_yes_pays_and_unlocks()
    {
        // Cash exactly equal to the 2000 price is enough, and Yes leaves 0.
        Selection(2000);
        Run("click BusSelection RightButtonClicked", "click BusSelection BuyButtonClicked");
        Assert.True(On("BuyDialog"));
        Run("click BusSelection NoButtonClickedBuyDialog");
        Assert.True(!On("BuyDialog") && On("Buy") && Cash == 2000);
        Run("click BusSelection BuyButtonClicked", "click BusSelection YesButtonClickedBuyDialog");
        Assert.False(On("BuyDialog"));
        // Bus6, the second vehicle on the screen, is saved as Bus2Status.
        Assert.Equal(1, PlayerPrefs.GetInt("Bus2Status"));
        Assert.Equal(0, Cash);
        Assert.Equal("0", Text("Cash"));
    }

    [Fact]
    public void Buying_with_too_little_cash_opens_the_not_enough_dialog_and_ok_closes_it()
    {
        Selection(1999);
        Run("click BusSelection RightButtonClicked", "click BusSelection BuyButtonClicked");
        Assert.True(On("NotEnoughCashDialog") && !On("BuyDialog"));
        Run("click BusSelection OkButtonNotEnoughCash");
        Assert.True(!On("NotEnoughCashDialog") && On("Buy") && On("locked"));
        Assert.Equal(0, PlayerPrefs.GetInt("Bus2Status"));
        Assert.Equal(1999, Cash);
    }

    [Fact]
    public void Selecting_an_owned_vehicle_saves_it_and_a_locked_one_goes_to_buying()
    {
        Selection(0);
        // With 0 cash, selecting locked Bus6 opens the not-enough dialog and saves nothing, so
        // SelectedBus reads as GetInt's default 0.
        Run("click BusSelection RightButtonClicked", "click BusSelection SelectButtonClicked");
        Assert.True(On("NotEnoughCashDialog"));
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedBus"));
        PlayerPrefs.SetInt("Bus2Status", 1);
        // Once owned, selecting loads LevelSelection, which no builder makes, so only the
        // empty-scene line shows.
        Assert.Contains("[scene] LevelSelection is empty", Run("click BusSelection SelectButtonClicked"));
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedBus"));
    }

    [Fact]
    public void A_video_ad_pays_500_cash()
    {
        Selection(100);
        Assert.Contains("[ads] video ad shown", Run("click BusSelection VideoButtonClicked"));
        Assert.Equal(600, Cash);
        Assert.Equal("600", Text("Cash"));
    }

    [Fact]
    public void The_store_starts_once_a_run_and_only_a_purchase_unlocks_all()
    {
        // soomlaInit outlives scene loads, so it is cleared for the first load to start the store;
        // the second load finds it set and starts nothing.
        GameConstant.soomlaInit = false;
        Assert.Contains("[store] started", Run("load VehicleSelection", "wait 0"));
        // The screen never unsubscribes, and the unloaded screen's handler would fail before this one.
        StoreEvents.OnItemPurchased = delegate { };
        PlayerPrefs.data.Clear();
        // The unlock button goes to the store, which in these stubs never pays, so nothing
        // unlocks.
        Assert.DoesNotContain("[store] started", Run("load VehicleSelection", "wait 0", "click BusSelection unlockAllButtonClicked"));
        Assert.True(On("Unlock") && PlayerPrefs.GetInt("Bus2Status") == 0);
        // The test raises the purchase event itself with the lifetime product's id.
        StoreEvents.OnItemPurchased(new PurchasableVirtualItem { ItemId = SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID }, "");
        Assert.All(new[] { 2, 3, 4 }, n => Assert.Equal(1, PlayerPrefs.GetInt("Bus" + n + "Status")));
        Assert.False(On("Unlock"));
    }

    [Fact]
    public void Back_goes_to_the_main_menu()
    {
        Selection(0);
        Assert.Contains("[scene] MainMenu is empty", Run("click BusSelection BackButtonClicked"));
        Assert.Empty(Engine.objects);
    }

    [Fact]
    public void The_level_clock_counts_down_and_at_zero_fails_the_level_once()
    {
        Level();
        Run(Fly, "wait 0");
        Assert.Equal("0 : 59", Text("Timer"));
        Run("wait 30");
        Assert.Equal("0 : 29", Text("Timer"));
        // 30.1 s more passes zero: FailedImg comes first and FailDialog about four seconds later,
        // with one Game Over and one interstitial for the whole failure.
        var output = Run("wait 30.1");
        Assert.True(On("FailedImg") && !On("FailDialog"));
        output += Run("wait 4.1");
        Assert.Equal(1, Count(output, "Game Over"));
        Assert.Equal(1, Count(output, "[ads] interstitial shown"));
        Assert.True(On("FailDialog") && !On("Vehicle1"));
    }

    [Fact]
    public void Completing_unlocks_the_next_level_pays_and_shows_the_complete_dialog()
    {
        Level();
        // The LastPin contact completes: the vehicle's Celebration (child 3) turns on, totalLevels
        // becomes 2 and 1000 cash is paid from 0.
        var output = Run("trigger BowlEnd LastPin");
        Assert.True(Find("Vehicle1").transform.GetChild(3).gameObject.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("totalLevels"));
        Assert.Equal(1000, Cash);
        // CompleteImg shows after 2.1 s, the dialog after 3 s more, and the vehicle is hidden.
        output += Run("wait 2.1");
        Assert.True(On("CompleteImg") && !On("CompleteDialog"));
        output += Run("wait 3");
        Assert.Equal(1, Count(output, "[ads] interstitial shown"));
        Assert.True(On("CompleteDialog") && !On("Vehicle1"));
    }

    [Fact]
    public void Replaying_a_lower_level_pays_but_unlocks_nothing()
    {
        Level();
        // CurrentLevel 2 is below totalLevels 3, so the count stays 3 while the 1000 cash is still
        // paid.
        Run("pref totalLevels 3", "pref CurrentLevel 2", "trigger BowlEnd LastPin");
        Assert.Equal(3, PlayerPrefs.GetInt("totalLevels"));
        Assert.Equal(1000, Cash);
    }

    [Fact]
    public void The_selected_vehicle_flies_forward_and_tilt_turns_and_pitches_it()
    {
        Level(2);
        Assert.True(On("Vehicle2") && !On("Vehicle1"));
        var vehicle = Find("Vehicle2").transform;
        // Tilt right 0.5 for 1 s: yaw passes 40 degrees, the model rolls negative as TurnPlane
        // gives -amount * maxTilt, and the path bends to +x while flying along +z.
        Run(Fly, "tilt 0.5 0", "wait 1");
        Assert.True(GamePlayScript.isRight && vehicle.localEulerAngles.y > 40 && vehicle.GetChild(0).localEulerAngles.z < 0);
        Assert.True(vehicle.position.z > 10 && vehicle.position.x > 0);
        // A forward tilt of 0.5 ends the right turn and pitches the nose up (x below -40), so
        // forward gains +y; -0.5 then flips to down within 0.1 s.
        Run("tilt 0.2 0.5", "wait 1");
        Assert.True(!GamePlayScript.isRight && GamePlayScript.isUP && vehicle.localEulerAngles.x < -40 && vehicle.position.y > 0);
        Run("tilt 0 -0.5", "wait 0.1");
        Assert.True(GamePlayScript.isDown && !GamePlayScript.isUP);
    }

    [Fact]
    public void Direction_buttons_share_one_pressed_flag()
    {
        Level();
        // Left down sets both flags; UP's release then clears the shared isControlPressed though
        // Left is still held.
        Run("click GamePlay LeftButtonDown");
        Assert.True(GamePlayScript.isLeft && GamePlayScript.isControlPressed);
        Run("click GamePlay UP_ButtonDown", "click GamePlay UP_ButtonUp");
        Assert.True(GamePlayScript.isLeft && !GamePlayScript.isUP && !GamePlayScript.isControlPressed);
    }

    [Fact]
    public void Brake_lights_are_on_while_the_brake_is_held()
    {
        Level();
        Run("click GamePlay BrakeButtonPress");
        Assert.True(On("BrakeLightLeft") && On("BrakeLightRight"));
        Run("click GamePlay BrakeButtonUp");
        Assert.False(On("BrakeLightLeft") || On("BrakeLightRight"));
    }

    [Fact]
    public void Pause_stops_time_and_restart_and_home_start_it_again()
    {
        Level();
        Run(Fly, "wait 1");
        var timer = Text("Timer");
        // At timeScale 0 each Step's deltaTime is 0, so five seconds leave the timer text as it
        // was.
        Assert.Contains("[ads] video ad shown", Run("click GamePlay pauseButtonClicked", "wait 5"));
        Assert.True(On("PauseDialog") && Time.timeScale == 0f && Text("Timer") == timer);
        Assert.Contains("[scene] Level loaded", Run("click PauseDialog RestartButtonClicked"));
        Assert.True(!On("PauseDialog") && Time.timeScale == 1f);
        // wait 0 lets the reloaded level's GamePlay start before pausing again.
        Run("wait 0", "click GamePlay pauseButtonClicked");
        Assert.Contains("[scene] MainMenu is empty", Run("click PauseDialog HomeButtonClicked"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Speed_up_adds_nitro_and_slow_down_restores_the_speed()
    {
        Level();
        Run(Fly, "wait 0");
        var vehicle = Find("Vehicle1").transform;
        // Distance along z in one second while yaw stays 0: 20 at normal speed, then 70 with speed
        // up, MoveCarScript's 40 plus the nitro push of 30.
        float Flown() { float z = vehicle.position.z; Run("wait 1"); return vehicle.position.z - z; }
        Assert.InRange(Flown(), 19f, 21f);
        Run("click GamePlay speedUpCar");
        Assert.True(vehicle.GetChild(1).gameObject.activeSelf);
        Assert.InRange(Flown(), 69f, 71f);
        Run("click GamePlay SlowDownCar");
        Assert.False(vehicle.GetChild(1).gameObject.activeSelf);
        Assert.InRange(Flown(), 19f, 21f);
    }

    [Fact]
    public void A_gift_on_the_target_moves_on_to_the_next_ring_and_the_last_completes()
    {
        Level();
        // The gift bounces: its second touch delivers nothing more.
        Run("click GamePlay ThrowGift_Fun", "wait 0", "collide Gift(Clone) Target", "collide Gift(Clone) Target", "wait 1.9");
        Assert.True(On("CamView1") && On("Ring1"));
        Run("wait 0.2");
        // Past 2 s after the hit the game moves on: the first view and ring go off, Ring2 and
        // PreGift appear.
        Assert.True(!On("CamView1") && !On("Ring1") && On("Ring2") && On("PreGift"));
        Run("click GamePlay ThrowGift_Fun", "wait 0", "collide Gift(Clone) Target", "wait 2.1");
        Assert.True(!On("CamView2") && !On("Ring2"));
        Assert.Equal(1000, Cash);
    }

    [Fact]
    public void Timers_show_their_countdown_and_fill_and_a_bonus_is_capped_at_the_total()
    {
        Level();
        Run(Fly, "wait 10.1");
        var text = Find("car1").transform.FindChild("timeText").GetComponent<TextMesh>();
        // 10.1 s of car1's 100 leave 89.9: 1 : 29, and a fill of 89.9 / 100, about 0.9.
        Assert.Equal("1 : 29", text.text);
        Assert.InRange(Find("fill").GetComponent<Image>().fillAmount, 0.89f, 0.91f);
        Run("trigger car1 TimeBonus", "trigger car1 TimeBonus", "wait 0");
        // Each bonus adds timeadded 10; uncapped, two would give 109.9 s and read 1 : 49, while
        // the cap at 100 leaves 1 : 39 a frame later.
        Assert.Equal("1 : 39", text.text);
    }

    [Fact]
    public void A_vehicle_out_of_time_fails_the_level()
    {
        // The set runs before the first frame, so Vehicle1's own timer starts at 5 s instead of
        // 150.
        Level(1, "set Vehicle1 TotalTime 5");
        Run(Fly, "wait 5.1");
        Assert.True(On("FailedImg"));
        Assert.Equal(0, Cash);
    }

    [Fact]
    public void Timed_cars_freeze_and_the_last_one_completes_the_level_once()
    {
        Level(1, "set car1 TotalTime 2", "set car2 TotalTime 3");
        // car1 runs out first and freezes as kinematic without completing; car2, the last,
        // completes and pays once.
        var output = Run(Fly, "wait 2.1");
        Assert.True(Find("car1").GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(0, Cash);
        output += Run("wait 6");
        Assert.True(Find("car2").GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(1000, Cash);
        Assert.Equal(1, Count(output, "[ads] interstitial shown"));
    }

    [Fact]
    public void A_ring_counts_the_player_once_and_only_the_last_pin_completes()
    {
        // bowlCounter is static, so a value set before the load carries into the level; Counter
        // still starts at 0.
        BowlHandlerScript.bowlCounter = 5;
        Level();
        Assert.Equal("0", Text("Counter"));
        // Only the Player-tagged Vehicle1 counts, and its second pass adds nothing.
        Run("trigger Hoop car1", "trigger Hoop Vehicle1", "trigger Hoop Vehicle1");
        Assert.Equal(1, GamePlayScript.count);
        Run("trigger BowlEnd TimeBonus");
        Assert.Equal(0, Cash);
        Run("trigger BowlEnd LastPin");
        Assert.Equal(1000, Cash);
    }

    [Fact]
    public void An_obstacle_hides_the_game_buttons_and_the_fail_trigger_fails_only_the_player()
    {
        Level();
        // Only the Player-tagged vehicle hides the buttons or fails; car1, untagged, does neither.
        Run("collide Obstacle car1");
        Assert.True(On("GameButtons"));
        Run("collide Obstacle Vehicle1");
        Assert.False(On("GameButtons"));
        Run("trigger FailTrigger car1");
        Assert.False(On("FailedImg"));
        Run("trigger FailTrigger Vehicle1");
        Assert.True(On("FailedImg"));
        var output = Run("trigger FailTrigger Vehicle1", "wait 4.1");
        Assert.Equal(1, Count(output, "[ads] interstitial shown"));
    }

    [Fact]
    public void Switching_to_plane_hands_the_vehicle_to_MoveCarScript_and_back()
    {
        Level();
        var vehicle = Find("Vehicle1");
        var input = Find("VehicleManager").GetComponent<VehicleStandardInput>();
        // After switching, MoveCarScript flies the now kinematic body more than 10 along z in 1 s,
        // with the car controller and its input off; SwitchToCar reverses all four.
        Run("click Vehicle1 SwitchToPlane", "wait 1");
        Assert.True(vehicle.GetComponent<Rigidbody>().isKinematic && vehicle.GetComponent<MoveCarScript>().enabled);
        Assert.False(vehicle.GetComponent<VehicleController>().enabled || input.enabled);
        Assert.True(vehicle.transform.position.z > 10);
        Run("click Vehicle1 SwitchToCar");
        Assert.False(vehicle.GetComponent<Rigidbody>().isKinematic || vehicle.GetComponent<MoveCarScript>().enabled);
        Assert.True(vehicle.GetComponent<VehicleController>().enabled && input.enabled);
    }
}
