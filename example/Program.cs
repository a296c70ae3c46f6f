/*
 * Runs the scene World builds, section after section, printing what each game system does with it:
 * the item pickup, the enemy health display, fall damage and respawn, stamina, the pig, the birds,
 * the heat map and quest data. Every section shares the one World and engine, so each starts from
 * the positions, health and time the earlier ones left. Only Engine.Frame advances time; events
 * raised and messages sent between frames run inside the call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using _Game.Scripts;
using _Game.Scripts.Combat;
using _Game.Scripts.Quests;
using UnityAtoms;
using UnityEngine;
using UnityEngine.EventSystems;

// Plays the host: runs frames of the scene that World builds and delivers the host's events.
var world = new World();
// Runs whole frames until the seconds have passed; the 1e-4 margin stops float drift from adding a
// frame, so Run(1f) at 0.02 s is 50 frames.
void Run(float seconds, float step = 0.02f)
{
    for (var t = 0f; t < seconds - 1e-4f; t += step) Engine.Frame(step);
}
// Reads an animator parameter by its hashed name, 0 if it was never set; Convert.ToSingle turns a
// stored true into 1 and a float into itself.
float Parameter(GameObject gameObject, string name) =>
    Convert.ToSingle(gameObject.GetComponent<Animator>().parameters.GetValueOrDefault(Animator.StringToHash(name), 0f));

Console.WriteLine("Interaction: Interact pressed while looking at the item");
// The press counts as triggered only while Time.frameCount is unchanged, so the Frame right after
// it is the one that sees it.
Manager.Input.Controlls.Interact.Press();
Engine.Frame(0.02f);
Console.WriteLine($"  seesInteractable {world.SeesInteractable.Value}, item gone {world.Item == null}");
Health shown = null;
world.EnemyHealthChanged.OnEvent += health =>
{
    if (health != shown) Console.WriteLine($"  EnemyHealthChanged: {(health == null ? "null" : $"health {health.healthAmount}")}");
    shown = health;
};
// Facing -z brings the pig, 2 units behind the start, into view; at z 10, about 12 units from it,
// its health display is cleared.
world.Player.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1), Vector3.up);
Engine.Frame(0.02f);
world.Player.transform.position = new Vector3(0, 1, 10);
Engine.Frame(0.02f);

Console.WriteLine("Respawn and fall damage: the player is dropped onto the ground from 30 units");
world.Player.transform.rotation = Quaternion.identity;
world.Player.transform.position = new Vector3(0, 30, 0);
// The player comes to rest with its centre at 1 on the ground's top at 0; the same 3 s fall in the
// tests leaves health 42.7.
Run(3f);
Console.WriteLine($"  landed at {world.Player.transform.position}, health {world.PlayerHealth.healthAmount}");
world.RespawnTrigger.Raise(true);
Console.WriteLine($"  respawned at {world.Player.transform.position}, velocity {world.Player.GetComponent<Rigidbody>().velocity}");
Run(2f);

Console.WriteLine($"Stamina after 5 s of frames: {world.Stamina.Value:F1} of {world.MaxStamina.Value}");

Console.WriteLine("Pig and its movement: the pig idles, walks and eats");
for (var second = 1; second <= 8; second++)
{
    Run(1f);
    Console.WriteLine($"  {second} s: {World.Field(world.PigAI, "currentAIState")} at {world.Pig.transform.position}, Speed {Parameter(world.Pig, "Speed")}, Eat {Parameter(world.Pig, "Eat")}");
}
Console.WriteLine("  the player hits the pig for 20");
world.Player.transform.position = world.Pig.transform.position + new Vector3(0, 0.5f, 6);
ExecuteEvents.Execute<ILiving>(world.Pig, null, (living, data) => living.ApplyDamage(20f, world.PlayerHealth));
Run(3f);
Console.WriteLine($"  pig health {world.PigHealth.healthAmount}, at {world.Pig.transform.position} chasing the player at {world.Player.transform.position}, Attack {Parameter(world.Pig, "Attack")}");
world.Pig.SendMessage("OnDoDamage");
Console.WriteLine($"  the bite's animation event: player health {world.PlayerHealth.healthAmount}");

Console.WriteLine("Bird spawning and the bird");
world.Player.transform.position = new Vector3(0, 1, 0);
// A bird comes once the spawner's 15 s wait is over and the camera on the player is at least 10
// units away; the spawner is 20 units from here.
Run(16f);
var bird = world.Spawner.alive;
Console.WriteLine($"  a bird appeared at {bird.transform.position}");
// Two units to the bird's -x side is inside its 6-unit trigger box, so the bird takes off along
// +x, away from the player.
world.Player.transform.position = bird.transform.position + new Vector3(-2, 0.75f, 0);
Run(2f);
Console.WriteLine($"  the player walked up: the bird flies to {bird.transform.position}, facing {bird.transform.forward}, InAir {Parameter(bird, "InAir") != 0}");
world.Player.transform.position = new Vector3(0, 1, 0);
Run(14f);
Console.WriteLine($"  after 15 s the bird is gone: {bird == null}");
Run(16f);
Console.WriteLine($"  another bird appeared: {world.Spawner.alive != null && world.Spawner.alive != bird}");

Console.WriteLine($"Heat map: with no path, {Graphics.drawn.Count} points drawn");
world.HeatMap.Path = Path.Combine(AppContext.BaseDirectory, "heatmap.txt");
// Setting Path alone loads nothing; OnValidate reads the file, and the next frame draws one mesh
// per point.
world.HeatMap.gameObject.SendMessage("OnValidate");
Engine.Frame(0.02f);
foreach (var drawn in Graphics.drawn) Console.WriteLine($"  drawn at {drawn.position}");

var quest = new QuestData { CurrentQuestState = new IntVariable { Value = 1 }, QuestStates = new[] { 0, 1 }, DeveloperNotices = new[] { "start", "found the pig" } };
Console.WriteLine($"Quest data: state {quest.CurrentQuestState.Value}, notice \"{quest.DeveloperNotices[quest.CurrentQuestState.Value]}\"");
