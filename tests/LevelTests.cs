// One test a job (../shared/jobs.md), through the level as the example builds it and runs it on keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    readonly Level level = new Level();
    readonly List<GameObject> made = new List<GameObject>();
    readonly List<string> gone = new List<string>();

    public LevelTests()
    {
        Host.spawned = made.Add;
        Host.destroyed = g => gone.Add(g.name);
    }

    void Run(string commands)
    {
        foreach (var command in commands.Split(';')) Assert.True(level.Do(command.Trim()), command);
    }

    void Place(GameObject g, float x, float y) => g.transform.position = new Vector3(x, y, 0);

    Vector3 Pos => level.Slime.transform.position;

    // Issue 2: the host, the UI and the health.

    [Fact]
    public void HealthKeysChangeHealthAndBarAndDeathStopsTime()
    {
        Run("wait 1; T");
        Assert.Equal((18f, 1f), (level.Health.healthAmount, level.Bar.fillAmount));
        Run("wait 1; T; wait 1; T; wait 1; T; wait 1; T; wait 1; T");
        Assert.Equal((8f, 0.8f), (level.Health.healthAmount, level.Bar.fillAmount));
        Run("wait 1; H");
        Assert.Equal(10f, level.Health.healthAmount);
        level.Health.Heal(30);
        Assert.Equal(20f, level.Health.healthAmount);
        level.Health.healthAmount = 1;
        level.Health.Heal(-5);
        Assert.Equal((2f, 0.2f), (level.Health.healthAmount, level.Bar.fillAmount));
        Run("wait 1; T; wait 1");
        Assert.True(level.Health.isDead);
        Assert.True(level.Dead.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(level.Body.velocity.y < 0);
    }

    [Fact]
    public void TimerShowsMinutesAndSecondsAndStopsWithTime()
    {
        Run("wait 130");
        Assert.Equal("00:02", level.Timer.text);
        Time.timeScale = 0;
        Run("wait 120");
        Assert.Equal("00:02", level.Timer.text);
    }

    [Fact]
    public void EscapePausesAndResumesAndResumeButtonResumes()
    {
        Run("wait 1; Escape; wait 30");
        Assert.True(level.Pause.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Run("Escape");
        Assert.False(level.Pause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Run("Escape; click Resume");
        Assert.False(level.Pause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void MenuButtonsAskForTheirScenesAndExitQuits()
    {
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
        Run("wait 1");
        Assert.Equal("FPS: 600", Host.labels.Single());
        Run("wait 200");
        Assert.Equal("FPS: 60", Host.labels.Single());
    }
}
