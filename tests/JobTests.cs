/*
 * Checks the scene World builds with xUnit, which creates the class once per test, so each test
 * gets a fresh World at full health and starting positions. Tests count frames, 0.02 s each by
 * default so 50 frames make a second, act through ExecuteEvents, SendMessage and field writes,
 * then check positions, health, animator parameters and private AI state. The engine, input and
 * drawn meshes are static, so tests must not run in parallel, and time keeps counting across
 * tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using _Game.Scripts;
using _Game.Scripts.Combat;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scene the example builds, run through the stand-in engine's frames and events.
public class JobTests
{
    readonly World world = new World();

    static void Run(int frames, float step = 0.02f)
    {
        for (int i = 0; i < frames; i++) Engine.Frame(step);
    }

    void HitPig() => ExecuteEvents.Execute<ILiving>(world.Pig, null, (living, data) => living.ApplyDamage(20f, world.PlayerHealth));

    /// <summary>
    /// 760 frames is 15.2 s, just past the first bird's 15 s; the visitor then stands 2 units on
    /// the bird's -x side, inside the 6-unit sensor, for 100 frames, which is 2 s.
    /// </summary>
    GameObject SpawnBirdAndWalkUp(GameObject visitor, float height)
    {
        Run(760);
        var bird = world.Spawner.alive;
        visitor.transform.position = bird.transform.position + new Vector3(-2, height, 0);
        Run(100);
        return bird;
    }

    static string PointsFile(params string[] lines)
    {
        var path = Path.GetTempFileName();
        File.WriteAllLines(path, lines);
        return path;
    }

    [Fact]
    public void RespawnPutsThePlayerAboveItsStartWithUpwardVelocity()
    {
        Run(1);
        world.Player.transform.position = new Vector3(7, 1, 3);
        world.RespawnTrigger.Raise(true);
        Assert.Equal(new Vector3(0, 2, 0), world.Player.transform.position);
        Assert.Equal(new Vector3(0, 2, 0), world.Player.GetComponent<Rigidbody>().velocity);
    }

    /// <summary>
    /// The collision goes straight to the player, with relativeVelocity the negated fall speed; a
    /// 20 unit/s landing on Terrain costs 40, while 9 unit/s or a layer other than Terrain costs
    /// nothing.
    /// </summary>
    [Theory]
    [InlineData(-20f, "Terrain", 60f)]
    [InlineData(-9f, "Terrain", 100f)]
    [InlineData(-20f, "Default", 100f)]
    public void OnlyALandingOnTerrainAt10UnitsPerSecondOrFasterHurts(float velocityY, string layer, float health)
    {
        var ground = new GameObject { layer = LayerMask.NameToLayer(layer) }.AddComponent<BoxCollider>();
        world.Player.SendMessage("OnCollisionEnter", new Collision { collider = ground, relativeVelocity = new Vector3(0, -velocityY, 0) });
        Assert.Equal(health, world.PlayerHealth.healthAmount, 3);
    }

    /// <summary>
    /// 150 frames is 3 s, enough to fall from 30 and settle; the physics records relative velocity
    /// before it stops the body, so the damage follows the speed at impact.
    /// </summary>
    [Fact]
    public void AFallOntoTheTerrainHurtsByTheSpeedBeforeTheImpact()
    {
        world.Player.transform.position = new Vector3(0, 30, 0);
        Run(150);
        Assert.Equal(42.7f, world.PlayerHealth.healthAmount, 1);
    }

    /// <summary>
    /// One 0.1 s frame raises 50 to 51, a gain of 10 per second; after setting 250, the
    /// controller's fields read 100 and the shared value 101, so the value is capped at the maximum
    /// before the gain is added.
    /// </summary>
    [Fact]
    public void StaminaIsClampedPushedIntoTheControllerAndRegeneratedPerSecond()
    {
        Run(1, 0.1f);
        Assert.Equal(51f, world.Stamina.Value, 3);
        world.Stamina.Value = 250f;
        Run(1, 0.1f);
        var controller = world.Player.GetComponent<FirstPersonAIO>();
        Assert.Equal((100f, 100f), (controller.staminaLevel, controller.staminaInternal));
        Assert.Equal(101f, world.Stamina.Value, 3);
    }

    [Fact]
    public void ABirdAppearsAtTheSpawnerAfter15Seconds()
    {
        Run(740);
        Assert.True(world.Spawner.alive == null);
        Run(20);
        var position = world.Spawner.alive.transform.position;
        Assert.Equal((20f, 0f), (position.x, position.z));
    }

    /// <summary>
    /// At x 12 the camera is 8 units from the spawner at x 20, so 20 s pass with no bird; once it
    /// is moved back 20 units away, the overdue bird appears in the very next frame.
    /// </summary>
    [Fact]
    public void TheSpawnerWaitsWhileTheCameraIsWithin10Units()
    {
        world.Player.transform.position = new Vector3(12, 1, 0);
        Run(1000);
        Assert.True(world.Spawner.alive == null);
        world.Player.transform.position = new Vector3(0, 1, 0);
        Run(1);
        Assert.True(world.Spawner.alive != null);
    }

    [Fact]
    public void ABirdFleesFromThePlayerAndIsGoneAfter15Seconds()
    {
        var bird = SpawnBirdAndWalkUp(world.Player, 0.75f);
        Assert.True(bird.transform.forward.x > 0.99f);
        Assert.True(bird.transform.position.x > 21f && bird.transform.position.y > 1f);
        Assert.Equal(10f, bird.GetComponent<Rigidbody>().drag);
        Assert.Equal(true, bird.GetComponent<Animator>().parameters[Animator.StringToHash("InAir")]);
        Run(660);
        Assert.True(bird == null && world.Spawner.alive == null);
    }

    /// <summary>
    /// The pig has a Rigidbody but is on the Enemy layer, so the bird never takes off; 700 more
    /// frames carry its life past 15 s and it is still there, so only a bird that has flown is
    /// removed.
    /// </summary>
    [Fact]
    public void ABirdIgnoresARigidbodyNotOnThePlayerLayer()
    {
        var bird = SpawnBirdAndWalkUp(world.Pig, 0.25f);
        Run(700);
        Assert.True(bird != null);
        Assert.Equal(0f, bird.GetComponent<Rigidbody>().drag);
    }

    [Fact]
    public void AHitTurnsThePigOnItsAttackerAndItsBiteHurtsThePlayer()
    {
        HitPig();
        Run(1);
        Assert.Equal(80f, world.PigHealth.healthAmount);
        Assert.True(world.Movement.running);
        Assert.Equal((0f, 0f), (world.Movement.inputXY.x, world.Movement.inputXY.y));
        world.Pig.SendMessage("OnDoDamage");
        Assert.Equal(85f, world.PlayerHealth.healthAmount);
    }

    /// <summary>
    /// Thirty units is past the 20-unit limit, so one frame returns the pig to Idle; the second hit
    /// switches it to Run with no frame in between, judged on the 10 left before that hit.
    /// </summary>
    [Fact]
    public void ThePigGivesUpBeyond20UnitsAndRunsAtHealth10OrLess()
    {
        HitPig();
        Run(1);
        world.Player.transform.position = new Vector3(0, 1, 30);
        Run(1);
        Assert.Equal("Idle", World.Field(world.PigAI, "currentAIState").ToString());
        world.PigHealth.healthAmount = 10f;
        HitPig();
        Assert.Equal("Run", World.Field(world.PigAI, "currentAIState").ToString());
    }

    /// <summary>
    /// With the AI off, inputXY acts as an x, z target: (10, -2) lies straight along +x from the
    /// pig at x 0, z -2, so within 1 s it moves and turns that way. Disabling the movement runs
    /// OnDisable, which makes the body kinematic.
    /// </summary>
    [Fact]
    public void AQuadrupedIsPushedTowardItsTargetAndFreezesWhenDisabled()
    {
        world.PigAI.enabled = false;
        world.Movement.inputXY = new Vector2(10, -2);
        Run(50);
        Assert.True(world.Pig.transform.position.x > 0.5f);
        Assert.True(world.Pig.transform.forward.x > 0.99f);
        world.Movement.enabled = false;
        Assert.True(world.Movement.rb.isKinematic);
    }

    [Fact]
    public void InteractPicksUpTheItemInViewAndSeeingNothingClearsSeesInteractable()
    {
        Manager.Input.Controlls.Interact.Press();
        Run(1);
        Assert.True(world.SeesInteractable.Value);
        Assert.True(world.Item == null);
        Run(1);
        Assert.False(world.SeesInteractable.Value);
    }

    /// <summary>
    /// Turning to +x, away from the pig, keeps its health shown; only at z 10, about 12 units from
    /// the pig, does null arrive.
    /// </summary>
    [Fact]
    public void AnEnemyInViewShowsItsHealthUntilThePlayerIsMoreThan5UnitsAway()
    {
        var shown = new List<Health>();
        world.EnemyHealthChanged.OnEvent += shown.Add;
        world.Player.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1), Vector3.up);
        Run(1);
        Assert.Same(world.PigHealth, shown.Last());
        world.Player.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0), Vector3.up);
        Run(1);
        Assert.Same(world.PigHealth, shown.Last());
        world.Player.transform.position = new Vector3(0, 1, 10);
        Run(1);
        Assert.Null(shown.Last());
    }

    [Fact]
    public void TheHeatMapDrawsEachPointOfItsFile()
    {
        world.HeatMap.Path = PointsFile("header", "t=0 (1,2,3)", "t=1 (-4.5,0,6)");
        world.HeatMap.gameObject.SendMessage("OnValidate");
        Run(1);
        Assert.Equal(new[] { new Vector3(1, 2, 3), new Vector3(-4.5f, 0, 6) }, Graphics.drawn.Select(d => d.position));
    }

    /// <summary>
    /// OnValidate's IndexOutOfRangeException reaches the test unwrapped, because Component.Call
    /// invokes with DoNotWrapExceptions and SendMessage does not catch it.
    /// </summary>
    [Fact]
    public void TheHeatMapLoadsNoPointsWithoutAPathAndThrowsOnAMalformedLine()
    {
        Run(1);
        Assert.Empty(Graphics.drawn);
        world.HeatMap.Path = PointsFile("header", "t=0 (1,2)");
        Assert.Throws<IndexOutOfRangeException>(() => world.HeatMap.gameObject.SendMessage("OnValidate"));
    }
}
