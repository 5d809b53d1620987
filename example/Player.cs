// The Unity player's part, which the engine stand-in does not do: it builds the scene that the Unity
// editor would hold, runs the frames in real time and passes typed commands on as clicks and drags.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Player
{
    /// <summary>
    /// Set by BuildScene and read by Panel, PathOf, Find and Command, so BuildScene must run before
    /// any command.
    /// </summary>
    private static MainGame main;

    /// <summary>The MainGame object with SoundManager and every panel, fields wired; panels start hidden.</summary>
    public static MainGame BuildScene()
    {
        // The answer template is registered with Resources.Add, which takes it out of
        // EngineLoop.roots, so it gets no Start or Update of its own; GameController receives the
        // same object through answerObj.
        GameObject prefab = new GameObject("answer");
        AnswerItem answer = prefab.AddComponent<AnswerItem>();
        answer.numLab = Add<UILabel>(prefab, "num");
        answer.rightObj = Label(prefab, "right", "√").gameObject;
        answer.wrongObj = Label(prefab, "wrong", "×").gameObject;
        answer.rightObj.SetActive(false);
        answer.wrongObj.SetActive(false);
        Resources.Add("Prefab/UI/answer", prefab);

        GameObject root = new GameObject("MainGame");
        // With the root inactive, AddComponent's Wake finds no behaviour active in the hierarchy,
        // so no Awake runs while fields are still unwired; the SetActive(true) at the end wakes
        // them.
        root.SetActive(false);
        // main must be set before the first Panel call, which copies it into each controller by
        // reflection.
        main = root.AddComponent<MainGame>();
        main.soundManager = root.AddComponent<SoundManager>();

        StartController start = main.startCtrl = Panel<StartController>(root, "start");
        start.startBtnObj = Add(start.gameObject, "startBtn");
        start.helpBtnObj = Add(start.gameObject, "helpBtn");
        start.setBtnObj = Add(start.gameObject, "setBtn");
        start.orderLab = Label(start.gameObject, "order", "");
        start.levelLab = Label(start.gameObject, "level", "");
        start.diffcultLab = Label(start.gameObject, "difficult", "");
        start.timeLab = Label(start.gameObject, "time", "");
        start.thisTime = Label(start.gameObject, "thisTime", "");
        start.minTime = Label(start.gameObject, "minTime", "");
        start._tweenPos = Tween<TweenPosition>(start.gameObject);
        start._tweenScal = Tween<TweenScale>(start.gameObject);

        GameController game = main.gameCtrl = Panel<GameController>(root, "game");
        game.StopIcon = Add(game.gameObject, "stop");
        game.questionLab = Label(game.gameObject, "question", "");
        game.levelLab = Label(game.gameObject, "level", "");
        game.timeLab = Label(game.gameObject, "time", "");
        game.timeSlider = Add<UIProgressBar>(game.gameObject, "timeSlider");
        game.answerRect = Add<UIGrid>(game.gameObject, "answers");
        game.answerObj = prefab;

        NewController select = main.newCtrl = Panel<NewController>(root, "select");
        select.suerObj = Add(select.gameObject, "sure");
        select._tweenPos = Tween<TweenPosition>(select.gameObject);
        // SelectController shares the select panel's object with NewController; it is added
        // directly rather than through Panel, so its mainGameCtrl is assigned by hand on the next
        // line.
        main.selectCtrl = select.gameObject.AddComponent<SelectController>();
        main.selectCtrl.mainGameCtrl = main;
        main.selectCtrl.normalObj = Add(select.gameObject, "normal");
        main.selectCtrl.easyObj = Add(select.gameObject, "easy");

        DescController desc = main.descCtrl = Panel<DescController>(root, "desc");
        Label(desc.gameObject, "text", "每关算出加法的和，在时间结束前点击正确的答案。");
        desc.SureBtn = Add(desc.gameObject, "descSure");
        desc._tweenPos = Tween<TweenPosition>(desc.gameObject);

        HelpController help = main.helpCtrl = Panel<HelpController>(root, "help");
        Label(help.gameObject, "text", "点击正确的和过关；答错或超时总用时加10秒。");
        help.SureBtn = Add(help.gameObject, "helpSure");
        help._tweenPos = Tween<TweenPosition>(help.gameObject);

        EndController end = main.endCtrl = Panel<EndController>(root, "end");
        Label(end.gameObject, "text", "恭喜通关！");
        end.SureBtn = Add(end.gameObject, "endSure");
        end._tweenScale = Tween<TweenScale>(end.gameObject);

        WinController win = main.winCtrl = Panel<WinController>(root, "win");
        win.black = Add(win.gameObject, "black");
        win.timeLab = Label(win.gameObject, "winTime", "");
        win._startTweenScale = Tween<TweenScale>(win.gameObject);

        SetController set = main.setCtrl = Panel<SetController>(root, "set");
        set.resetBtnObj = Add(set.gameObject, "reset");
        set.quitBtnObj = Add(set.gameObject, "quit");
        set.closeBtnObj = Add(set.gameObject, "close");
        set.slider = Add<UISlider>(set.gameObject, "volume");
        // The slide command sets the slider's value, and the setter runs onChange, and so
        // VoiceValue, only when the clamped value differs; sliding to 2 from 1 clamps to 1 and
        // calls nothing.
        set.slider.onChange.Add(new EventDelegate(set.VoiceValue));
        set._tweenPos = Tween<TweenPosition>(set.gameObject);

        // Only MainGame and SoundManager wake here, in the order they were added; each panel is
        // still inactive, so its controller's Awake waits until that panel is activated.
        root.SetActive(true);
        return main;
    }

    private static GameObject Add(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    private static T Add<T>(GameObject parent, string name) where T : Component, new()
    {
        return Add(parent, name).AddComponent<T>();
    }

    private static UILabel Label(GameObject parent, string name, string text)
    {
        UILabel label = Add<UILabel>(parent, name);
        label.text = text;
        return label;
    }

    private static T Panel<T>(GameObject root, string name) where T : MonoBehaviour, new()
    {
        GameObject panel = Add(root, name);
        panel.SetActive(false);
        T controller = panel.AddComponent<T>();
        // Each panel controller type must declare a public field named mainGameCtrl; otherwise
        // GetField gives null and SetValue throws a NullReferenceException.
        typeof(T).GetField("mainGameCtrl").SetValue(controller, main);
        return controller;
    }

    private static T Tween<T>(GameObject panel) where T : UITweener, new()
    {
        T tween = panel.AddComponent<T>();
        // A tween spans 0.3 seconds of summed deltaTime; while disabled it gets no Update until
        // PlayForward or PlayReverse enables it.
        tween.duration = 0.3f;
        tween.enabled = false;
        return tween;
    }

    /// <summary>The active objects below MainGame, depth first.</summary>
    private static List<GameObject> Active(Transform node, List<GameObject> list)
    {
        // Pre-order walk: an object is listed before its children, and an inactive object hides
        // its whole subtree even where children are active themselves.
        for (int i = 0; i < node.childCount; i++)
        {
            GameObject obj = node.GetChild(i).gameObject;
            if (obj.activeSelf)
            {
                list.Add(obj);
                Active(obj.transform, list);
            }
        }
        return list;
    }

    private static string PathOf(GameObject obj)
    {
        // obj must lie below MainGame; the path is made of names only, so the question label on
        // the game panel gives game/question.
        Transform parent = obj.transform.parent;
        return parent == main.transform ? obj.name : PathOf(parent.gameObject) + "/" + obj.name;
    }

    /// <summary>The n-th active object of that name below MainGame, depth first; null if there is none.</summary>
    public static GameObject Find(string name, int n = 1)
    {
        foreach (GameObject obj in Active(main.transform, new List<GameObject>()))
        {
            // n is decremented only when the name matches, so Find("answer", 2) skips the first
            // answer and returns the second; an n of 0 or below never reaches 0 and gives null.
            if (obj.name == name && --n == 0)
            {
                return obj;
            }
        }
        return null;
    }

    /// <summary>One typed command, but wait: show, click NAME [N] or slide NAME VALUE; gives what it prints.</summary>
    public static string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 1 && words[0] == "show")
        {
            StringBuilder text = new StringBuilder();
            StringBuilder clickable = new StringBuilder("click:");
            foreach (GameObject item in Active(main.transform, new List<GameObject>()))
            {
                if (item.GetComponent<UILabel>() != null)
                {
                    text.AppendLine(PathOf(item) + ": " + item.GetComponent<UILabel>().text);
                }
                if (item.GetComponent<UIProgressBar>() != null)
                {
                    // UISlider derives from UIProgressBar, so sliders are listed here too; 0.456
                    // prints as 0.46 and 1 as 1.
                    text.AppendLine(PathOf(item) + " = " + item.GetComponent<UIProgressBar>().value.ToString("0.##", CultureInfo.InvariantCulture));
                }
                // Buttons appear by name only; controllers such as DescController attach ItemClick
                // in Start, so a button is listed only after a frame has run with its panel
                // active.
                if (item.GetComponent<ItemClick>() != null)
                {
                    clickable.Append(" " + item.name);
                }
            }
            return text.Append(clickable).AppendLine().ToString();
        }
        // The index N applies only to click, since for slide the third word is the value; click
        // answer 3 targets the third active answer, and a non-numeric N makes int.Parse throw.
        GameObject obj = words.Length > 1 ? Find(words[1], words.Length > 2 && words[0] == "click" ? int.Parse(words[2]) : 1) : null;
        if (words.Length > 1 && words[0] == "click" && obj != null)
        {
            // An object with no OnClick method takes the message silently, giving the same empty
            // result as a handled click.
            obj.SendMessage("OnClick");
            return "";
        }
        if (words.Length == 3 && words[0] == "slide" && obj != null && obj.GetComponent<UISlider>() != null)
        {
            obj.GetComponent<UISlider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
            return "";
        }
        // A found object with an unknown verb, and wait, which only Main handles, both get the
        // usage text.
        return obj == null && words.Length > 1 ? "no active " + words[1] + "\n" : "commands: show, click NAME [N], slide NAME VALUE, wait SECONDS\n";
    }

    /// <summary>Runs frames in real time until Application.Quit or the end of the typed input.</summary>
    public static void Main()
    {
        BuildScene();
        // The reader thread fills this queue; CompleteAdding at end of input lets IsCompleted turn
        // true once every line has been taken.
        BlockingCollection<string> input = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                input.Add(line);
            }
            input.CompleteAdding();
        });
        // Background, so a ReadLine still waiting does not keep the process alive after the loop
        // ends.
        reader.IsBackground = true;
        reader.Start();
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        double resume = 0;
        while (Application.isPlaying)
        {
            double now = clock.Elapsed.TotalSeconds;
            // Each step gets the real time since the previous one, so the first gets almost zero
            // and later ones about 15 ms plus the work done.
            EngineLoop.Step((float)(now - last));
            last = now;
            string command;
            // After wait 2 read at now = 5, resume is 7, the condition fails and the rest stays
            // queued until a step at 7 or later; once Application.isPlaying turns false no further
            // command is taken.
            while (Application.isPlaying && now >= resume && input.TryTake(out command))
            {
                string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 2 && words[0] == "wait")
                {
                    resume = now + double.Parse(words[1], CultureInfo.InvariantCulture);
                }
                else if (words.Length > 0)
                {
                    Console.Write(Command(command));
                }
            }
            // Leaves only when input has ended, every line is taken and no wait is pending, so a
            // trailing wait still runs its frames.
            if (now >= resume && input.IsCompleted)
            {
                break;
            }
            Thread.Sleep(15);
        }
    }
}
