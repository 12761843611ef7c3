// The start, in Unity's place: builds the level as its scene would, plays frames, input and the contacts that Unity's
// physics would deliver, and prints what happens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeshCombineStudio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Level;

// The player, the grapple hook and the return point with its dialogs, cameras, bomb and wreck.
public class Level
{
    public PlayerControler player;
    public Collider playerCollider;
    public GrappleHook hook;
    public ReturnItem returnPoint;
    public Text text;
    public Camera mainCam;
    public GameObject cutSceneCam, bomb;
    public ExplosionSound wreck;

    /// <summary>
    /// Creates a GameObject, which the engine registers as it is built, then sets its tag and
    /// position and attaches a new T. The caller reaches the object through the returned
    /// component's gameObject.
    /// </summary>
    public static T Add<T>(string name, Vector3 position = default, string tag = "Untagged") where T : Component, new()
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Each frame advances 0.1 s, so Run(10) covers one second and Run(20) two. Active objects
    /// added since the last call get Awake and Start within their first frame.
    /// </summary>
    public static void Run(int frames = 1)
    {
        for (int i = 0; i < frames; i++) Engine.Step(0.1f);
    }

    // The fish prefab is kept under an inactive holder, out of play.
    public static GlobalFlocking School(Vector3 position)
    {
        var prefabs = new GameObject("Prefabs");
        // The fish stays active itself, but its activeInHierarchy follows this inactive holder, so
        // the engine runs none of its methods.
        prefabs.SetActive(false);
        var fish = Add<Flock>("Fish");
        fish.transform.parent = prefabs.transform;
        fish.minimumSpeed = 1;
        fish.maximumSpeed = 2;
        var school = Add<GlobalFlocking>("Fish School", position);
        school.fishPrefab = fish.gameObject;
        return school;
    }

    public static SwimPathing Creature(Vector3 position, params Vector3[] waypoints)
    {
        var creature = Add<SwimPathing>("Creature", position);
        creature.gameObject.AddComponent<Animator>();
        creature.moveSpeed = 4;
        creature.rotateSpeed = 5;
        // Each waypoint becomes its own object with a sphere collider, and the waypoints are
        // appended in the order given.
        foreach (var point in waypoints) creature.waypoints.Add(Add<SphereCollider>("Waypoint", point).transform);
        return creature;
    }

    /// <summary>
    /// Reads Dialogs/&lt;name&gt;.json beside the executable; File.ReadAllText throws if the file
    /// is missing, so building a Level needs both dialog files.
    /// </summary>
    static TextAsset Dialog(string name) => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Dialogs", name + ".json")));

    public Level()
    {
        player = Add<PlayerControler>("Player", default, "Player");
        playerCollider = player.gameObject.AddComponent<SphereCollider>();
        player.gameObject.AddComponent<BatteryLevel>();
        // The name must match the camera object created below, because RegainControl looks the
        // camera up by name.
        player.gameObject.AddComponent<ReturnControl>().OldCamera = "Main Camera";
        hook = Add<GrappleHook>("Hook");
        hook.player = player.gameObject;
        hook.gameObject.AddComponent<SphereCollider>();
        hook.gameObject.AddComponent<BoxCollider>();
        hook.gameObject.AddComponent<Rigidbody>().velocity = Vector3.up;
        mainCam = Add<Camera>("Main Camera");
        cutSceneCam = Add<Animator>("Cutscene Camera").gameObject;
        cutSceneCam.AddComponent<AudioSource>();
        // GameObject.Find skips this camera while it is inactive; Main later reports activeSelf to
        // show whether the cutscene switched it on.
        cutSceneCam.SetActive(false);
        text = Add<Text>("Dialog Box");
        returnPoint = Add<ReturnItem>("Return Point", new Vector3(0, 5, 0));
        returnPoint.dialog = text.gameObject.AddComponent<DialogSystem>();
        returnPoint.dialog.dialogText = text;
        returnPoint.ShipwreckItem = Dialog("ShipwreckItem");
        returnPoint.SubwreckItem = Dialog("SubwreckItem");
        // Order matters here: execute nodes pick their target by index into this list, so 0 is the
        // return point and 1 is the player.
        returnPoint.interactables = new List<GameObject> { returnPoint.gameObject, player.gameObject };
        returnPoint.cutSceneCam = cutSceneCam;
        returnPoint.mainCam = mainCam.gameObject;
        returnPoint.gameObject.AddComponent<ChangeScene>().sceneName = "Battery Upgrade";
        var launcher = Add<BombLauncher>("Bomb Launcher", new Vector3(0, 4, 10));
        // Positions here do not follow the parent, so LaunchBomb puts the bomb at (0, 4, 10), not
        // offset from the return point at (0, 5, 0).
        launcher.transform.parent = returnPoint.transform;
        bomb = launcher.bomb = new GameObject("Bomb") { tag = "Bomb" };
        bomb.SetActive(false);
        wreck = Add<ExplosionSound>("Wreck", new Vector3(0, -10, 10));
        wreck.cam = cutSceneCam;
    }
}

static class Program
{
    static void Main()
    {
        Debug.Log("== Fish school and swimming creature");
        var school = School(new Vector3(20, -10, 0));
        var creature = Creature(new Vector3(0, -20, 0), new Vector3(0, -20, 10), new Vector3(10, -20, 10), new Vector3(0, -20, 0));
        var animator = creature.GetComponent<Animator>();
        // 150 frames of 0.1 s cover 15 s. The flag is read before each frame so that only the
        // frames where it flips get logged.
        for (int frame = 1; frame <= 150; frame++)
        {
            bool swimming = animator.GetBool("swimming");
            Run();
            if (animator.GetBool("swimming") != swimming)
                Debug.Log($"frame {frame}: creature at {creature.transform.position} facing {creature.transform.forward}, swimming {!swimming}");
        }
        // Select is lazy, so Min and Max each walk allFish again.
        var distances = school.allFish.Select(f => Vector3.Distance(f.transform.position, school.flockCenterPosition));
        Debug.Log($"{school.allFish.Count} fish under {school.allFish[0].transform.parent.name}, {distances.Min():F1} to {distances.Max():F1} from its centre");

        Debug.Log("== Combine at start");
        var combine = Add<CombineRuntime>("Combine Runtime");
        combine.meshCombiner = Add<MeshCombiner>("Mesh Combiner");
        combine.gos = new[] { new GameObject("Rocks"), new GameObject("Kelp") };
        new GameObject("Rock").transform.parent = combine.gos[0].transform;
        new GameObject("Kelp Stalk").transform.parent = combine.gos[1].transform;
        // This one frame runs Awake and Start on both new components.
        Run();

        Debug.Log("== LOD groups, at start and when find is ticked");
        var lods = Add<FindLodGroups>("Statues");
        Add<LODGroup>("Statue Near").transform.parent = lods.transform;
        var far = Add<LODGroup>("Statue Far");
        far.transform.parent = lods.transform;
        // Only Statue Far is inactive, so a search that skips inactive objects finds one LOD group
        // and a search that includes them finds two.
        far.gameObject.SetActive(false);
        Run();
        lods.find = true;
        Run();

        Debug.Log("== Battery swap");
        var level = new Level();
        var player = level.player;
        var swap = Add<TriggerBattery>("Battery Swap");
        swap.gameObject.AddComponent<BoxCollider>();
        swap.enableBatteryDrain = true;
        // This frame gives the swap its Awake and Start before the contact arrives.
        Run();
        // This delivers the physics contact: each MonoBehaviour on the swap with an OnTriggerEnter
        // method receives the player's collider.
        swap.gameObject.SendMessage("OnTriggerEnter", level.playerCollider);
        // If the swap refilled the battery to 100 with drain on, 20 frames at 1 per second leave
        // 98.0.
        Run(20);
        Debug.Log($"trigger {swap.GetComponent<BoxCollider>().isTrigger}, battery {player.GetComponent<BatteryLevel>().charge:F1} 2 s after the swap");

        Debug.Log("== Water surface");
        player.brokenSurface += broken => Debug.Log($"brokenSurface({broken}), velocity {player.velocity}");
        player.velocity = new Vector3(0, 10, 0);
        var surface = Add<WatersSurface>("Water Surface").gameObject;
        // If nothing changes the velocity, 10 frames at 10 up move the player from (0, 0, 0) to
        // (0, 10, 0), unless a cutscene holds it.
        surface.SendMessage("OnTriggerEnter", level.playerCollider);
        Run(10);
        surface.SendMessage("OnTriggerExit", level.playerCollider);
        Debug.Log($"player at {player.transform.position} a second later");
        player.velocity = Vector3.zero;

        Debug.Log("== Grapple hook");
        var hook = level.hook;
        // Box colliders of size 1 count as spheres of radius 0.5 for ray casts.
        var shipwreckPart = Add<BoxCollider>("Shipwreck Hull Plate", new Vector3(4, -8, 2), "Item");
        var subwreckPart = Add<BoxCollider>("Subwreck Battery", new Vector3(-4, -8, 2), "Item");
        // A release lasts only through the next frame, because each frame clears the released
        // buttons at its end.
        Input.ReleaseButton("Jump");
        Run();
        Debug.Log($"thrown to {hook.transform.position}, sphere collider {hook.GetComponent<SphereCollider>().enabled}, velocity {hook.GetComponent<Rigidbody>().velocity}");
        // Both contacts arrive before the next frame, so the log shows which part the hook kept.
        hook.gameObject.SendMessage("OnTriggerEnter", shipwreckPart);
        hook.gameObject.SendMessage("OnTriggerEnter", subwreckPart);
        Run();
        Debug.Log($"carries {hook.pickup.name} at {shipwreckPart.transform.position}, {subwreckPart.name} left at {subwreckPart.transform.position}");

        Debug.Log("== Shipwreck part returned");
        var dialog = level.returnPoint.dialog;
        var cam = level.cutSceneCam;
        level.returnPoint.gameObject.SendMessage("OnTriggerEnter", level.playerCollider);
        Run();
        // The bool casts read false once an object is destroyed, and destruction takes effect at
        // the end of the frame that requested it.
        Debug.Log($"cutscene {player.cutscene}, hook at {hook.transform.position} carrying {hook.pickup?.name ?? "nothing"}, part left {(bool)shipwreckPart}");
        Debug.Log(level.text.text);
        // Continue only advances from a plain text line; on a choice, or after the dialog has
        // ended, it does nothing.
        dialog.Continue();
        Debug.Log(level.text.text);
        Debug.Log($"cutscene camera active {cam.activeSelf}, main camera enabled {level.mainCam.enabled}, bomb active {level.bomb.activeSelf} at {level.bomb.transform.position}");
        // This gives the wreck a collision with the bomb, as physics would when the launched bomb
        // hits it.
        level.wreck.gameObject.SendMessage("OnCollisionEnter", new Collision(level.bomb));
        Run();
        Debug.Log($"shake {cam.GetComponent<Animator>().GetBool("PlayShake")}, explosion playing {cam.GetComponent<AudioSource>().isPlaying}, wreck left {(bool)level.wreck}");
        dialog.Continue();
        Debug.Log($"dialog '{level.text.text}', cutscene {player.cutscene}, main camera enabled {level.mainCam.enabled}");

        Debug.Log("== Subwreck part returned");
        Input.ReleaseButton("Jump");
        Run();
        hook.gameObject.SendMessage("OnTriggerEnter", subwreckPart);
        // No frame runs between these contacts, so the return point is touched in the same frame
        // the part is hooked.
        level.returnPoint.gameObject.SendMessage("OnTriggerEnter", level.playerCollider);
        Debug.Log($"cutscene {player.cutscene}, {level.text.text}");
        dialog.Continue();
        // If the dialog loaded the scene, the engine has already renamed the active scene and
        // marked every object destroyed, so both show here.
        Debug.Log($"scene {SceneManager.GetActiveScene().name}, return point left {(bool)level.returnPoint}");
    }
}
