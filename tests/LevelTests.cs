// Tests through the level as the example builds it and runs it on keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for each test, so each test gets its own Level and its own lists.
/// The assembly attribute runs the tests one at a time because Host, Time.timeScale and
/// Physics2D.contacts are static and shared by all of them.
/// </summary>
public class LevelTests
{
    readonly Level level = new Level();
    /// <summary>
    /// Each entry pairs a spawned object with Host.frame at the moment it appeared, so the shooter
    /// test can count the frames between two shots.
    /// </summary>
    readonly List<(GameObject made, int frame)> made = new List<(GameObject, int)>();
    readonly List<string> gone = new List<string>();

    public LevelTests()
    {
        // Assigning with = replaces whatever handler an earlier test instance hooked, so only this
        // instance's lists receive the events.
        Host.spawned = g => made.Add((g, Host.frame));
        Host.destroyed = g => gone.Add(g.name);
    }

    void Run(string commands)
    {
        // Commands are split on semicolons and trimmed. If level.Do rejects one, the assertion
        // fails with that command as its message.
        foreach (var command in commands.Split(';')) Assert.True(level.Do(command.Trim()), command);
    }

    void Place(GameObject g, float x, float y) => g.transform.position = new Vector3(x, y, 0);

    Vector3 Pos => level.Slime.transform.position;

    // The host, the UI and the health.

    [Fact]
    public void HealthKeysChangeHealthAndBarAndDeathStopsTime()
    {
        // Each T costs 2, so one press takes 20 to 18. The expected bar values match health
        // divided by ten, held at 1 above ten: 18 gives 1, 8 gives 0.8 and 2 gives 0.2.
        Run("wait 1; T");
        Assert.Equal((18f, 1f), (level.Health.healthAmount, level.Bar.fillAmount));
        // Six presses in all: 20 - 6 × 2 = 8.
        Run("wait 1; T; wait 1; T; wait 1; T; wait 1; T; wait 1; T");
        Assert.Equal((8f, 0.8f), (level.Health.healthAmount, level.Bar.fillAmount));
        Run("wait 1; H");
        Assert.Equal(10f, level.Health.healthAmount);
        // From 10, healing by 30 gives 20, so the test expects healing to stop at 20.
        level.Health.Heal(30);
        Assert.Equal(20f, level.Health.healthAmount);
        level.Health.healthAmount = 1;
        level.Health.Heal(-5);
        Assert.Equal((2f, 0.2f), (level.Health.healthAmount, level.Bar.fillAmount));
        // From 2, one more T reaches 0. The extra frame lets the death take effect, which shows
        // the panel and stops time while the body's last velocity still points down.
        Run("wait 1; T; wait 1");
        Assert.True(level.Health.isDead);
        Assert.True(level.Dead.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(level.Body.velocity.y < 0);
    }

    [Fact]
    public void TimerShowsMinutesAndSecondsAndStopsWithTime()
    {
        // At 60 frames a second, 130 frames is about 2.17 s, shown truncated as 00:02. With
        // timeScale at 0, another 120 frames leave it unchanged.
        Run("wait 130");
        Assert.Equal("00:02", level.Timer.text);
        Time.timeScale = 0;
        Run("wait 120");
        Assert.Equal("00:02", level.Timer.text);
    }

    [Fact]
    public void EscapePausesAndResumesAndResumeButtonResumes()
    {
        // The 30 frames check that the pause holds over time and is not undone by the frames that
        // follow.
        Run("wait 1; Escape; wait 30");
        Assert.True(level.Pause.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Run("Escape");
        Assert.False(level.Pause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // Escape pauses again, and then the Resume button alone must undo it.
        Run("Escape; click Resume");
        Assert.False(level.Pause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void MenuButtonsAskForTheirScenesAndExitQuits()
    {
        // Each button maps to the scene index it should request. The UI-prefixed buttons ask for
        // the same indices as their plain ones.
        var scenes = new Dictionary<string, int>
        {
            ["Start"] = 0, ["Login"] = 1, ["Play"] = 2, ["Game"] = 3, ["Guide"] = 4,
            ["UIStart"] = 0, ["UILogin"] = 1, ["UIPlay"] = 2, ["UIGame"] = 3,
        };
        foreach (var (button, scene) in scenes)
        {
            Run("click " + button);
            Assert.Equal(scene, Host.sceneAsked);
        }
        Assert.False(Host.quitAsked);
        Run("click Exit");
        Assert.True(Host.quitAsked);
    }

    [Fact]
    public void CameraClampsTheScreenPositionOrLogsWithoutAVirtualCamera()
    {
        // Console.Error is captured while a camera script with no virtual camera runs for a frame,
        // and then set back to a standard error writer.
        var error = new StringWriter();
        Console.SetError(error);
        new GameObject("Lone").AddComponent<CameraSC>();
        Run("wait 1");
        Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
        Assert.Equal((0.6f, 0.5f), (level.Framing.m_ScreenX, level.Framing.m_ScreenY));
        Assert.Contains("Cinemachine Virtual Camera component not found", error.ToString());
    }

    [Fact]
    public void FpsLabelShowsTheSmoothedFrameRate()
    {
        // The first reading is 600 and only settles at 60 after 200 more frames, so the label is
        // smoothed over frames rather than taken from the last one.
        Run("wait 1");
        Assert.Equal("FPS: 600", Host.labels.Single());
        Run("wait 200");
        Assert.Equal("FPS: 60", Host.labels.Single());
    }

    // Bodies, solid boxes and trigger messages.

    [Fact]
    public void RunSetsTheVelocityAndTheFacing()
    {
        // Holding D for 10 frames runs at 8 and faces right (scale 1). After A, releasing all keys
        // zeroes the speed, but the left facing stays.
        Run("D 10");
        Assert.Equal((8f, 1f), (level.Body.velocity.x, level.Slime.transform.localScale.x));
        Assert.True(Pos.x > 1);
        Run("A 2");
        Assert.Equal((-8f, -1f), (level.Body.velocity.x, level.Slime.transform.localScale.x));
        Run("wait 1");
        Assert.Equal((0f, -1f), (level.Body.velocity.x, level.Slime.transform.localScale.x));
    }

    [Fact]
    public void JumpsTwiceNotAThirdTimeAndLandsGroundedAgain()
    {
        // Two jumps five frames apart lift the slime above 3. A third press 30 frames later does
        // not turn its fall upward.
        Run("wait 1; Space; wait 5; Space; wait 15");
        Assert.True(Pos.y > 3);
        Run("wait 15; Space");
        Assert.True(level.Body.velocity.y < 0);
        Run("wait 60");
        // The third argument is the number of decimal places compared: the slime rests at 0.5
        // after landing.
        Assert.Equal(0.5f, Pos.y, 2);
        Run("Space");
        Assert.True(level.Body.velocity.y > 0);
        // Holding Space for 20 frames must reach above 5, higher than the two tapped jumps did.
        Run("wait 60; Space 20");
        Assert.True(Pos.y > 5);
    }

    [Fact]
    public void EnemyTouchCostsTwoBulletThreeAndEachKnocksTheSlimeDown()
    {
        var aim = level.AimBox.GetComponent<Collider2D>();
        // At x 23 the slime touches an enemy: health drops by 2, it is knocked down at -5, it
        // turns half transparent, and the aim box is switched off.
        Place(level.Slime, 23, 0.5f);
        Run("wait 1");
        Assert.Equal((18f, -5f, 0.5f), (level.Health.healthAmount, level.Body.velocity.y, level.Slime.GetComponent<SpriteRenderer>().color.a));
        Assert.False(aim.enabled);
        // While it is faded, a jump back into the enemy costs nothing more.
        Run("wait 1; Space; wait 10");
        Assert.Equal(18f, level.Health.healthAmount);
        Assert.Equal(0.5f, Pos.y, 2);
        // Away from the enemy, the aim box is back on after 20 frames.
        Place(level.Slime, 12, 0.5f);
        Run("wait 20");
        Assert.True(aim.enabled);
        // The launcher's bullet placed beside the slime costs 3 (18 to 15) and is destroyed.
        Place(level.Launcher, 11, 0.5f);
        Run("wait 10");
        Assert.Equal(15f, level.Health.healthAmount);
        Assert.Contains("LauncherBullet", gone);
    }

    [Fact]
    public void HealthPotionsAreCountedShownAndDrunkUnderTen()
    {
        // Picking up both potions on the platform gives a count of 2, with both icons shown.
        Run("D 30");
        Place(level.Slime, Level.PlatformX, Level.PlatformTop + 0.5f);
        Run("wait 2");
        Assert.Equal(2f, level.Control.healthPotionCounter);
        Assert.True(level.Icons[0].activeSelf && level.Icons[1].activeSelf);
        // At full health, K drinks nothing. At 8, K adds 4 and spends one potion, hiding the
        // second icon.
        Run("K");
        Assert.Equal((20f, 2f), (level.Health.healthAmount, level.Control.healthPotionCounter));
        level.Health.healthAmount = 8;
        Run("wait 1; K");
        Assert.Equal((12f, 1f), (level.Health.healthAmount, level.Control.healthPotionCounter));
        Assert.False(level.Icons[1].activeSelf);
        Assert.True(level.Icons[0].activeSelf);
        // With no potions left, K changes nothing even under ten.
        level.Control.healthPotionCounter = 0;
        level.Health.healthAmount = 8;
        Run("wait 1; K");
        Assert.Equal((8f, 0f), (level.Health.healthAmount, level.Control.healthPotionCounter));
    }

    [Fact]
    public void UpPotionAndOrbiterSendTheSlimeUp()
    {
        Place(level.Slime, 7.5f, 0.5f);
        Run("wait 1");
        Assert.Contains("UpPotion", gone);
        Assert.True(level.Body.velocity.y > 50);
        // The orbiter stays 1.5 from (85, 2) while it moves. The loop then waits up to 130 frames
        // for it to reach the slime and throw it upward.
        Run("wait 150");
        var center = new Vector2(85, 2);
        var before = (Vector2)level.Orbiter.transform.position;
        Run("wait 10");
        Assert.Equal(1.5f, Vector2.Distance(before, center), 3);
        Assert.Equal(1.5f, Vector2.Distance(level.Orbiter.transform.position, center), 3);
        Assert.NotEqual(before, (Vector2)level.Orbiter.transform.position);
        Place(level.Slime, 85, 0.5f);
        for (int i = 0; i < 130 && level.Body.velocity.y < 50; i++) Run("wait 1");
        Assert.True(level.Body.velocity.y > 50);
    }

    [Fact]
    public void PatrolMovesOnlyWithinTwentyAndWaitsAtEachWaypoint()
    {
        Run("wait 90");
        Assert.Equal(24f, level.Patrol.transform.position.x);
        // The slime is 12 from the patrol at 24, within twenty, so the patrol moves right and
        // plays its sound.
        Place(level.Slime, 12, 0.5f);
        Run("wait 60");
        Assert.True(level.Patrol.transform.position.x > 25);
        Assert.True(level.Patrol.GetComponent<AudioSource>().isPlaying);
        Run("wait 70");
        float end = level.Patrol.transform.position.x;
        // Zero decimal places: the patrol's end point rounds to 28. It then holds there for 40
        // frames, and with the slime at 0, 28 away, it stays put.
        Assert.Equal(28f, end, 0);
        Run("wait 40");
        Assert.Equal(end, level.Patrol.transform.position.x);
        Place(level.Slime, 0, 0.5f);
        Run("wait 120");
        Assert.Equal(end, level.Patrol.transform.position.x);
    }

    [Fact]
    public void LauncherSendsItsBulletRight()
    {
        Run("wait 1");
        // After one frame, the bullet moves right at 4 and is past -20.
        Assert.Equal(4f, level.Launcher.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(level.Launcher.transform.position.x > -20);
    }

    [Fact]
    public void PlatformLetsTheSlimeUpFromBeneathAndDownOnDownArrow()
    {
        // Two jumps from beneath the platform end standing on it. The down arrow then drops the
        // slime back to the ground.
        Place(level.Slime, Level.PlatformX, 0.5f);
        Run("wait 1; Space; wait 5; Space; wait 60");
        Assert.Equal(Level.PlatformTop + 0.5f, Pos.y, 2);
        Run("DownArrow; wait 60");
        Assert.Equal(0.5f, Pos.y, 2);
    }

    [Fact]
    public void KillZoneDestroysWhatEntersIt()
    {
        // The bullet is placed at y -40, inside the kill zone.
        Place(level.Launcher, 0, -40);
        Run("wait 1");
        Assert.Contains("LauncherBullet", gone);
    }

    [Fact]
    public void GateStopsTimeAndShowsTheWinPanelWithTheTimer()
    {
        Run("wait 130");
        Place(level.Slime, 118, 0.5f);
        // Walking right from 118 reaches the gate. The win panel copies the timer, still 00:02
        // from the 130 frames.
        Run("D 10");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(level.Win.activeSelf);
        Assert.Equal("00:02", level.WinTimer.text);
    }

    // Animator clips and their events.

    [Fact]
    public void AttackKillsCountsPopsDropsAndLeavesABodyThatFreezesOnTheFloor()
    {
        // Seed 14 fixes the drop roll so this kill drops an UpPotion. Seed 11, below, gives a
        // HealthPotion. Both spawned objects appear at x 24, where the enemy was.
        UnityEngine.Random.InitState(14);
        Place(level.Slime, 22.5f, 0.5f);
        Run("J; wait 9");
        Assert.Contains("PatrolSlime", gone);
        Assert.Equal("1", level.Kills.text);
        Assert.True(level.Pop.isPlaying);
        Assert.Equal(new[] { "KnockedOut(Clone)", "UpPotion(Clone)" }, made.Select(m => m.made.name).OrderBy(n => n));
        Assert.All(made, m => Assert.Equal(24f, m.made.transform.position.x));
        // Pressing A during the attack must not turn the slime, and 30 frames later the attack
        // clip has ended.
        Run("J; A 2");
        Assert.Equal(1f, level.Slime.transform.localScale.x);
        Run("wait 30");
        Assert.False(level.Slime.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Slime_Attack"));
        var body = made.Single(m => m.made.name == "KnockedOut(Clone)").made;
        // The knocked-out body becomes Static once it lands, resting near y 0.25 to one decimal
        // place.
        Assert.Equal(RigidbodyType2D.Static, body.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(0.25f, body.transform.position.y, 1);
        UnityEngine.Random.InitState(11);
        Place(level.Slime, 48.1f, 0.5f);
        Run("J; wait 9");
        Assert.Equal("2", level.Kills.text);
        Assert.Contains("HealthPotion(Clone)", made.Select(m => m.made.name));
    }

    [Fact]
    public void AxeControlDestroysAnEnemyOnItsOwn()
    {
        // With AxeSC off, the enemy is still destroyed, but the kill count stays 0.
        level.Axe.GetComponent<AxeSC>().enabled = false;
        Place(level.Slime, 22.5f, 0.5f);
        Run("J; wait 9");
        Assert.Contains("PatrolSlime", gone);
        Assert.Equal("0", level.Kills.text);
    }

    [Fact]
    public void AxeSendsABulletBackAtTheSameSpeed()
    {
        Run("A 2; wait 1");
        // The slime faces left, with the bullet 3 to its left heading right at 4. A swing after 16
        // frames must send it back at -4 with no vertical speed, leaving health at 20.
        Place(level.Launcher, Pos.x - 3, 0.5f);
        Run("wait 16; J; wait 20");
        Assert.Equal((-4f, 0f), (level.Launcher.GetComponent<Rigidbody2D>().velocity.x, level.Launcher.GetComponent<Rigidbody2D>().velocity.y));
        Assert.Equal(20f, level.Health.healthAmount);
    }

    [Fact]
    public void ShootersFireAtTheAimBoxWithinRangeWithTheirGapAndFaceTheSlime()
    {
        // At 36 the slime is out of range: no shots in 130 frames, yet the enemy already faces it.
        Place(level.Slime, 36, 0.5f);
        Run("wait 130");
        Assert.Empty(made);
        Assert.Equal(-1f, level.Enemy.transform.localScale.x);
        // The wait ends after Update, so the next shot comes a frame after 0.3 s (18 frames) or 0.1 s (6).
        foreach (var (shooter, x, gap) in new[] { (level.Enemy, 40f, 19), (level.Big, 64f, 7) })
        {
            made.Clear();
            Place(level.Slime, x, 0.5f);
            Run("wait 110");
            Assert.True(made.Count >= 2);
            // The gap is the shooter's interval plus one frame: 18 + 1 for Enemy and 6 + 1 for
            // Big. Each bullet flies left at speed 8.
            Assert.Equal(gap, made[1].frame - made[0].frame);
            Assert.Equal(-1f, shooter.transform.localScale.x);
            var v = made[0].made.GetComponent<Rigidbody2D>().velocity;
            Assert.Equal(8f, v.magnitude, 3);
            Assert.True(v.x < 0);
        }
    }

    [Fact]
    public void PatrolSpriteFlipsWithItsAtLeftAndAtRightClips()
    {
        // The sprite flips as the patrol's clips reach each end: -1 after 250 frames, then 1 after
        // 190 more.
        Place(level.Slime, 12, 0.5f);
        Run("wait 250");
        Assert.Equal(-1f, level.PatrolSprite.transform.localScale.x);
        Run("wait 190");
        Assert.Equal(1f, level.PatrolSprite.transform.localScale.x);
    }
}
