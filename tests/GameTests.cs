/*
 * The tests play the game through typed Player commands and step EngineLoop in fixed 0.02 s
 * frames, then check scene labels, the saved PlayerData and the captured console output. Start
 * clears the loop, optionally wipes PlayerPrefs, routes Console output into a fresh StringWriter,
 * builds the scene and lets half a second run. Click sends a command, requires an empty reply and
 * then gives the scene another half second. Because GameData.Instance, GameState.Instance and
 * PlayerPrefs hold shared static state, the assembly turns off parallel test runs. The last tests
 * drive GameState handlers, DataManager resets, Utils parsing and BaseWindow directly.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game played through the example's scene, as the typed commands reach it; frames of 0.02 s.</summary>
public class GameTests
{
    /// <summary>
    /// Replaced on every Start, so a test's output assertions only see text written since the last
    /// Start.
    /// </summary>
    private static StringWriter output;

    /// <summary>A new run of the program; wipe drops the saved game first, as for a new player.</summary>
    private static void Start(bool wipe)
    {
        EngineLoop.Clear();
        if (wipe)
        {
            // Saving right after DeleteAll writes out the wiped state, so the run starts as for a
            // new player, who is shown descSure first.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }
        output = new StringWriter();
        // Captures the "[sound] ..." lines that the tests look for with Contains.
        Console.SetOut(output);
        Player.BuildScene();
        Run(0.5f);
    }

    private static void Run(float seconds)
    {
        // Steps about seconds / 0.02 frames, so about 25 for 0.5 s; float rounding in the running
        // sum can add or drop one frame.
        for (float time = 0; time < seconds; time += 0.02f)
        {
            EngineLoop.Step(0.02f);
        }
    }

    private static void Click(string name, int n = 1)
    {
        // Sends text such as "click answer 2"; any non-empty reply fails the test, so a name that
        // cannot be clicked shows up here.
        Assert.Equal("", Player.Command("click " + name + " " + n));
        Run(0.5f);
    }

    private static bool Shown(string name)
    {
        // Counts an object as shown whenever Player.Find returns it, whatever else its state is.
        return Player.Find(name) != null;
    }

    private static string Text(string name, int n = 1)
    {
        // Takes the nth object of that name, with n starting at 1; if none is found, GetComponent
        // is called on null and throws.
        return Player.Find(name, n).GetComponent<UILabel>().text;
    }

    private static GameData.PlayerData Saved
    {
        get { return GameData.Instance.playerData; }
    }

    /// <summary>
    /// Leaves a new player on the start screen with the chosen difficulty, past the description and
    /// the select panel.
    /// </summary>
    private static void ToStartScreen(string difficulty)
    {
        Start(true);
        Click("descSure");
        Click(difficulty);
    }

    /// <summary>The position of the right answer; fails unless exactly one is right.</summary>
    private static int RightAnswer()
    {
        // A question such as "3 + 4 =  ?" splits into "3", "+", "4", ..., so the sum is 3 + 4 = 7.
        string[] question = Text("question").Split(' ');
        int sum = int.Parse(question[0]) + int.Parse(question[2]);
        int right = 0;
        // Stops when the answer panel is gone or there is no nth num; a second match fails the
        // Assert.Equal(0, right) below.
        for (int n = 1; Shown("answer") && Player.Find("num", n) != null; n++)
        {
            if (Text("num", n) == sum.ToString())
            {
                Assert.Equal(0, right);
                right = n;
            }
        }
        Assert.NotEqual(0, right);
        return right;
    }

    [Fact]
    public void NewPlayerGetsTheDescriptionThenTheSelectPanel()
    {
        Start(true);
        Assert.True(Shown("descSure"));
        Assert.False(Shown("startBtn"));
        Assert.Contains("[sound] play bg1 (loop)", output.ToString());
        Click("descSure");
        Assert.False(Shown("descSure"));
        Assert.True(Shown("sure") && Shown("normal") && Shown("easy"));
    }

    [Fact]
    public void DifficultyPicksTheRowsThatArePlayed()
    {
        ToStartScreen("easy");
        Assert.Equal("难度：简单", Text("difficult"));
        // On easy the third row has addendCount [1, 2] and the first row a time of 8; after
        // SetDifficult(1) below they become [2, 2] and 5.
        Assert.Equal(new[] { 1, 2 }, GameData.Instance.GetGameNumData(3).addendCount);
        Assert.Equal(8, GameData.Instance.GetGameNumData(1).time);
        Click("startBtn");
        // Split leaves one more piece than there are matches, so subtracting 1 counts the
        // "answer/num" entries: three answers.
        Assert.Equal(3, Player.Command("show").Split("answer/num").Length - 1);
        GameData.Instance.SetDifficult(1);
        Assert.Equal(new[] { 2, 2 }, GameData.Instance.GetGameNumData(3).addendCount);
        Assert.Equal(5, GameData.Instance.GetGameNumData(1).time);
    }

    [Fact]
    public void NewGameStartsAgainAtTheFirstLevel()
    {
        Start(true);
        // Progress is set to 4 before choosing "sure", to show that a new game puts order, level
        // and chapter back to 1.
        GameData.Instance.SetOrder(4);
        GameData.Instance.SetLevel(4);
        GameData.Instance.SetChapter(4);
        Click("descSure");
        Click("sure");
        Assert.False(Shown("sure"));
        Assert.Equal("第1关", Text("level"));
        Assert.Equal("当前关卡用时：无", Text("thisTime"));
        Assert.Equal(new[] { 1, 1, 1 }, new[] { Saved.order, Saved.level, Saved.chapter });
    }

    [Fact]
    public void PastTheLastLevelTheEndScreenLeadsBackToTheStartScreen()
    {
        Start(true);
        // An order beyond MAX_ORDER, reloaded by Start(false), makes startBtn lead to the end
        // screen.
        GameData.Instance.SetOrder(GameData.MAX_ORDER + 1);
        GameData.Instance.AddAllTime(5);
        Start(false);
        Assert.Equal("当前关卡用时：5秒", Text("thisTime"));
        Assert.Equal("最短用时：5秒", Text("minTime"));
        Assert.Equal("总用时：5秒", Text("time"));
        Click("startBtn");
        Assert.False(Shown("startBtn"));
        Click("endSure");
        Assert.False(Shown("endSure"));
        Assert.True(Shown("startBtn"));
    }

    [Fact]
    public void RightAnswerWinsAndTheNextLevelStarts()
    {
        ToStartScreen("normal");
        Click("startBtn");
        // The sleep and the extra frames let time pass before answering; the range check below
        // expects the recorded alltime between 0.1 and 1.
        Thread.Sleep(200);
        Run(0.1f);
        Click("answer", RightAnswer());
        Assert.True(Shown("right"));
        Assert.DoesNotContain("?", Text("question"));
        Assert.Equal(2, Saved.order);
        Assert.InRange(Saved.alltime, 0.1f, 1f);
        Assert.Equal("用时：" + Saved.thistime + "秒", Text("winTime"));
        // 3.5 s of frames moves on to level 2 without a click; later, clicking black moves on
        // sooner.
        Run(3.5f);
        Assert.False(Shown("black"));
        Assert.Equal("第2关", Text("level"));
        Click("answer", RightAnswer());
        Click("black");
        Assert.False(Shown("black"));
        Assert.Equal("第3关", Text("level"));
        Assert.EndsWith("=  ?", Text("question"));
    }

    [Fact]
    public void WrongAnswerLosesAndTheStartScreenReturnsAtTheSameLevel()
    {
        ToStartScreen("normal");
        Click("startBtn");
        // Picks another of the three answers: right 1 gives 2, 2 gives 3, 3 gives 1.
        Click("answer", RightAnswer() % 3 + 1);
        Assert.True(Shown("wrong"));
        Assert.Contains("[sound] stop clock", output.ToString());
        Assert.False(Shown("startBtn"));
        Run(3);
        Assert.True(Shown("startBtn"));
        // A lost level still adds 10 to alltime, as it does when the clock runs out, and order
        // stays at 1.
        Assert.Equal(10, Saved.alltime);
        Assert.Equal(1, Saved.order);
    }

    [Fact]
    public void ClockRunningOutLoses()
    {
        ToStartScreen("normal");
        Click("startBtn");
        // Up to 400 frames, each with 20 ms of real sleep, ending as soon as the start screen
        // returns.
        for (int frame = 0; frame < 400 && !Shown("startBtn"); frame++)
        {
            Thread.Sleep(20);
            EngineLoop.Step(0.02f);
        }
        Assert.True(Shown("startBtn"));
        Assert.False(Shown("wrong"));
        Assert.Equal(10, Saved.alltime);
    }

    [Fact]
    public void StopLeavesTheLevel()
    {
        ToStartScreen("normal");
        Click("startBtn");
        Click("stop");
        Assert.True(Shown("startBtn"));
        Assert.Contains("[sound] stop clock", output.ToString());
        // Stopping adds nothing to alltime.
        Assert.Equal(0, Saved.alltime);
    }

    [Fact]
    public void HelpSlidesInAndOut()
    {
        ToStartScreen("normal");
        Click("helpBtn");
        Assert.True(Shown("helpSure"));
        Click("helpSure");
        Assert.False(Shown("helpSure"));
    }

    [Fact]
    public void SliderSetsAndSavesTheVolume()
    {
        ToStartScreen("normal");
        Click("setBtn");
        // The slide command also answers with an empty string when it succeeds.
        Assert.Equal("", Player.Command("slide volume 0.4"));
        Assert.Contains("[sound] bg1 volume 0.4", output.ToString());
        Click("close");
        Assert.False(Shown("volume"));
        GameData.Instance.AddAllTime(1);
        Start(false);
        Click("setBtn");
        Assert.Equal(0.4f, Player.Find("volume").GetComponent<UISlider>().value);
    }

    [Fact]
    public void ResetWipesTheSavedGame()
    {
        ToStartScreen("easy");
        GameData.Instance.AddLevel();
        GameData.Instance.AddAllTime(3);
        Click("setBtn");
        Click("reset");
        Assert.True(Shown("descSure"));
        Assert.False(Shown("volume") || Shown("startBtn"));
        Assert.Equal(new[] { 1, 1 }, new[] { Saved.order, Saved.difficult });
        // Reset puts times back to 0 and volume back to 1.
        Assert.Equal(new[] { 0f, 0f, 1f }, new[] { Saved.alltime, Saved.mintime, Saved.volume });
        Start(false);
        Assert.True(Shown("descSure"));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        ToStartScreen("normal");
        Click("setBtn");
        Player.Command("click quit");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void ProgressLastsToTheNextStart()
    {
        ToStartScreen("easy");
        GameData.Instance.AddLevel();
        GameData.Instance.AddAllTime(4);
        Start(false);
        Assert.False(Shown("descSure"));
        Assert.Equal("第2关", Text("level"));
        Assert.Equal("难度：简单", Text("difficult"));
        Assert.Equal("总用时：4秒", Text("time"));
    }

    [Fact]
    public void AddAllTimeKeepsTheShortestTimeAboveZero()
    {
        Start(true);
        // Worked through: after 5 and 7 the shortest is 5; 3 lowers it to 3; 0 leaves it at 3 and
        // sets thistime to 0; alltime is 5 + 7 + 3 + 0 = 15.
        GameData.Instance.AddAllTime(5);
        GameData.Instance.AddAllTime(7);
        Assert.Equal(5, Saved.mintime);
        GameData.Instance.AddAllTime(3);
        GameData.Instance.AddAllTime(0);
        Assert.Equal(3, Saved.mintime);
        Assert.Equal(0, Saved.thistime);
        Assert.Equal(15, Saved.alltime);
    }

    /// <summary>
    /// Counts its Reset calls so the test can tell which ResetAllDataModel calls reached it.
    /// </summary>
    private class Model : BaseDataModel
    {
        public int resets;

        public override void Reset()
        {
            resets++;
        }
    }

    [Fact]
    public void HandlersAndDataModelResets()
    {
        int calls = 0;
        Action<BaseDataModel.HandlerData> handler = data => calls++;
        GameState.Instance.RegisterHandler(99, handler);
        // The same handler registered twice is called twice per SetState, and the single
        // UnregisterHandler below stops both calls.
        GameState.Instance.RegisterHandler(99, handler);
        GameState.Instance.SetState(99);
        Assert.Equal(2, calls);
        GameState.Instance.UnregisterHandler(99, handler);
        GameState.Instance.SetState(99);
        Assert.Equal(2, calls);
        // The model is never registered here, yet the first ResetAllDataModel reaches it; after
        // UnregisterDataModel the second one does not, so resets ends at 1.
        Model model = new Model();
        DataManager.Instance.ResetAllDataModel();
        DataManager.Instance.UnregisterDataModel(model);
        DataManager.Instance.ResetAllDataModel();
        Assert.Equal(1, model.resets);
    }

    [Fact]
    public void UtilsParseListsAndLoadText()
    {
        Assert.Equal(new[] { 3, 5 }, Utils.GetIntsByString("[3,5]"));
        Assert.Equal(new[] { 7 }, Utils.GetIntsByString("[7]"));
        // An unclosed list gives null, while a non-number inside brackets throws FormatException.
        Assert.Null(Utils.GetIntsByString("["));
        Assert.Throws<FormatException>(() => Utils.GetIntsByString("[a]"));
        Assert.Contains("addendCount", Utils.LoadText("GameNumData"));
    }

    /// <summary>
    /// Counts AddEvent minus RemoveEvent calls, so 1 means events are attached and 0 means they
    /// were removed.
    /// </summary>
    private class Window : BaseWindow
    {
        public int events;

        public override void AddEvent()
        {
            events++;
        }

        public override void RemoveEvent()
        {
            events--;
        }
    }

    [Fact]
    public void WindowShowsAndCloses()
    {
        Window window = new GameObject("window").AddComponent<Window>();
        // OnShow activates the object and calls AddEvent once; OnClose deactivates it and calls
        // RemoveEvent.
        window.OnShow();
        Assert.True(window.gameObject.activeSelf);
        Assert.Equal(1, window.events);
        window.OnClose();
        Assert.False(window.gameObject.activeSelf);
        Assert.Equal(0, window.events);
        WindowController.Instance.InitWindow();
        // isInt is true once InitWindow has run.
        Assert.True(WindowController.Instance.isInt);
    }
}
