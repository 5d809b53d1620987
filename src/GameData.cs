/*
 * Keeps player progress and the level table in one lazily created instance. InitData parses the
 * JSON table once into lists keyed by the difficulty's text, reloads all progress fields from
 * PlayerPrefs and then sets game state 2, so handlers of that state see loaded data.
 * GetGameNumData needs the table, so it must follow InitData. Each setter changes one field, then
 * Save writes every field and flushes.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 玩家进度和关卡表。进度保存在PlayerPrefs中，每次修改都会保存；关卡表从Resources/Data/GameNumData读取，
/// 按难度（1 普通，2 简单）分组，每组MAX_ORDER关。
/// </summary>
public class GameData : BaseDataModel
{
    public const int MAX_ORDER = 10;

    private static GameData mInstance = null;
    public static GameData Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameData();
            }
            return mInstance;
        }
    }

    public class PlayerData
    {
        public int order = 1;
        public int level = 1;
        public int chapter = 1;
        public int difficult = 1;
        public float thistime = 0;
        public float mintime = 0;
        public float alltime = 0;
        public float volume = 1;
    }

    //一关的数据：两个加数的位数、答案个数、限时（秒）
    public class GameNumData
    {
        public int[] addendCount;
        public int answers;
        public int time;
    }

    public PlayerData playerData = new PlayerData();
    /// <summary>
    /// Null until InitData, so GetGameNumData before it throws a NullReferenceException.
    /// </summary>
    private Dictionary<string, List<GameNumData>> gameNumDict = null;

    //读取关卡表和进度，然后开始游戏
    public void InitData()
    {
        // Parsed only on the first call; later calls only reload the progress.
        if (gameNumDict == null)
        {
            gameNumDict = new Dictionary<string, List<GameNumData>>();
            JsonData table = JsonMapper.ToObject(Utils.LoadText("GameNumData"));
            // Keys stay text, so GetGameNumData finds difficulty 2 under the key "2"; a difficulty
            // missing from the table makes that lookup throw.
            foreach (string difficult in table.Keys)
            {
                List<GameNumData> list = new List<GameNumData>();
                for (int i = 0; i < table[difficult].Count; i++)
                {
                    JsonData row = table[difficult][i];
                    GameNumData data = new GameNumData();
                    data.addendCount = Utils.GetIntsByString((string)row["addendCount"]);
                    data.answers = (int)row["answers"];
                    data.time = (int)row["time"];
                    list.Add(data);
                }
                gameNumDict[difficult] = list;
            }
        }
        playerData.order = PlayerPrefs.GetInt("order", 1);
        playerData.level = PlayerPrefs.GetInt("level", 1);
        playerData.chapter = PlayerPrefs.GetInt("chapter", 1);
        playerData.difficult = PlayerPrefs.GetInt("difficult", 1);
        playerData.thistime = PlayerPrefs.GetFloat("thistime", 0);
        playerData.mintime = PlayerPrefs.GetFloat("mintime", 0);
        playerData.alltime = PlayerPrefs.GetFloat("alltime", 0);
        playerData.volume = PlayerPrefs.GetFloat("volume", 1);
        GameState.Instance.SetState(2);
    }

    //当前难度下第order关的数据
    public GameNumData GetGameNumData(int order)
    {
        // order counts from 1: order 1 reads the list's first row, and an order past the end of
        // the list throws.
        return gameNumDict[playerData.difficult.ToString()][order - 1];
    }

    public void AddLevel()
    {
        playerData.order++;
        playerData.level++;
        playerData.chapter++;
        Save();
    }

    /// <summary>
    /// Adds time to the total and keeps it as this level's time; a time above 0 becomes the
    /// shortest time when none is kept yet or it is shorter.
    /// </summary>
    public void AddAllTime(float time)
    {
        // With alltime 30 and mintime 15, AddAllTime(12) leaves alltime 42, thistime 12 and
        // mintime 12; a mintime of 0 means none is kept yet, and a time of 0 or less still adds to
        // the total.
        playerData.alltime += time;
        playerData.thistime = time;
        if (time > 0 && (playerData.mintime <= 0 || time < playerData.mintime))
        {
            playerData.mintime = time;
        }
        Save();
    }

    public void SetOrder(int order)
    {
        playerData.order = order;
        Save();
    }

    public void SetLevel(int level)
    {
        playerData.level = level;
        Save();
    }

    public void SetChapter(int chapter)
    {
        playerData.chapter = chapter;
        Save();
    }

    public void SetDifficult(int difficult)
    {
        playerData.difficult = difficult;
        Save();
    }

    public void SetVolume(float volume)
    {
        playerData.volume = volume;
        Save();
    }

    //清除存档，所有数据模型回到初始值
    public void ReSetGame()
    {
        PlayerPrefs.DeleteAll();
        DataManager.Instance.ResetAllDataModel();
    }

    public override void Reset()
    {
        // Replaces the progress with PlayerData's defaults and saves them, leaving the level table
        // loaded.
        playerData = new PlayerData();
        Save();
    }

    private void Save()
    {
        // Writes all eight keys under the names InitData reads back, and PlayerPrefs.Save persists
        // them on every change.
        PlayerPrefs.SetInt("order", playerData.order);
        PlayerPrefs.SetInt("level", playerData.level);
        PlayerPrefs.SetInt("chapter", playerData.chapter);
        PlayerPrefs.SetInt("difficult", playerData.difficult);
        PlayerPrefs.SetFloat("thistime", playerData.thistime);
        PlayerPrefs.SetFloat("mintime", playerData.mintime);
        PlayerPrefs.SetFloat("alltime", playerData.alltime);
        PlayerPrefs.SetFloat("volume", playerData.volume);
        PlayerPrefs.Save();
    }
}
