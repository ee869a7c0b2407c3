/*
 * Each action line goes through GameScene.Act, which returns a string: "show" reports the health
 * bar and the saved level, and other actions can return nothing. Assertions read live objects
 * through Managers and FindObjectsOfType, saved values through PlayerPrefs, and ad requests
 * through a counter. The last test instead starts the built program twice to check what carries
 * over between runs.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps static state (Managers, Messenger, Time, PlayerPrefs), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the start program's Game scene on a first run and plays it with typed actions.
/// </summary>
public abstract class Play
{
    /// <summary>
    /// Clearing PlayerPrefs makes Begin see a first run. Game state is shared across tests, so the
    /// stick is centred before Begin.
    /// </summary>
    protected Play()
    {
        PlayerPrefs.DeleteAll();
        GameScene.Act("stick 0 0");
        GameScene.Begin();
    }

    /// <summary>
    /// Runs the lines in order and joins what each returns, so an empty result means that no action
    /// returned any text.
    /// </summary>
    protected static string Act(params string[] lines) => string.Concat(lines.Select(GameScene.Act));
    /// <summary>
    /// Single throws unless exactly one live object of the type exists, so this helper also checks
    /// that the scene holds just one.
    /// </summary>
    protected static T The<T>() where T : Object => Object.FindObjectsOfType<T>().Single();
    protected static UIController UI => Managers.Interface;
    /// <summary>
    /// The constructor does not reset this count, so tests compare it before and after an action
    /// instead of against a fixed number.
    /// </summary>
    protected static int Ads => MIBEVO_Show.Instance.asked;
    protected static string[] ActiveMissions => Managers.Game.taskController.objectsInMission.Where(m => m.activeSelf).Select(m => m.name).ToArray();
    /// <summary>
    /// Null when no waypoint lies within 0.01 units of the point, and an exception when more than
    /// one does.
    /// </summary>
    protected static Waypoint NodeAt(Vector3 at) => Object.FindObjectsOfType<Waypoint>().SingleOrDefault(w => Vector3.Distance(w.transform.position, at) < 0.01f);
}

public class GameTests : Play
{
    [Fact]
    public void LevelStartShowsAnAdRunsTimeAndStartsTheSavedLevelsMissionTrafficAndPolice()
    {
        PlayerPrefs.SetInt("LevelCurrent", 4);
        Time.timeScale = 0f;
        var ads = Ads;
        // Begin is called a second time, after the constructor's call, so that it reads the level
        // 4 saved here and the stopped clock.
        GameScene.Begin();
        Assert.Equal(ads + 1, Ads);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { "Mission4" }, ActiveMissions);
        Assert.Equal(2, Managers.Game.policeManager.policeCars.Count(p => p.activeSelf));
        Act("run 1.5");
        Assert.Single(Object.FindObjectsOfType<CarAI>());
    }

    [Fact]
    public void WalkingMovesTurnsAnimatesAndPlaysFootstepsOnlyWhileWalking()
    {
        var player = Managers.Game.player;
        var animator = player.GetComponent<Animator>();
        var steps = player.GetComponent<AudioSource>();
        // A full stick held for one second moves the player 6 units along z and turns it 6
        // degrees. With the second axis reversed, the next second undoes both and Speed reads -1.
        Act("stick 1 1", "run 1");
        Assert.Equal(6f, player.position.z, 1);
        Assert.Equal(6f, player.eulerAngles.y, 1);
        Assert.True(animator.GetBool("Walk") && steps.isPlaying && steps.loop);
        Assert.Equal(1f, animator.GetFloat("Speed"));
        Act("stick 1 -1", "run 1");
        Assert.Equal(0f, player.position.z, 1);
        Assert.Equal(0f, player.eulerAngles.y, 1);
        Assert.Equal(-1f, animator.GetFloat("Speed"));
        Act("stick 0 0", "run 0.1");
        Assert.True(animator.GetBool("Idle") && !animator.GetBool("Walk") && !steps.isPlaying);
    }

    [Fact]
    public void BotsSpawnOnTheRoadEachCooldownDriveToNodesAndAnEatenBotIsRecycled()
    {
        // After 3.5 seconds there are three bots, each 20 to 70 units from the player and headed
        // for a waypoint's position.
        Act("run 3.5");
        var bots = Object.FindObjectsOfType<CarAI>();
        Assert.Equal(3, bots.Length);
        foreach (var bot in bots)
        {
            Assert.InRange(Vector3.Distance(bot.transform.position, Managers.Game.player.position), 20f, 70f);
            Assert.NotNull(NodeAt(bot.GetComponent<NavMeshAgent>().destination));
        }
        // The eaten bot is hidden, and ten more seconds of spawning bring the count found to five.
        Managers.Game.botController.OnNPCEaten(bots[0]);
        Assert.False(bots[0].gameObject.activeSelf);
        Act("run 10");
        Assert.Equal(5, Object.FindObjectsOfType<CarAI>().Length);
    }

    [Fact]
    public void WalkingUpToACarShowsTheTakeCarButtonAndWalkingAwayHidesIt()
    {
        Act("stick 0 1", "run 1");
        Assert.True(UI.TakeCar.activeInHierarchy);
        Act("stick 0 -1", "run 1");
        Assert.False(UI.TakeCar.activeInHierarchy);
    }

    [Fact]
    public void TakeCarPutsThePlayerInTheCarAndPressedAgainBackOnFoot()
    {
        Act("stick 0 1", "run 1", "stick 0 0", "click TakeCar");
        Assert.True(UI.carControllers.activeSelf && !UI.playerJoystick.activeSelf);
        Assert.Equal("ParkedCar", Managers.Player.playerCar.name);
        // The police drive at 20 while the player is in a car and at 5 on foot, as the next test
        // also checks.
        Assert.Equal(20f, Managers.Game.policeManager.policeCars[0].GetComponent<NavMeshAgent>().speed);
        Assert.Equal("", Act("run 0.1", "click TakeCar"));
        Assert.Equal(PlayerManager.playerState.outCar, Managers.Player.status);
        Assert.Null(Managers.Player.playerCar);
        Assert.True(UI.playerJoystick.activeSelf && !UI.carControllers.activeSelf);
    }

    [Fact]
    public void PoliceChaseTheDrivingPlayerAndPatrolNodeToNodeOnFoot()
    {
        var police = Managers.Game.policeManager.policeCars[0];
        var agent = police.GetComponent<NavMeshAgent>();
        // Two seconds of chase at speed 20 bring the police car within one unit of the player.
        Act("stick 0 1", "run 1", "stick 0 0", "click TakeCar", "run 2");
        Assert.InRange(Vector3.Distance(police.transform.position, Managers.Game.player.position), 0f, 1f);
        // No Node within 100 units: the search must still end.
        police.transform.position = new Vector3(0f, 1f, 150f);
        // The search runs on another task with a ten-second limit, so a search that never ends
        // fails the test instead of hanging the run.
        Assert.True(Task.Run(() => Act("click TakeCar", "run 0.1")).Wait(10000));
        Assert.Equal(5f, agent.speed);
        var node = NodeAt(agent.destination);
        // After 25 seconds on foot, the car has gone on from its first node to that node's first
        // entry in possibleNodes.
        Act("run 25");
        Assert.Same(node.possibleNodes[0], NodeAt(agent.destination).gameObject);
    }

    [Fact]
    public void PauseStopsTimeAndHidesTheInterfaceAndPlayBringsThemBack()
    {
        var pause = UI.buttonsPanel.GetComponentsInChildren<Image>().First();
        Act("click Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(UI.pauseScreen.activeSelf && !pause.enabled);
        Act("click Play");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(!UI.pauseScreen.activeSelf && pause.enabled);
    }

    [Fact]
    public void MissionOneShowsTheTutorialAndCountsDownToTheFailPanelAndAnAd()
    {
        // At 0.25 seconds the timer reads 01:59. A paused second does not move it, because time is
        // stopped.
        Act("click Mission1", "run 0.25");
        Assert.True(The<Missin1Button>().tutorial.activeSelf);
        var timer = UI.timer.GetComponentInChildren<Text>();
        Assert.Equal("01:59", timer.text);
        Act("click Pause", "run 1", "click Play", "run 0.1");
        Assert.Equal("01:59", timer.text);
        var ads = Ads;
        // Only unpaused time counts, so 0.25 + 0.1 + 119.7 = 120.05 seconds have passed and the
        // two minutes are up.
        Act("run 119.7");
        Assert.True(UI.failPanel.activeSelf);
        // The ad follows the fail panel by about two seconds: there is none after 1.8 more seconds
        // and one after another 0.2.
        Act("run 1.8");
        Assert.Equal(ads, Ads);
        Act("run 0.2");
        Assert.Equal(ads + 1, Ads);
    }

    [Fact]
    public void TutorialDoneIsSavedAndTheTutorialDoesNotShowAgain()
    {
        Act("click Mission1", "click TutorialDone");
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialCompleted"));
        // Restart loads the scene again, so the tutorial stays hidden only if the flag is read
        // back from PlayerPrefs.
        Act("click Pause", "click Restart", "run 0.1", "click Mission1");
        Assert.False(The<Missin1Button>().tutorial.activeSelf);
    }

    [Fact]
    public void HealthShrinksTheBarAndAHitToZeroShowsTheFailPanel()
    {
        // The bar's x scale is health over its maximum: a hit of 40 gives 0.6, so the maximum is
        // 100. A further hit of 70 goes past zero, the bar stops at 0 and the level fails.
        Act("hit 40");
        Assert.Contains("health bar x 0.6\n", Act("show"));
        Act("hit 70");
        Assert.True(UI.failPanel.activeSelf);
        Assert.Contains("health bar x 0\n", Act("show"));
    }

    [Fact]
    public void WalkingIntoTheWaterShowsTheFailPanel()
    {
        Act("stick 0 -1", "run 1.5");
        Assert.True(UI.failPanel.activeSelf);
    }

    [Fact]
    public void WinShowsTheWinScreenAndAnAdAndNextLevelLoadsTheSavedNextLevel()
    {
        var ads = Ads;
        Act("win", "run 2.1");
        Assert.True(UI.winScreen.activeSelf);
        Assert.Equal(ads + 1, Ads);
        Act("click NextLevel", "run 0.1");
        Assert.Equal(2, PlayerPrefs.GetInt("LevelCurrent"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelMaxOpen"));
        Assert.Equal(new[] { "Mission2" }, ActiveMissions);
    }

    [Fact]
    public void RestartShowsLoadingRunsTimeAndLoadsTheGameAnewAtTheSameLevel()
    {
        // The half second forward moves the player, so z back at 0 after the restart shows that
        // the scene was loaded anew.
        Act("stick 0 1", "run 0.5", "stick 0 0", "click Pause", "click Restart");
        Assert.True(UI.loading.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Act("run 0.1");
        Assert.Equal(0f, Managers.Game.player.position.z);
        Assert.Equal(new[] { "Mission1" }, ActiveMissions);
    }

    [Fact]
    public void MenuLoadsTheMenuScene()
    {
        Act("click Pause", "click Menu", "run 0.1");
        Assert.Equal("Menu", Engine.Scene);
    }

    [Fact]
    public void SettingsShowsTheSettingsScreen()
    {
        Act("click Settings");
        Assert.True(The<SettingsButton>().settingsScreen.activeInHierarchy);
    }

    [Fact]
    public void WheelShowsTheWheelSteeringAndHidesTheOthers()
    {
        Act("click Settings", "click Wheel");
        Assert.Equal(new[] { "Wheel" }, Managers.Controls.steeringControls.Where(c => c.activeSelf).Select(c => c.name));
    }

    [Fact]
    public void RadioPlaysAndStopsAtTheNextPress()
    {
        var radio = The<Radio>().GetComponent<AudioSource>();
        Act("click Radio");
        Assert.True(radio.isPlaying);
        Act("click Radio");
        Assert.False(radio.isPlaying);
    }

    [Fact]
    public void LevelAndTutorialFlagSurviveARestartOfTheProgram()
    {
        // PlayerPrefs.txt is written to the working folder, so a fresh folder keeps these runs
        // apart from any other saved values.
        var folder = Directory.CreateTempSubdirectory().FullName;
        string Start(string actions)
        {
            // Runs the built game assembly with dotnet and sends the actions on standard input.
            // Closing the input marks the end of the actions.
            var info = new ProcessStartInfo("dotnet", typeof(GameScene).Assembly.Location) { WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true };
            using var program = Process.Start(info);
            program.StandardInput.Write(actions);
            program.StandardInput.Close();
            return program.StandardOutput.ReadToEnd();
        }
        // The first run starts at level 1, and winning followed by NextLevel saves level 2. The
        // second run must report level 2 and must not print Tutorial when Mission1 opens.
        Assert.Contains("saved level 1,", Start("show\nclick Mission1\nclick TutorialDone\nwin\nclick NextLevel\n"));
        var again = Start("show\nclick Mission1\nshow\n");
        Assert.Contains("saved level 2,", again);
        Assert.DoesNotContain("Tutorial", again);
    }
}
