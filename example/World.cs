/*
 * Builds one fresh scene for the example and for each test: it clears the engine, creates the
 * ground, player, item, pig, a bird template with its spawner and the heat map, then attaches and
 * configures their components. Private fields are set by name through reflection, so a renamed
 * field fails only when the constructor runs. Behaviours run each frame in the order they were
 * added, object by object.
 */
using System.Reflection;
using _Game.Scripts;
using _Game.Scripts.Combat;
using _Game.Scripts.DialogSystem;
using DefaultNamespace;
using Game.Items;
using UnityAtoms;
using UnityAtoms.BaseAtoms;
using UnityEngine;

/// <summary>
/// The host's part: one scene built from the game's classes, its fields wired as the inspector would.
/// The player stands on Terrain-layer ground looking along +z at an item; a pig stands behind it, facing it;
/// a bird spawner waits 20 units away.
/// </summary>
public class World
{
    public readonly GameObject Player, Pig, Item;
    public readonly Health PlayerHealth, PigHealth;
    public readonly PigAIController PigAI;
    public readonly QuadrupedsMovement Movement;
    public readonly BirdSpawner Spawner;
    public readonly HeatMapVis2 HeatMap;
    public readonly BoolEvent RespawnTrigger = new BoolEvent();
    public readonly FloatVariable Stamina = new FloatVariable { Value = 50f }, MaxStamina = new FloatVariable { Value = 100f };
    public readonly BoolReference SeesInteractable = new BoolReference();
    public readonly HealthEvent EnemyHealthChanged = new HealthEvent();

    public World()
    {
        // Clear empties the scene, the pending invokes and the remembered contacts, but leaves
        // time, the frame count, the destroy queue and drawn meshes, so these carry over from one
        // World to the next.
        Engine.Clear();
        Box(new GameObject(), new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200), "Terrain");

        Player = Box(new GameObject(), new Vector3(0, 1, 0), new Vector3(1, 2, 1), "Player");
        Player.AddComponent<Rigidbody>();
        PlayerHealth = Player.AddComponent<Health>();
        Player.AddComponent<FalldamageController>();
        Player.AddComponent<Camera>();
        var spawn = Player.AddComponent<PlayerSpawnScript>();
        spawn.PlayerRespawnPosition = new Vector3Variable();
        spawn.PlayerRespawnTrigger = RespawnTrigger;
        var stamina = Player.AddComponent<StaminaController>();
        stamina.PlayerCurrentStamina = Stamina;
        stamina.PlayerMaxStamina = MaxStamina;
        stamina.PlayerStaminaChanged = new FloatEvent();
        stamina.fps = Player.AddComponent<FirstPersonAIO>();
        var interaktor = Player.AddComponent<Interaktor>();
        interaktor.seesInteractable = SeesInteractable;
        // GetMask sets bit n for layer n: Enemy is layer 4, giving 16, and Interactable is layer
        // 3, giving 8.
        interaktor.EnemyLayer = LayerMask.GetMask("Enemy");
        interaktor.interactableLayer = LayerMask.GetMask("Interactable");
        interaktor.EnemyHealthChanged = EnemyHealthChanged;

        Item = Box(new GameObject(), new Vector3(0, 1, 2), Vector3.one * 0.5f, "Interactable");
        Item.AddComponent<Rigidbody>().isKinematic = true;
        Item.AddComponent<Item>();

        // PigAIController comes before Health, so it reads the health from before each hit.
        Pig = Box(new GameObject(), new Vector3(0, 0.5f, -2), Vector3.one, "Enemy");
        var pigBody = Pig.AddComponent<Rigidbody>();
        pigBody.mass = 20f;
        // With drag 5, each 0.02 s physics step keeps 90% of the velocity (1 - 5 * 0.02).
        pigBody.drag = 5f;
        Movement = Pig.AddComponent<QuadrupedsMovement>();
        Movement.rb = pigBody;
        PigAI = Pig.AddComponent<PigAIController>();
        PigHealth = Pig.AddComponent<Health>();
        Wire(PigAI, "health", PigHealth);
        Wire(PigAI, "movement", Movement);
        Wire(PigAI, "animator", Pig.AddComponent<Animator>());
        Wire(PigAI, "PigDamage", new FloatReference { Value = 15f });

        // A prefab object stays out of the scene, so the template never updates, collides or gets
        // Awake; it only serves the spawner as its prefab.
        var bird = Box(new GameObject(prefab: true), Vector3.zero, Vector3.one * 0.5f, "Default");
        var sensor = bird.AddComponent<BoxCollider>();
        sensor.size = Vector3.one * 6f;
        // Box already added a solid 0.5 box, which the physics uses as the body because it takes
        // the first non-trigger box; this second 6-unit box is a trigger reaching 3 units out.
        sensor.isTrigger = true;
        var birdAI = bird.AddComponent<BirdAIController>();
        // Instantiate copies only public or SerializeField fields, and a copied reference to one
        // of the template's own components is pointed at the copy's matching component.
        Wire(birdAI, "sensorTrigger", sensor);
        Wire(birdAI, "animator", bird.AddComponent<Animator>());
        Wire(birdAI, "rigidbody", bird.AddComponent<Rigidbody>());
        Wire(birdAI, "FlyingSpeed", 1f);
        var spawner = new GameObject();
        spawner.transform.position = new Vector3(20, 0.25f, 0);
        Spawner = spawner.AddComponent<BirdSpawner>();
        Spawner.prefab = bird;

        HeatMap = new GameObject().AddComponent<HeatMapVis2>();
        HeatMap.Mesh = new Mesh();
        HeatMap.Material = new Material();
    }

    public static object Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    /// <summary>
    /// Only fields declared on the runtime type are found, since GetField with NonPublic misses
    /// private fields of base classes; a name that is not found leaves GetField null and throws
    /// NullReferenceException.
    /// </summary>
    static void Wire(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static GameObject Box(GameObject gameObject, Vector3 position, Vector3 size, string layer)
    {
        gameObject.transform.position = position;
        gameObject.layer = LayerMask.NameToLayer(layer);
        gameObject.AddComponent<BoxCollider>().size = size;
        return gameObject;
    }
}
