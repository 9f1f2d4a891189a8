// One test a job of shared/JOBS.md through the example's scene, then the branches the jobs rest on.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new JobTests for every test, so the constructor below resets the scene each time;
/// tests share the static Host state and the console, which is why the assembly turns off parallel
/// test runs.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Captures everything written to the console so tests can search it for lines such as "clip
    /// hit at" or "attacking player".
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        System.Console.SetOut(output);
        // Host.levels is static and outlives each test instance, so the level builder is
        // registered only once instead of piling up duplicates.
        if (Host.levels.Count == 0) Host.levels.Add(Example.Build);
        // The Exit test sets quit; clearing it keeps that flag from leaking into later tests.
        Host.quit = false;
        Host.Load(0);
        Step("2 mouse=400,300"); // the monster spawned in the first frame starts in the second
    }

    /// <summary>
    /// Step lines are written as an optional leading count followed by input tokens, such as "10
    /// h=1" or "rmb esc"; a line without a count is one step.
    /// </summary>
    static void Step(string line) => Example.Step(line);
    /// <summary>
    /// Returns the first object with that exact name, or null when there is none, which PlayerDeath
    /// relies on to see the corpse gone.
    /// </summary>
    static GameObject Find(string name) => Host.objects.Find(o => o.name == name);
    static int Count(string name) => Host.objects.FindAll(o => o.name == name).Count;
    static Transform Player => Example.player.transform;
    /// <summary>
    /// Throws if the monster is dead and not yet respawned, so tests fetch it before damaging it.
    /// </summary>
    static MonsterDamage Monster => Find("monster(Clone)").GetComponent<MonsterDamage>();

    // Picks up the weapon lying near the player (4, .5, 0) and throws it toward the right of the screen.
    static GameObject Throw()
    {
        // Holds lmb on screen point 538,300, which is where the weapon at (4, .5, 0) sits, and
        // then gives it 10 steps to reach the weapon wheel, matching the timing PickUp checks.
        Step("6 lmb mouse=538,300");
        Step("10");
        // Read before throwing, because the throw empties the player's weapon list.
        GameObject weapon = Example.player.weapons[0];
        Step("rmb mouse=700,300");
        Step("1");
        return weapon;
    }

    /// <summary>
    /// Puts a fresh copy of the spawner's weapon prefab on the spot Throw grabs from, so a test can
    /// throw a second time after the first weapon is destroyed.
    /// </summary>
    static void Lay() => Object.Instantiate(Find("weapon spawner").GetComponent<RespawnWeapons>().weapon, new Vector3(4, .5f, 0), Quaternion.identity);

    /// <summary>
    /// The range is inclusive on both ends, for example expected .707 with the default tolerance
    /// accepts .706 to .708.
    /// </summary>
    static void Near(float expected, float actual, float within = .001f) => Assert.InRange(actual, expected - within, expected + within);

    [Fact]
    public void Move()
    {
        Step("10 h=1");
        Assert.True(Player.position.x > .5f);
        Assert.True(Example.player.rigidbody.velocity.x > 0);
        // A Unity quaternion's y component for a turn about the y axis is sin(angle/2), so .707 is
        // a 90 degree turn.
        Near(.707f, Player.rotation.y); // faces +x
        // Knocked from a point one unit to the player's -x side, so the push goes toward +x and
        // outlasts the opposite input.
        Example.playerDamage.knockback(5, Player.position + new Vector3(-1, 0, 0));
        Step("h=-1");
        Assert.True(Example.player.rigidbody.velocity.x > 1); // no input while ragdolled
    }

    [Fact]
    public void Camera()
    {
        CameraController cam = Example.cam;
        Step("12 h=1 scroll=1");
        Assert.Equal(5, cam.height.y); // stepped down to minZoom and no further
        // The camera sits exactly at the player plus its height offset, with no lag after 12
        // steps.
        Assert.Equal(Player.position + cam.height, cam.transform.position);
        Assert.Equal(5, cam.listener.transform.localPosition.z);
        Step("scroll=-1");
        Assert.Equal(6, cam.height.y);
        Vector3 at = cam.transform.position;
        // After the player dies, the camera should ignore further scrolling and stay where it was.
        Example.playerDamage.damage(100);
        Step("1");
        Step("scroll=-1");
        Assert.Equal(6, cam.height.y);
        Assert.Equal(at, cam.transform.position);
    }

    [Fact]
    public void CatchUp()
    {
        Step("10 h=1 v=-1");
        // After 10 steps the follower sits exactly at the fixed offset from the player rather than
        // still trailing it.
        Assert.Equal(Player.position + new Vector3(0, 2, -3), Example.follower.transform.position);
    }

    [Fact]
    public void MouseFollow()
    {
        Step("mouse=700,450");
        // Measured from the camera, so the check holds wherever the camera has moved.
        Vector3 offset = Example.cursor.transform.position - Example.cam.transform.position;
        Near(11.547f, offset.x);
        Near(-20, offset.y);
        Near(5.774f, offset.z);
    }

    [Fact]
    public void PickUp()
    {
        GameObject weapon = Find("weapon(Clone)");
        PickUpWeapon pick = weapon.GetComponent<PickUpWeapon>();
        weapon.transform.position = new Vector3(6, .5f, 0); // out of grabRange
        // At x = 6 the weapon is out of reach, so three grab steps must leave toughness at its
        // starting 5 and start no rumble.
        Step("3 lmb mouse=608,300");
        Assert.Equal(5, pick.toughness);
        Assert.False(Example.rumble.isPlaying);
        weapon.transform.position = new Vector3(4, .5f, 0);
        Step("3 lmb mouse=538,300");
        // Three grab steps in range take toughness from 5 to 2, one per step.
        Assert.Equal(2, pick.toughness);
        Assert.True(Example.rumble.isPlaying);
        Assert.Equal(PlayerController.soundVolume, Example.rumble.volume);
        Step("2 lmb mouse=538,300");
        // After two more steps the weapon has broken loose and is rising but is not yet on the
        // wheel; 10 further steps attach it.
        Assert.True(weapon.transform.position.y > 1.3f); // lifted by height
        Assert.Empty(Example.player.weapons);
        Step("10");
        Assert.Same(weapon, Example.player.weapons[0]);
        Assert.Same(Example.player.weaponWheel.transform, weapon.transform.parent);
        Near(.9f, Example.rumble.volume, .011f);
        // A hundred idle steps are enough for the rumble sound to end.
        Step("100");
        Assert.False(Example.rumble.isPlaying);
    }

    [Fact]
    public void Orbit()
    {
        Lay();
        Find("weapon(Clone)").transform.position = new Vector3(-4, .5f, 0);
        // Screen x 262 and 538 lie 138 pixels on either side of 400, matching weapons laid at x =
        // -4 and x = 4.
        Step("6 lmb mouse=262,300");
        Step("6 lmb mouse=538,300");
        Step("60");
        Transform a = Example.player.weapons[0].transform, b = Example.player.weapons[1].transform;
        float r = Example.player.spinRadius;
        Assert.InRange(r, 3, 3.02f); // grown to maxSpinRadius
        Near(r, new Vector3(a.localPosition.x, 0, a.localPosition.z).magnitude);
        // With two weapons on the orbit, their local positions cancel, so they sit opposite each
        // other.
        Near(0, a.localPosition.x + b.localPosition.x); // evenly spaced
        Near(0, a.localPosition.z + b.localPosition.z);
        Near(.4f, a.position.y - Player.position.y);
        Step("rmb mouse=700,300");
        // Holding rmb shrinks the spin radius by .01 per step.
        Near(r - .01f, Example.player.spinRadius);
        Near(.707f, Player.rotation.y); // faces the mouse
        // After 300 more steps of shrinking, the radius stops at a floor of about 1 instead of
        // going negative.
        Step("300 rmb mouse=700,300");
        Assert.InRange(Example.player.spinRadius, .99f, 1);
    }

    [Fact]
    public void Throw_AndEscapeWhileAimingCancelsIt()
    {
        Step("6 lmb mouse=538,300");
        Step("10");
        Step("5 rmb mouse=700,300");
        // Esc while aiming cancels the throw and leaves the menu closed, as the checks below show.
        Step("rmb esc");
        Step("1");
        Assert.Single(Example.player.weapons);
        Assert.True(Example.menuPanel.transform.position.x < -1);
        GameObject weapon = Throw();
        Assert.Empty(Example.player.weapons);
        Assert.Null(weapon.transform.parent);
        Assert.Equal("Projectile", weapon.tag);
        Assert.True(weapon.collider.isTrigger && weapon.collider.enabled && weapon.rigidbody.useGravity);
        // Depth 10 turns the screen aim point into a world point; the direction check compares
        // unit vectors, so only direction matters.
        Vector3 aim = Example.player.cam.ScreenToWorldPoint(new Vector3(700, 300, 10)) - weapon.transform.position;
        Vector3 velocity = weapon.rigidbody.velocity;
        Near(20 / (Example.player.spinRadius - .02f), velocity.magnitude);
        Near(0, (aim / aim.magnitude - velocity / velocity.magnitude).magnitude);
    }

    [Fact]
    public void Hits()
    {
        Step("sound=0.3");
        GameObject weapon = Throw();
        MonsterDamage monster = Monster;
        weapon.transform.position = monster.transform.position;
        Step("1");
        // Destroyed Unity objects compare false, so this checks that the weapon was consumed by
        // the hit.
        Assert.False(weapon);
        // From a full 2, as Damage shows, the hit leaves 1.
        Assert.Equal(1, monster.hitpoints); // by the weapon's mass
        Assert.True(monster.ragdoll && monster.rigidbody.velocity.x > 0); // away from the player
        Assert.Contains("clip hit at", output.ToString());
        Assert.Contains("volume 0.3", output.ToString());
        Lay();
        weapon = Throw();
        // At y .3 and z -5 the projectile is placed at ground level away from any body.
        weapon.transform.position = new Vector3(0, .3f, -5);
        Step("1");
        Assert.False(weapon);
        Assert.Contains("clip hit ground", output.ToString());
        Assert.Equal(2, Count("dust cloud(Clone)"));
        Lay();
        weapon = Throw();
        GameObject guard = Find("guard(Clone)");
        // Raised .6 above the guard's position; one hit is enough to remove a guard.
        weapon.transform.position = guard.transform.position + new Vector3(0, .6f, 0);
        Step("1");
        Assert.False(guard);
    }

    [Fact]
    public void ProjectilePassesThePlayerAndOtherProjectiles()
    {
        GameObject weapon = Throw();
        Lay();
        GameObject other = Find("weapon(Clone)");
        other.tag = "Projectile";
        other.collider.isTrigger = true;
        weapon.transform.position = other.transform.position;
        Step("1");
        weapon.transform.position = Player.position;
        Step("1");
        // Neither the other projectile nor the player was hit, so all three objects still exist.
        Assert.True(weapon && other && Example.player);
        Assert.Equal(100, Example.playerDamage.hitpoints);
    }

    [Fact]
    public void Damage()
    {
        MonsterDamage monster = Monster;
        // The monster starts at 2 hitpoints, and 2 - 1.5 leaves .5.
        monster.damage(1.5f);
        Assert.Equal(.5f, monster.hitpoints);
        monster.knockback(5, monster.transform.position + new Vector3(1, 0, 1)); // toward -x and -z
        Step("1");
        Assert.True(monster.ragdoll);
        Assert.False(monster.rigidbody.isKinematic);
        Assert.True(monster.rigidbody.velocity.x < -1 && monster.rigidbody.velocity.z < -1);
        // After 60 steps the ragdoll has ended and the body is kinematic again, so the last .5 of
        // damage can finish it.
        Step("60");
        Assert.False(monster.ragdoll);
        Assert.True(monster.rigidbody.isKinematic);
        monster.damage(.5f);
        Step("1");
        Assert.False(monster);
    }

    [Fact]
    public void MonsterAI()
    {
        Transform monster = Find("monster(Clone)").transform;
        float x = monster.position.x;
        Step("1");
        // The monster stands on the player's +x side and moves .05 toward -x in one step.
        Near(x - .05f, monster.position.x);
        Near(-.707f, monster.rotation.y); // faces the player
        monster.position = Player.position + new Vector3(1, 0, 0);
        Step("1");
        Assert.Contains("monster(Clone) attacking player", output.ToString());
        // One attack costs 10 hitpoints and ragdolls the player.
        Assert.Equal(90, Example.playerDamage.hitpoints);
        Assert.True(Example.playerDamage.ragdoll);
        Step("20");
        Assert.Equal(90, Example.playerDamage.hitpoints); // not before attackTime
        Step("40");
        // No second hit after 20 more steps, but one after 40 more, so the attack interval ends
        // somewhere between 21 and 61 steps after the first hit.
        Assert.Equal(80, Example.playerDamage.hitpoints);
    }

    [Fact]
    public void MonsterDeath_BloodOnlyWhenToggledOn()
    {
        MonsterDamage monster = Monster;
        Vector3 at = monster.transform.position;
        monster.damage(2);
        Step("1");
        Assert.False(monster);
        Assert.Equal(1, Count("blood(Clone)"));
        // Corpses and minions are placed .2 above the monster's death spot, and minions land
        // within 2 units of it.
        Near(.2f, Find("corpse(Clone)").transform.position.y);
        var minions = Host.objects.FindAll(o => o.name == "minion(Clone)");
        Assert.Equal(2, minions.Count);
        foreach (GameObject minion in minions)
            Assert.True(Vector3.Distance(minion.transform.position, at + new Vector3(0, .2f, 0)) <= 2);
        Step("blood=off");
        minions[0].GetComponent<MonsterDamage>().damage(1);
        Step("1");
        // With blood off, a second death still leaves a corpse but adds no blood.
        Assert.Equal(1, Count("blood(Clone)"));
        Assert.Equal(2, Count("corpse(Clone)"));
    }

    [Fact]
    public void MonsterSpawn()
    {
        Vector3 scale = Find("monster(Clone)").transform.localScale;
        // Spawned monsters get a random x and y scale between .8 and 1.2, while z stays 1.
        Assert.InRange(scale.x, .8f, 1.2f);
        Assert.InRange(scale.y, .8f, 1.2f);
        Assert.Equal(1, scale.z);
        Monster.damage(2);
        Step("140");
        Assert.Equal(0, Count("monster(Clone)"));
        Step("20"); // respawnTime 3 s is 150 frames
        // The monster reappears between 141 and 160 steps after its death.
        Assert.Equal(1, Count("monster(Clone)"));
    }

    [Fact]
    public void GuardSpawn()
    {
        var guards = Host.objects.FindAll(o => o.name == "guard(Clone)");
        Assert.Equal(3, guards.Count); // 2 buildings x 1.5, rounded up
        foreach (GameObject guard in guards)
        {
            Near(.2f, guard.transform.position.y);
            // Guards spawn .2 above ground within 3 units of (-10, .2, 10).
            Assert.True(Vector3.Distance(guard.transform.position, new Vector3(-10, .2f, 10)) <= 3);
        }
        Object.Destroy(guards[0]);
        // Six hundred steps are enough to bring the guard count back to 3.
        Step("600");
        Assert.Equal(3, Count("guard(Clone)"));
    }

    [Fact]
    public void RespawnWeapons_NotWhereAColliderStands()
    {
        // A collider standing at (5, 1, -5) should keep a weapon from spawning at x = 5, while the
        // spot at x = -5 still gets one.
        new GameObject("crate").AddComponent<Collider>().transform.position = new Vector3(5, 1, -5);
        Step("600");
        Assert.Empty(Host.objects.FindAll(o => o.name == "weapon(Clone)" && o.transform.position.x == 5));
        Assert.Single(Host.objects.FindAll(o => o.name == "weapon(Clone)" && o.transform.position.x == -5));
    }

    [Fact]
    public void PlayerDeath_RestartOnlyAfter()
    {
        PlayerController alive = Example.player;
        // R does nothing while the player is alive.
        Step("r");
        Assert.Same(alive, Example.player);
        Vector3 at = Player.position;
        Example.playerDamage.damage(100);
        Step("1");
        Assert.False(alive);
        GameObject corpse = Find("player corpse(Clone)");
        Assert.Equal(at, corpse.transform.position);
        Assert.Equal(2, corpse.transform.childCount);
        // The death leaves a dust object at x = -1.
        Assert.NotNull(Host.objects.Find(o => o.name == "dust(Clone)" && o.transform.position.x == -1));
        Assert.Equal("Press R to Restart", Example.restartText.text);
        Step("r");
        Assert.True(Example.player);
        Assert.Equal(100, Example.playerDamage.hitpoints);
        Assert.Null(Find("player corpse(Clone)"));
        Assert.Equal("", Example.restartText.text);
    }

    [Fact]
    public void HealthBar()
    {
        Example.playerDamage.damage(25);
        Step("1");
        // Each hitpoint adds .00192 to the bar's width, so 75 hitpoints gives .144.
        Near(.00192f * 75, Example.healthBar.transform.localScale.x);
    }

    [Fact]
    public void Pause_StopsMonstersProjectilesAndTimers()
    {
        Assert.True(Example.menuPanel.transform.position.x < -1);
        GameObject weapon = Throw();
        Monster.damage(2);
        Step("1");
        Step("esc");
        Assert.True(Example.menuPanel.transform.position.x >= -1);
        // Opening the menu sets the time scale to 0, so Time.time, projectiles, minions and the
        // monster respawn all stand still over the next 200 steps.
        Assert.Equal(0, Time.timeScale);
        float time = Time.time;
        Vector3 projectile = weapon.transform.position, minion = Find("minion(Clone)").transform.position;
        Step("200 h=1");
        Assert.Equal(time, Time.time);
        Assert.Equal(projectile, weapon.transform.position);
        Assert.Equal(minion, Find("minion(Clone)").transform.position);
        Assert.Equal(0, Count("monster(Clone)"));
        Step("esc");
        Assert.True(Example.menuPanel.transform.position.x < -1);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Exit()
    {
        Step("exit");
        // The "exit" input only sets Host.quit for the test to read.
        Assert.True(Host.quit);
    }

    [Fact]
    public void Music()
    {
        Step("music=0.4");
        Near(.4f, Example.music.volume);
    }

    [Fact]
    public void Sound()
    {
        Step("sound=0.3");
        Near(.3f, Example.sound.volume);
        Step("lmb mouse=538,300");
        // The sound setting also sets the volume of the grab rumble.
        Near(.3f, Example.rumble.volume);
    }
}
