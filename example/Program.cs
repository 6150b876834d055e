// The host of the game's scripts: it builds the two scenes in code, as their scene files would, and
// reads typed commands for what the engine and the player do (README lists them).
using System;
using System.Globalization;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each scene is a builder method paired with the name that Application.LoadLevel looks up;
/// Engine.Load runs it after destroying the previous scene's objects, so every object made here
/// belongs to the new scene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Call once before any load: a name missing from Engine.scenes loads as an empty scene, and a
    /// second call would add duplicates that FindIndex never reaches.
    /// </summary>
    public static void Register()
    {
        Engine.scenes.Add(("VehicleSelection", VehicleSelection));
        Engine.scenes.Add(("Level", Level));
    }

    /// <summary>
    /// Fills BusSelectionScriptNew's fields before its first frame, with the buy, lock and dialog
    /// objects starting off. The tests see 2000 XPs on Bus6 and 4000 XPs on Bus8, so the three
    /// prices line up with Bus6 to Bus8.
    /// </summary>
    static void VehicleSelection()
    {
        var selection = New("BusSelection").AddComponent<BusSelectionScriptNew>();
        selection.cashText = New("Cash").AddComponent<Text>();
        selection.BusPriceText = New("BusPrice").AddComponent<Text>();
        selection.BuyButton = New("Buy", active: false);
        selection.Locked = New("locked", active: false);
        selection.busPrices = new[] { 2000, 3000, 4000 };
        selection.BuyDialog = New("BuyDialog", active: false);
        selection.NotEnoughCashDialog = New("NotEnoughCashDialog", active: false);
        selection.leftButton = New("Left");
        selection.rightButton = New("Right");
        selection.VideoButton = New("Video");
        selection.Bus5 = New("Bus5");
        selection.Bus6 = New("Bus6");
        selection.Bus7 = New("Bus7");
        selection.Bus8 = New("Bus8");
        selection.unlockAll = New("Unlock");
    }

    static void Level()
    {
        var play = New("GamePlay").AddComponent<GamePlayScript>();
        play.totalTime = 60;
        play.timetext = New("Timer").AddComponent<Text>();
        play.GameCompleteDialogue = New("CompleteDialog", active: false);
        play.GameFailDialogue = New("FailDialog", active: false);
        play.GameFailDialogue.AddComponent<GameFailScript>();
        play.PauseDialogue = New("PauseDialog", active: false);
        play.PauseDialogue.AddComponent<GameFailScript>();
        play.GameButtons = New("GameButtons");
        play.CompleteImg = New("CompleteImg", active: false);
        play.FailedImg = New("FailedImg", active: false);
        New("MainmenuSOund").AddComponent<AudioSource>();
        New("LevelCompleteSound").AddComponent<AudioSource>();
        var backLights = New("BackLights");
        New("BrakeLightLeft", backLights, false);
        New("BrakeLightRight", backLights, false);
        New("Ads").AddComponent<GoogleMobileAdsDemoScript>();

        // Made outside the scene, as a prefab: it is not in Engine.objects, so no frame wakes it
        // and Host.Find cannot reach it; ThrowGift_Fun's Instantiate makes the scene copy,
        // Gift(Clone).
        var gift = new GameObject("Gift", false);
        gift.AddComponent<Collider>();
        gift.AddComponent<DestroyGiftScript>();
        var manager = New("VehicleManager");
        manager.AddComponent<VehicleStandardInput>();
        var vehicles = manager.AddComponent<MyVehicleManager>();
        // Four slots for SelectedBus 1 to 4; MyVehicleManager.Awake indexes Vehicles[SelectedBus -
        // 1], so the saved number must stay in that range.
        vehicles.Vehicles = new GameObject[4];
        for (int i = 0; i < vehicles.Vehicles.Length; i++)
        {
            // The calls below fix the child order the tests rely on: Model is child 0, the nitro
            // flame 1, timeText 2 and Celebration 3.
            var vehicle = vehicles.Vehicles[i] = New("Vehicle" + (i + 1), manager, tag: "Player");
            vehicle.AddComponent<VehicleController>();
            var move = vehicle.AddComponent<MoveCarScript>();
            move.enabled = false;
            move.model = New("Model", vehicle).transform;
            move.gift = gift;
            vehicle.AddComponent<VehicleNitro>().flame = New("Nitro", vehicle, false);
            // Gives each vehicle its own Rigidbody, Collider and 150 second timer, so a vehicle
            // can run out of time too.
            Timed(vehicle, 150);
            New("Celebration", vehicle, false);
            vehicle.AddComponent<CarToPlaneScript>().Car = vehicle;
        }
        // car1 runs 100 s and car2 120 s, each with its own fill image; Host.Find("fill") returns
        // car1's, the first in scene order.
        foreach (var (name, time) in new[] { ("car1", 100f), ("car2", 120f) })
        {
            var car = New(name);
            var timer = Timed(car, time);
            timer.cartimer = New("fill", car).AddComponent<Image>();
            timer.Total = 2;
        }

        var camViews = New("CamViews");
        var rings = New("Rings");
        for (int i = 1; i <= 2; i++)
        {
            New("CamView" + i, camViews);
            New("Ring" + i, rings, i == 1);
        }
        Touchable("Target", "target");
        New("Counter").AddComponent<Text>();
        Touchable("BowlEnd").AddComponent<BowlHandlerScript>();
        Touchable("LastPin", "LastPin");
        Touchable("Hoop").AddComponent<BowlMainScript>();
        Touchable("Obstacle").AddComponent<DetectCollisionScript>();
        Touchable("FailTrigger").AddComponent<GameFailScript>();
        Touchable("TimeBonus", "TimeBonus");
    }

    /// <summary>A body with a collider, its timer text and CarTimerScript; only the level's two timed cars count to a Total.</summary>
    static CarTimerScript Timed(GameObject body, float time)
    {
        body.AddComponent<Rigidbody>();
        body.AddComponent<Collider>();
        New("timeText", body).AddComponent<TextMesh>();
        var timer = body.AddComponent<CarTimerScript>();
        timer.TotalTime = time;
        timer.timeadded = 10;
        return timer;
    }

    /// <summary>
    /// Scene objects that Host.Touch accepts: active, with an enabled Collider.
    /// </summary>
    static GameObject Touchable(string name, string tag = "Untagged")
    {
        var thing = New(name, tag: tag);
        thing.AddComponent<Collider>();
        return thing;
    }

    static GameObject New(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var thing = new GameObject(name) { activeSelf = active, tag = tag };
        thing.transform.parent = parent?.transform;
        return thing;
    }
}

public static class Host
{
    // A power of two, so that frame times add up exactly.
    const float Frame = 1f / 64;

    /// <summary>
    /// Runs until input ends; a failing command prints its message and the loop goes on with the
    /// next line.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        Application.LoadLevel("VehicleSelection");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }

    public static void Run(string line)
    {
        // Words split on spaces, so no argument may contain one; a missing argument throws
        // IndexOutOfRangeException, which Main prints.
        var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0) return;
        switch (word[0])
        {
            case "load": Application.LoadLevel(word[1]); break;
            case "click": Find(word[1]).SendMessage(word[2]); break;
            case "wait":
                // Rounds the seconds to whole frames of 1/64 s, at least one: wait 0 still runs a
                // frame, which wakes new scripts, and wait 30.1 gives 1926 frames (1926.4
                // rounded). Step scales each frame by Time.timeScale.
                for (int i = Math.Max(1, (int)Math.Round(Number(word[1]) / Frame)); i > 0; i--) Engine.Step(Frame);
                break;
            // A trigger hands each side the other's Collider, a collision a Collision holding the
            // other object.
            case "trigger": Touch(word, "OnTriggerEnter", other => other.GetComponent<Collider>()); break;
            case "collide": Touch(word, "OnCollisionEnter", other => new Collision { gameObject = other }); break;
            case "tilt": Input.acceleration = new Vector3(Number(word[1]), Number(word[2]), 0f); break;
            case "pref":
                // Whole numbers are saved as int, others as float; PlayerPrefs.GetFloat does not
                // see an int, so a float pref needs a decimal point, as in pref k 3.0.
                if (int.TryParse(word[2], out int value)) PlayerPrefs.SetInt(word[1], value);
                else PlayerPrefs.SetFloat(word[1], Number(word[2]));
                break;
            case "set":
                // Takes the first component with a public field of that name and converts the text
                // to its type: set Vehicle1 TotalTime 5 gives CarTimerScript.TotalTime 5f.
                var script = Find(word[1]).components.First(c => c.GetType().GetField(word[2]) != null);
                var field = script.GetType().GetField(word[2]);
                field.SetValue(script, Convert.ChangeType(word[3], field.FieldType, CultureInfo.InvariantCulture));
                break;
            case "show":
                var shown = Find(word[1]);
                Console.WriteLine(Describe(shown));
                for (int i = 0; i < shown.transform.childCount; i++) Console.WriteLine("  " + Describe(shown.transform.GetChild(i).gameObject));
                Console.WriteLine("prefs: " + string.Join(" ", PlayerPrefs.data.Select(p => p.Key + "=" + p.Value)));
                break;
            default: throw new ArgumentException("unknown command " + word[0]);
        }
    }

    /// <summary>A scene object by name, an active one first; Find of the engine sees active ones only.</summary>
    public static GameObject Find(string name) =>
        Engine.objects.OrderBy(g => !g.activeInHierarchy).FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object " + name);

    /// <summary>A contact, as physics delivers it: to both objects, and none while either collider is off.</summary>
    static void Touch(string[] word, string message, Func<GameObject, object> of)
    {
        // Each end must also be active in the hierarchy; an object with no Collider fails the
        // check as well.
        GameObject a = Find(word[1]), b = Find(word[2]);
        if (!new[] { a, b }.All(g => g.activeInHierarchy && g.GetComponent<Collider>() is { enabled: true }))
        {
            Console.WriteLine("[physics] no contact");
            return;
        }
        // DontRequireReceiver lets an object without a handler, such as a bare tagged pin, take
        // part without an error.
        a.SendMessage(message, of(b), SendMessageOptions.DontRequireReceiver);
        b.SendMessage(message, of(a), SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Transform is left out since position and angles come first; colliders and scripts fall to
    /// the Behaviour arm and show whether they are on.
    /// </summary>
    static string Describe(GameObject g) =>
        $"{g.name} {(g.activeSelf ? "on" : "off")} at {g.transform.position} turned {g.transform.localEulerAngles}" +
        string.Concat(g.components.Where(c => c is not Transform).Select(c => ", " + c switch
        {
            Text t => $"text \"{t.text}\"",
            TextMesh t => $"text \"{t.text}\"",
            Image i => $"fill {i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)}",
            Rigidbody r => r.isKinematic ? "kinematic" : "dynamic",
            Behaviour s => s.GetType().Name + (s.enabled ? " on" : " off"),
            _ => c.GetType().Name,
        }));

    /// <summary>
    /// Invariant culture, so 0.5 reads the same on any machine.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
}
