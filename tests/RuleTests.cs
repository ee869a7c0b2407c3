/*
 * Each test sets up saved values or a position directly, where play alone would not reach them
 * quickly, and then checks one rule: level wrap-around, loading with missing keys, gas and brake
 * visibility, recycling of far bots, and falling.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules that play rests on, each on a path that no GameTests test takes.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void NextLevelAfterFifteenWrapsToOneAndKeepsLevelMax()
    {
        PlayerPrefs.SetInt("LevelCurrent", 15);
        PlayerPrefs.SetInt("LevelMaxOpen", 15);
        GameScene.Begin();
        // A win at level 15 wraps the current level to 1. LevelMaxOpen is never lowered: it stays
        // 15 after this win and after the next one from level 1.
        Act("win", "click NextLevel", "run 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("LevelCurrent"));
        Assert.Equal(15, PlayerPrefs.GetInt("LevelMaxOpen"));
        Assert.Equal(new[] { "Mission1" }, ActiveMissions);
        Act("win", "click NextLevel", "run 0.1");
        Assert.Equal(15, PlayerPrefs.GetInt("LevelMaxOpen"));
    }

    [Fact]
    public void LoadingKeepsAFieldWhoseKeyIsMissing()
    {
        var data = DataContainer.Data;
        PlayerPrefs.DeleteAll();
        // Only FirstRun and LevelCurrent are stored. LoadPlayerData must take 4 from its key and
        // leave LevelMax at 7 and TutorialCompleted at 1, because their keys are absent.
        PlayerPrefs.SetInt("FirstRun", 0);
        PlayerPrefs.SetInt("LevelCurrent", 4);
        data.LevelMax = 7;
        data.TutorialCompleted = 1;
        data.LoadPlayerData();
        Assert.Equal((4, 7, 1), (data.LevelCurrent, data.LevelMax, data.TutorialCompleted));
    }

    [Fact]
    public void ResumeShowsGasOnlyInDriveAndBrakeOnlyInReverse()
    {
        var gas = UI.gas.GetComponent<Image>();
        var brake = UI.brake.GetComponent<Image>();
        Act("stick 0 1", "run 1", "stick 0 0", "click TakeCar", "click Pause", "click Play");
        Assert.True(gas.enabled && !brake.enabled);
        UI.dGearBox.SetActive(false);
        UI.rGearBox.SetActive(true);
        Act("click Pause", "click Play");
        Assert.True(!gas.enabled && brake.enabled);
    }

    [Fact]
    public void FarBotsGoBackToThePoolButNotThoseFlaggedDontDestroy()
    {
        Act("run 3.5");
        var bots = Object.FindObjectsOfType<CarAI>();
        bots[0].dontDestroy = true;
        // Moving the player about 212 units away puts every bot out of range. After one second the
        // two unflagged bots have gone back to the pool, the flagged one remains first, and one
        // new bot has spawned near the player: 3 - 2 + 1 = 2.
        Managers.Game.player.position = new Vector3(150f, 1f, 150f);
        Act("run 1");
        var spawned = Managers.Game.botController.GetSpawnedObjects();
        Assert.Equal(2, spawned.Count);
        Assert.Same(bots[0], spawned[0]);
        Assert.InRange(Vector3.Distance(spawned[1].transform.position, Managers.Game.player.position), 20f, 70f);
    }

    [Fact]
    public void FallingSpeedStopsAtTerminalVelocityAndTheGroundStopsTheFall()
    {
        var player = Managers.Game.player;
        player.position = new Vector3(0f, 100f, 0f);
        // After two seconds of falling the speed is capped, so the next second drops exactly 10
        // units. Ten more seconds are enough to land and rest at y = 1.
        Act("run 2");
        var height = player.position.y;
        Act("run 1");
        Assert.Equal(height - 10f, player.position.y, 1);
        Act("run 10");
        Assert.Equal(1f, player.position.y, 3);
    }
}
