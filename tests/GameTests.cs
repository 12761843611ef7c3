/*
 * Drives gameplay components through a scene named "Test" and checks what they do: the hook, the
 * return point and its cutscenes, dialog graphs, battery swaps, the water surface, fish schools,
 * waypoint creatures and start-up searches. Each test builds objects with the statically imported
 * Level helpers (Add, Run, School, Creature), sends Unity messages such as OnTriggerEnter by hand,
 * and then plays frames with Run. Tests run one at a time because they all share one loaded scene.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeshCombineStudio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Level;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for every test, so the constructor reloads the scene before each one
/// and state does not carry over between tests.
/// </summary>
public class GameTests
{
    public GameTests() => SceneManager.LoadScene("Test");

    // The start's level, its first frame played, with the named part carried into the return point.
    static Level Deliver(string partName)
    {
        var level = new Level();
        Run();
        // The part must be on the hook before the player reaches the return point, because an
        // empty hook is ignored there.
        level.hook.gameObject.SendMessage("OnTriggerEnter", Add<BoxCollider>(partName, default, "Item"));
        level.returnPoint.gameObject.SendMessage("OnTriggerEnter", level.playerCollider);
        return level;
    }

    [Fact]
    public void HookIsThrownCarriesOneItemAndDropsItWhenStowed()
    {
        // Releasing Jump throws the hook. After two frames it rests at Vector3.down with its
        // collider on and no velocity.
        var hook = new Level().hook;
        Input.ReleaseButton("Jump");
        Run(2);
        Assert.Equal(Vector3.down, hook.transform.position);
        Assert.True(hook.GetComponent<SphereCollider>().enabled);
        Assert.Equal(Vector3.zero, hook.GetComponent<Rigidbody>().velocity);
        var item = Add<BoxCollider>("Plate", default, "Item");
        hook.gameObject.SendMessage("OnTriggerEnter", item);
        hook.gameObject.SendMessage("OnTriggerEnter", Add<BoxCollider>("Pipe", default, "Item"));
        hook.transform.position = Vector3.forward;
        Run();
        Assert.Same(item.gameObject, hook.pickup);
        Assert.Equal(Vector3.forward, item.transform.position);
        // A second release stows the hook at the player's position, drops the pickup and turns the
        // collider off.
        Input.ReleaseButton("Jump");
        hook.player.transform.position = Vector3.up;
        Run();
        Assert.Null(hook.pickup);
        Assert.Equal(Vector3.up, hook.transform.position);
        Assert.False(hook.GetComponent<SphereCollider>().enabled);
    }

    [Fact]
    public void ShipwreckPartSetsOffBoomThenControlReturns()
    {
        var level = Deliver("Shipwreck Plate");
        var cam = level.cutSceneCam;
        Assert.True(level.player.cutscene);
        Assert.StartsWith("Captain: ", level.text.text);
        level.returnPoint.dialog.Continue();
        level.player.velocity = Vector3.forward;
        Run(10);
        Assert.Null(GameObject.Find("Shipwreck Plate"));
        Assert.Equal(Vector3.zero, level.player.transform.position);
        Assert.True(cam.activeSelf);
        Assert.False(level.mainCam.enabled);
        Assert.Equal(new Vector3(0, 4, 10), level.bomb.transform.position);
        level.wreck.gameObject.SendMessage("OnCollisionEnter", new Collision(level.player.gameObject));
        Assert.False(cam.GetComponent<AudioSource>().isPlaying);
        level.wreck.gameObject.SendMessage("OnCollisionEnter", new Collision(level.bomb));
        Run();
        Assert.True(cam.GetComponent<Animator>().GetBool("PlayShake"));
        Assert.True(cam.GetComponent<AudioSource>().isPlaying);
        // Assert.False on a Unity object is true once that object is destroyed, so this checks
        // that the wreck is gone.
        Assert.False(level.wreck);
        level.returnPoint.dialog.Continue();
        Assert.False(level.player.cutscene);
        Assert.True(level.mainCam.enabled);
        Run(10);
        // After the second Continue the same forward velocity moves the player to z = 1, checked
        // to 3 decimal places.
        Assert.Equal(1, level.player.transform.position.z, 3);
    }

    [Fact]
    public void ReturnPointIgnoresEmptyHookOtherItemsAndVisitors()
    {
        var level = new Level();
        Run();
        // Each of these cases should do nothing: the player arrives with an empty hook, the part
        // touches the return point by itself, and then the player arrives with a part renamed
        // "Rock".
        level.returnPoint.gameObject.SendMessage("OnTriggerEnter", level.playerCollider);
        var part = Add<BoxCollider>("Shipwreck Plate", default, "Item");
        level.hook.gameObject.SendMessage("OnTriggerEnter", part);
        level.returnPoint.gameObject.SendMessage("OnTriggerEnter", part);
        part.name = "Rock";
        level.returnPoint.gameObject.SendMessage("OnTriggerEnter", level.playerCollider);
        Assert.False(level.player.cutscene);
        Assert.Same(part.gameObject, level.hook.pickup);
    }

    [Fact]
    public void SubwreckPartLoadsTheUpgradeScene()
    {
        Deliver("Subwreck Battery").returnPoint.dialog.Continue();
        Assert.Equal("Battery Upgrade", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DialogPlaysChoicesBranchesAndCodeUntilAMissingNode()
    {
        // The two launchers begin with inactive bombs, so the execute node's effect shows as which
        // bomb becomes active.
        var launchers = new[] { Add<BombLauncher>("A"), Add<BombLauncher>("B") };
        foreach (var launcher in launchers) (launcher.bomb = new GameObject("Bomb")).SetActive(false);
        var dialog = Add<DialogSystem>("Dialog");
        var text = dialog.dialogText = dialog.gameObject.AddComponent<Text>();
        // In this graph, choice 0 leads to the random branch and the test expects "a". Choice 1
        // leads to a chance branch with chance_1 set to 0 and the test expects "b". Node "a" goes
        // to the execute node, whose next is null. Node "b" points at "?", which names no node, so
        // both paths end the dialog.
        var file = new TextAsset("""
            [{"nodes":[{"node_type":"start","node_name":"s","next":"w"},{"node_type":"wait","node_name":"w","next":"q"},
            {"node_type":"show_message","node_name":"q","character":["An"],"text":{"ENG":"Go"},"choices":[{"next":"r","text":{"ENG":"R"}},{"next":"c","text":{"ENG":"C"}}]},
            {"node_type":"random_branch","node_name":"r","possibilities":1,"branches":["a","b"]},{"node_type":"chance_branch","node_name":"c","chance_1":0,"branches":["a","b"]},
            {"node_type":"show_message","node_name":"a","next":"x","character":["An"],"text":{"ENG":"A"}},{"node_type":"show_message","node_name":"b","next":"?","character":["Bo"],"text":{"ENG":"B"}},
            {"node_type":"execute","node_name":"x","next":null,"text":"1,BombLauncher,LaunchBomb"}]}]
            """);
        // List order matters: the "1" in the execute text selects the second launcher, "B", which
        // gives the expected { false, true }.
        var interactables = launchers.Select(l => l.gameObject).ToList();
        dialog.StartDialog(file, interactables);
        Assert.Equal("An: Go\n1. R\n2. C", text.text);
        dialog.Choose(0);
        Assert.Equal("An: A", text.text);
        dialog.Continue();
        // Once the dialog ends, its text is cleared to an empty string.
        Assert.Equal("", text.text);
        Assert.Equal(new[] { false, true }, launchers.Select(l => l.bomb.activeSelf));
        dialog.StartDialog(file, interactables);
        dialog.Choose(1);
        Assert.Equal("Bo: B", text.text);
        dialog.Continue();
        Assert.Equal("", text.text);
    }

    [Fact]
    public void RandomNodePicksByChanceOrEvenly()
    {
        var branches = new JSONObject("""["a","b"]""");
        // With a chance of 100, all 1000 picks must give the first branch.
        Assert.All(Enumerable.Range(0, 1000), _ => Assert.Equal("a", new RandomNode(branches, 100).GetNextNode()));
        // With no chance given, an even pick gives about 200 "a" results out of 400, and the range
        // 140–260 allows ±60 for randomness.
        Assert.InRange(Enumerable.Range(0, 400).Count(_ => new RandomNode(branches).GetNextNode() == "a"), 140, 260);
    }

    [Fact]
    public void BatterySwapRefillsAndDrainsOnlyWhenSet()
    {
        var swap = Add<TriggerBattery>("Swap");
        var box = swap.gameObject.AddComponent<BoxCollider>();
        var level = new Level();
        var battery = level.player.GetComponent<BatteryLevel>();
        Run();
        // The swap makes its own BoxCollider a trigger during the first frame.
        Assert.True(box.isTrigger);
        // A non-player collider such as the rock must not change the charge.
        swap.gameObject.SendMessage("OnTriggerEnter", Add<SphereCollider>("Rock"));
        swap.gameObject.SendMessage("OnTriggerEnter", level.playerCollider);
        Run(10);
        Assert.Equal(100, battery.charge);
        swap.enableBatteryDrain = true;
        swap.gameObject.SendMessage("OnTriggerEnter", level.playerCollider);
        Run(10);
        // With drain on, ten frames take the charge from 100 to 99, checked to 3 decimal places.
        Assert.Equal(99, battery.charge, 3);
    }

    [Fact]
    public void SurfaceSlowsThePlayerAndTellsListenersOnly()
    {
        var surface = Add<WatersSurface>("Surface").gameObject;
        var level = new Level();
        var player = level.player;
        player.velocity = new Vector3(1, 10, 0);
        surface.SendMessage("OnTriggerEnter", level.playerCollider);
        // With no subscriber on brokenSurface, entering leaves the vertical speed at 10.
        Assert.Equal(10, player.velocity.y);
        var heard = new List<bool>();
        player.brokenSurface += heard.Add;
        surface.SendMessage("OnTriggerEnter", level.playerCollider);
        surface.SendMessage("OnTriggerExit", level.playerCollider);
        surface.SendMessage("OnTriggerEnter", Add<SphereCollider>("Fish"));
        // Enter reports true, exit reports false, and the fish reports nothing. The slowing cuts
        // the vertical speed from 10 to 2 and leaves x at 1.
        Assert.Equal(new[] { true, false }, heard);
        Assert.Equal(new Vector3(1, 2, 0), player.velocity);
    }

    [Fact]
    public void SchoolSpawnsFishThatSwim()
    {
        var school = School(Vector3.zero);
        Run();
        var fish = school.GetComponentsInChildren<Flock>(false);
        // A school spawns ten fish by default in its first frame.
        Assert.Equal(10, fish.Length);
        var start = fish[0].transform.position;
        Run();
        Assert.NotEqual(start, fish[0].transform.position);
    }

    [Fact]
    public void LoneFishKeepsCourseAndTurnsBackOutsideRange()
    {
        var school = School(Vector3.zero);
        // The count is set before the first Run, so only one fish is spawned.
        school.numFish = 1;
        Run();
        var fish = school.allFish[0].transform;
        fish.position = Vector3.zero;
        Run(10);
        // A lone fish inside range has no neighbours to steer by, so it keeps facing forward.
        Assert.Equal(Vector3.forward, fish.forward);
        fish.position = new Vector3(0, 0, 10);
        Run(20);
        Assert.True(fish.forward.z < 0);
    }

    [Fact]
    public void CreatureLoopsItsWaypointsTurningUntilItSeesTheNext()
    {
        var points = new[] { new Vector3(0, 0, 5), new Vector3(5, 0, 5) };
        var creature = Creature(Vector3.zero, points);
        var animator = creature.GetComponent<Animator>();
        // With the next waypoint's collider off, the creature reaches points[0] and stops
        // swimming.
        creature.waypoints[1].GetComponent<SphereCollider>().enabled = false;
        Run(40);
        Assert.False(animator.GetBool("swimming"));
        Assert.Equal(points[0], creature.transform.position);
        creature.waypoints[1].GetComponent<SphereCollider>().enabled = true;
        var stops = new List<Vector3>();
        for (int i = 0; i < 100; i++)
        {
            bool swimming = animator.GetBool("swimming");
            Run();
            // A stop is recorded each time swimming changes from true to false, and the position
            // at that moment is kept.
            if (swimming && !animator.GetBool("swimming")) stops.Add(creature.transform.position);
        }
        // The stops alternate between the two points, which shows the route loops back to its
        // start.
        Assert.Equal(new[] { points[1], points[0], points[1] }, stops.Take(3));
    }

    [Fact]
    public void CombineAndLodSearchLogWhatTheyFindAtStart()
    {
        var output = new StringWriter();
        // Console output is redirected so that the start-up logs can be checked as text.
        System.Console.SetOut(output);
        var combine = Add<CombineRuntime>("Combine");
        combine.meshCombiner = Add<MeshCombiner>("Combiner");
        combine.gos = new[] { new GameObject("Rocks") };
        new GameObject("Rock A").transform.parent = combine.gos[0].transform;
        var find = Add<FindLodGroups>("Statues");
        var far = Add<LODGroup>("Far");
        far.transform.parent = find.transform;
        far.gameObject.SetActive(false);
        Run(2);
        find.find = true;
        Run();
        Assert.False(find.find);
        Assert.StartsWith("Combine under Rocks: Rock A (search conditions used)", output.ToString());
        // One "found 1" line comes from start-up and one from setting find to true, which is reset
        // to false after it runs.
        Assert.Equal(2, output.ToString().Split("LODGroups found 1").Length - 1);
    }
}
