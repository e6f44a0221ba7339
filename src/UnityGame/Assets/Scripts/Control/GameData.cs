/*
 * Plain save records. GameData lists the progress fields by name. MyLeveData loads the map of
 * custom level names to file paths from GameData.json under Application.dataPath when it is first
 * read.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// 存档数据（写入 SquareCircle.json，UserData 按字段名读取）
/// </summary>
public class GameData
{
    public int Level;                   //已到达的关卡
    public bool Stone0;                 //原石碎片
    public bool Stone1;
    public bool Stone2;
    public bool Stone3;
    public bool Stone4;
    public bool Stone5;
    public bool Stone6;
    public bool PlotState_L0_First;     //剧情显示状态
    public bool PlotState_L0_End;
    public bool PlotState_L40_RectEnd;
    public int GameTipCount;            //提示次数
    public int HistoryCount;            //历史次数
}

/// <summary>
/// 自定义关卡列表 关卡名 -> 文件路径（Game.SaveMyLevelData 写入 GameData.json，游戏启动时读回）
/// </summary>
public static class MyLeveData
{
    private static Dictionary<string, string> _data;

    public static Dictionary<string, string> Data
    {
        get
        {
            // Loaded only once, so later reads return the same dictionary and edits made to it
            // stay in memory. A missing file leaves the dictionary empty.
            if (_data == null)
            {
                _data = new Dictionary<string, string>();
                string path = Application.dataPath + "/GameData.json";
                if (File.Exists(path))
                {
                    JsonData jsonData = JsonMapper.ToObject(File.ReadAllText(path));
                    foreach (string key in jsonData.Keys)
                    {
                        // Each JSON value is stored as its ToString text, and Add throws if a key
                        // is already present.
                        _data.Add(key, jsonData[key].ToString());
                    }
                }
            }
            return _data;
        }
    }
}
