/*
 * Routes scene changes, player progress and custom level files through one singleton that persists
 * across scene loads. Game passes progress, collectibles, story flags, counters and language to a
 * private UserData, which holds them in memory and writes them as JSON under the persistent data
 * path. LoadScene shows a loading screen and starts an async load that is held back from
 * activation. Update then steps a displayed percentage by one point per frame before allowing
 * activation, and the sceneLoaded handler hides the loading screen. Custom levels are tracked in
 * MyLeveData.Data, a name-to-path map saved to GameData.json, and the level JSON chosen for the
 * editor waits in MyLevelData until GetMyLevel reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so the most recent Awake sets it.
    /// </summary>
    public static Game Instance;

    public bool ResetGame=false;
    public Vector3 FirstLoadRectPosi;
    public Vector3 FirstLoadCirclePosi;
    public Sprite[] LevelSprite;
    public Sprite[] L0Sprite;
    public Sprite[] LevelBgSprite;
    public Sprite[] TipTextSprite;
    public bool FirstLoadGame=true;
    
    
    /// <summary>
    /// Static UI state flags shared across scenes; in this class only GameState is written.
    /// </summary>
    public static bool MainPageState=false;
    public static bool LoadState=false;
    public static bool DialogState=false;
    public static bool HomePageState=false;
    public static bool MenuState=false;
    public static bool GameState=false;
    public static bool LevelPageState=false;
    public static bool OverPageState=false;
    public static bool HistoryState=false;
    public static bool MyLevelPageState=false;

    public static bool LevelEditPage=false;
    public static bool LevelEditSavePage=false;
    
    public static int TestNowLevel=26;

    /// <summary>
    /// Level JSON handed to the LevelEditor scene. It is null for CreateNewLevel, and also when
    /// ReadJson finds no file.
    /// </summary>
    private LitJson.JsonData MyLevelData ;
    /// <summary>
    /// False when a saved level is opened to play through LoadMyLevel, true for EditMyLevel and
    /// CreateNewLevel.
    /// </summary>
    public static bool IsEdit;
    
    /// <summary>
    /// Last name passed to LoadScene; Refresh reloads it synchronously.
    /// </summary>
    private string NowSceneName;
    public string OpenMyLevelName;

    /// <summary>
    /// Filled in InitData keyed by sprite name; two sprites with the same name make Dictionary.Add
    /// throw.
    /// </summary>
    public Dictionary<string, Sprite> TipTextSpriteDict= new Dictionary<string, Sprite>();
    
    /// <summary>
    /// Caps the frame rate, keeps this object alive across scene loads, publishes Instance, then
    /// loads save data and sprite sets before other scripts query them.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 60;
        DontDestroyOnLoad(gameObject);
        Instance = this;
        InitData();
    }

    /// <summary>
    /// On a first run the L0_First story flag is unset, so the current level becomes 0 and Level_0
    /// loads; otherwise the level panel opens.
    /// </summary>
    public void  Init()
    {
        HomePageState=false;
        if (!GetPlotState("L0_First"))
        {
            SetNowLevel(0);
            LoadScene("Level_0");
            
        }
        else
        {
            LoadScene("LevelPanel");

        }
    }

    public string GetNowSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }
    /// <summary>
    /// The HUD start banner is skipped in the end scene or when a start guide replaces it;
    /// HUDControl.Instance must exist in any other case.
    /// </summary>
    public void GameStart(bool HaveGameStartGuide)
    {
        GameState=true;
        if (ControlPanel.Instance != null)
        {
            ControlPanel.Instance.Show();
        }

        if (GetNowSceneName() != GetEndScene()&&!HaveGameStartGuide)
        {
            HUDControl.Instance.GameStartShow(true);
        }
    }

    public void GameOver()
    {
        Instance.ResetGame=false;
        if (GameState)
        {
            GameState=false;
        }
    }
    /// <summary>
    /// Created at field initialisation; InitData calls Read on it, which sets defaults and then any
    /// saved values.
    /// </summary>
    private UserData _data=new UserData();

    void InitData()
    {
       
        _data.Read();
        L0Sprite=Resources.LoadAll<Sprite>("Image/L0Sprite");
        LevelSprite=Resources.LoadAll<Sprite>("Image/LevelImgSprite");
        LevelBgSprite=Resources.LoadAll<Sprite>("Image/LevelBgAtlas");
        TipTextSprite=Resources.LoadAll<Sprite>("Image/TipText");
        foreach (var i in TipTextSprite)
        {
            TipTextSpriteDict.Add(i.name,i);
        }
    }

    void ClearChengjiu()
    {
        
    }

    /// <summary>
    /// Returns null when the file is missing, and callers store that null as the level data.
    /// </summary>
    private JsonData ReadJson(string path)
    {
        JsonData jsonData = null;
        if (File.Exists(path))
        {
            string jsonStr = File.ReadAllText(path);
            jsonData = JsonMapper.ToObject(jsonStr);
        }
        else
        {
            print("文件不存在");
        }

        return jsonData;
    }

    /// <summary>
    /// Does nothing when no save exists. Otherwise it deletes the file, and Read then finds no file
    /// and restores every default before returning to Home.
    /// </summary>
    public  void DelGameData()
    {
        string path = Application.persistentDataPath + "/SquareCircle.json";
        if (File.Exists(path))
        {
            File.Delete(path);
            _data.Read();
            LoadScene("Home");
        }
    }

    public void LoadMyLevel(string Path)
    {
        IsEdit = false;
        MyLevelData = ReadJson(Path);
        Instance.LoadScene("LevelEditor");
    }

    public void EditMyLevel(string Filename, string Path)
    {
        IsEdit = true;
        // Cleared first so a failed read leaves null rather than the previously opened level.
        MyLevelData = null;
        OpenMyLevelName = Filename;
        MyLevelData = ReadJson(Path);
        Instance.LoadScene("LevelEditor");
    }
    
    public void CreateNewLevel()
    {
        IsEdit = true;
        MyLevelData = null;
        OpenMyLevelName = null;
        Instance.LoadScene("LevelEditor");
    }

    public JsonData GetMyLevel()
    {
        return MyLevelData;
    }

    public string GetLanguageText(string key)
    {
        return _data.GetLanguageText(key);
    }

    public void ChangeLanguage()
    {
         _data.ChangeLanguage();
    }

    public string GetLanguageType()
    {
        return _data.GetLanguageType();
    }

    public int GetAllLevel()
    {
        return _data.GetAllLevel();
    }

    public string GetEndScene()
    {
        return _data.GetEndScene();
    }

    public int GetLevel()
    {
        return _data.GetLevel();
    }

    public void SetLevel(int index)
    {
         _data.SetLevel(index);
    }

    public int GetNowLevel()
    {
        return _data.GetNowLevel();
    }

    public void SetNowLevel(int index)
    {
        _data.SetNowLevel(index);
    }


    /// <summary>
    /// Keeps the best time per level, where a stored 0 means none yet. It then advances the current
    /// level, clamped to the level count, and raises the unlocked level only when the new value is
    /// higher. Example: at level 45 of 45 the index becomes 46 and is clamped back to 45. Best
    /// times live in LevelTime, which Save does not serialize, so they last only for the session.
    /// </summary>
    public void updateLevelData()
    {
        var index = _data.GetNowLevel();
        var passTime = HUDControl.Instance.GetTimerValue();
        var oldTime = _data.GetPassTime(index);
        if (oldTime == 0 || passTime < oldTime)
        {
            _data.SetPassTime(index, passTime);
        }
        index++;
        if (index >= _data.GetAllLevel())
        {
            index = _data.GetAllLevel();
        }
        _data.SetNowLevel(index);
        if (index > _data.GetLevel())
        {
            _data.SetLevel(index);
        }
        _data.Save();
    }

    /// <summary>
    /// Overwrites GameData.json under Application.dataPath with the whole name-to-path map.
    /// </summary>
    public void SaveMyLevelData()
    {
        string path = Application.dataPath + "/GameData.json";
        string jsonStr = JsonMapper.ToJson(MyLeveData.Data);
        StreamWriter sw = new StreamWriter(path);
        sw.Write(jsonStr);
        sw.Close();
    }

    /// <summary>
    /// Returns false and writes nothing when the name is already registered; otherwise it registers
    /// the name and saves the map.
    /// </summary>
    public bool SaveLevelFile(string filename, string path)
    {
        bool r = true;
        if (MyLeveData.Data.ContainsKey(filename))
        {
            r = false;
        }
        else
        {
            MyLeveData.Data.Add(filename, path);
            SaveMyLevelData();
        }

        return r;
    }

    public Dictionary<string, string> GetMyLevelData()
    {
        return MyLeveData.Data;
    }
    public bool GetDebrisState(int index)
    {
        return _data.GetDebrisState(index);
    }

    /// <summary>
    /// True only when all seven stones, indices 0 to 6, have been collected.
    /// </summary>
    public bool GetDebrisAll()
    {
        return _data.GetDebrisState(0) && _data.GetDebrisState(1) && _data.GetDebrisState(2) &&
               _data.GetDebrisState(3) && _data.GetDebrisState(4) && _data.GetDebrisState(5) &&
               _data.GetDebrisState(6);
    }

    public void SetDebrisState(int index,bool state)
    {
        _data.SetDebrisState(index,state);
    }

    public bool GetPlotState(string name)
    {
        return _data.GetPlotState(name);
    }

    public void SetPlotState(string name, bool state)
    {
        _data.SetPlotState(name,state);
    }

    public int GetGameTipCount()
    {
        return _data.GetGameTipCount();
    }

    public void SetGameTipCount(int v)
    {
        _data.SetGameTipCount(v);
    }
    
    public int GetHistoryCount()
    {
        return _data.GetHistoryCount();
    }

    public void SetHistoryCount(int v)
    {
        _data.SetHistoryCount(v);
    }

    /// <summary>
    /// Resets the displayed progress to 0 before the coroutine starts, so Update counts up from
    /// zero for each load.
    /// </summary>
    public void LoadScene(string scenename)
    {
        AudioControl.Instance.StopSound();
        NowSceneName = scenename;
        LoadingUI.Instance.Show();
        _nowProgress = 0;
        StartCoroutine(LoadSceneAsync(scenename));
    }
    
    /// <summary>
    /// Removing the handler before adding it keeps exactly one subscription however many loads run.
    /// </summary>
    IEnumerator LoadSceneAsync(string scenename) {
        _async = SceneManager.LoadSceneAsync(scenename);
        SceneManager.sceneLoaded -= LoadSceneed;
        SceneManager.sceneLoaded += LoadSceneed;
        //阻止当加载完成自动切换
        _async.allowSceneActivation = false;
        //返回异步场景界面
        yield return _async;
    }

    public void LoadEndScene()
    {
        LoadScene(_data.GetEndScene());
    }

    public void Refresh()
    {
        SceneManager.LoadScene(NowSceneName);
    }

    /// <summary>
    /// Async progress stops at 0.9 while activation is held back, so any value from 0.9 up is
    /// treated as 100. Example: progress 0.45 gives a target of 45, and the counter climbs one per
    /// frame to 45 and waits. The counter can reach 100 only after at least 100 frames, about 1.7
    /// seconds at 60 fps. Clearing _async at 100 stops further updates.
    /// </summary>
    void Update() {
        if (_async == null)
        {
            return;
        }

        uint toProgress;
        if (_async.progress < 0.9f)
        {
            toProgress = (uint) (_async.progress * 100);
        }
        else
        {
            toProgress = 100;
        }

        if (_nowProgress < toProgress)
        {
            _nowProgress++;
        }
    
        if (_nowProgress == 100) {
            //允许切换
            _async.allowSceneActivation = true;
            _async = null;
        }
    }

    /// <summary>
    /// Hides the loading screen after any scene load, including the synchronous one from Refresh.
    /// </summary>
    private void LoadSceneed(Scene s,LoadSceneMode l)
    {
        LoadingUI.Instance.Hide();
    }


    private AsyncOperation _async;
    private uint _nowProgress;

    /// <summary>
    /// Shows the native save dialog and adds .json when that text appears nowhere in the chosen
    /// name. Any existing file at the target is deleted so File.Copy, which does not overwrite, can
    /// succeed.
    /// </summary>
    public void ExportMyLevel(string Filename, string path)
    {
        OpenFileName ofn = new OpenFileName();
        ofn.structSize = Marshal.SizeOf(ofn);
        ofn.filter = "json文件(*.json)\0*.json";
        ofn.file = new string(new char[256]);
        ofn.maxFile = ofn.file.Length;
        ofn.fileTitle = new string(new char[64]);
        ofn.maxFileTitle = ofn.fileTitle.Length;
        ofn.initialDir = Application.streamingAssetsPath.Replace('/', '\\');//默认路径
        ofn.title = "导出文件";
        ofn.flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x00000008; //OFN_EXPLORER|OFN_FILEMUSTEXIST|OFN_PATHMUSTEXIST|OFN_NOCHANGEDIR
        if (LocalDialog.GetSaveFileName(ofn))
        {
            string newfile = ofn.file;
            // IndexOf finds ".json" anywhere in the path, so a name like "a.json.bak" keeps its
            // form.
            if (newfile.IndexOf(".json") < 0)
            {
                newfile += ".json";
            }

            if (File.Exists(newfile))
            {
                File.Delete(newfile);
            }
            File.Copy(path,newfile);
        }
    }

    /// <summary>
    /// Copies the chosen file into LevelData under its own file title. It registers the file under
    /// the part of the title before the first dot, so "my.level.json" becomes "my". Nothing happens
    /// if that target file or name already exists, and on success the current scene reloads to show
    /// the new entry.
    /// </summary>
    public void ImportLevel()
    {
        OpenFileName ofn = new OpenFileName();
        ofn.structSize = Marshal.SizeOf(ofn);
        ofn.filter = "json文件(*.json)\0*.json";
        ofn.file = new string(new char[256]);
        ofn.maxFile = ofn.file.Length;
        ofn.fileTitle = new string(new char[64]);
        ofn.maxFileTitle = ofn.fileTitle.Length;
        ofn.initialDir = Application.streamingAssetsPath.Replace('/', '\\');//默认路径
        ofn.title = "导入文件";
        ofn.flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x00000008; //OFN_EXPLORER|OFN_FILEMUSTEXIST|OFN_PATHMUSTEXIST|OFN_NOCHANGEDIR
        if (LocalDialog.GetOpenFileName(ofn))
        {
            var title = ofn.fileTitle;
            var path = ofn.file;
            if (!File.Exists(path))
            {
                return;
            }
            string newPath = Application.dataPath + "/LevelData/" + title;

            if (!File.Exists(newPath) && !MyLeveData.Data.ContainsKey(title.Split('.')[0]))
            {
                File.Copy(path,newPath);
                var t = title.Split('.');
                MyLeveData.Data.Add(t[0],newPath);
                SaveMyLevelData();
                Instance.Refresh();
            }
        }
    }

    /// <summary>
    /// Unregisters the name, deletes the file and then saves the updated map.
    /// </summary>
    public void DelMyLevel(string Filename, string path)
    {
        MyLeveData.Data.Remove(Filename);
        File.Delete(path);
        SaveMyLevelData();
    }
}

/// <summary>
/// Holds player progress in a GameData object plus session-only fields. It maps indexed and named
/// flags onto GameData fields by reflection.
/// </summary>
class UserData
{
    /// <summary>
    /// A name and value pair used only when SaveData builds JSON.
    /// </summary>
    public class GameJsonData<T>
    {
        public string name;
        public T value;

        public GameJsonData(string _name, T _v)
        {
            name = _name;
            value = _v;
        }
    }
    
    public class GameJsonDatas
    {
        public JsonData data=new JsonData();
    }

    private GameData _gameData = new GameData();
    private int NowLevel;


  /// <summary>
  /// Count of playable levels; the end scene number is one past it.
  /// </summary>
  private int AllLevel = 45;
    private string EndScene = "Level_46";
    
    /// <summary>
    /// Best clear time per level index, filled by SetPassTime.
    /// </summary>
    Dictionary<int,float> LevelTime=new Dictionary<int, float>();
    public int GetAllLevel()
    {
        return AllLevel;
    }

    public string GetEndScene()
    {
        return EndScene;
    }

    public int GetLevel()
    {
        return _gameData.Level;
    }

    public void SetLevel(int index)
    {
        _gameData.Level = index;
    }

    public int GetNowLevel()
    {
        return NowLevel;
    }

    public void SetNowLevel(int index)
    {
        NowLevel = index;
    }

    /// <summary>
    /// Returns 0 for a level with no recorded time, which updateLevelData reads as no time yet.
    /// </summary>
    public float GetPassTime(int index)
    {
        float r = 0;
        if (LevelTime.ContainsKey(index))
        {
            r = LevelTime[index];
        }

        return r;
    }
    
    public void SetPassTime(int index,float time)
    {
        LevelTime[index] = time;
    }

    /// <summary>
    /// These strings are also the values stored under the Language PlayerPrefs key.
    /// </summary>
    private const string CN="中文";
    private const string EN="英文";
    private string Language=CN;
    private Dictionary<string,string> CurrentLanguage=new Dictionary<string, string>();
    /// <summary>
    /// Falls back to the key itself when the current table has no entry, so missing text shows its
    /// key.
    /// </summary>
    public string GetLanguageText(string key)
    {
        string r = key;
        if (CurrentLanguage.ContainsKey(key))
        {
            r = CurrentLanguage[key];
        }

        
        return r;
    }

    public string GetLanguageType()
    {
        return Language;
    }
    /// <summary>
    /// Reads the field named "Stone" plus the index. Valid indices are 0 to 6, the fields Read
    /// sets; any other index makes GetField return null and the cast throw.
    /// </summary>
    public bool GetDebrisState(int index)
    {
        return (bool)_gameData.GetType().GetField("Stone"+index).GetValue(_gameData);
    }

    public void SetDebrisState(int index,bool state)
    {
        _gameData.GetType().GetField("Stone"+index).SetValue(_gameData,state);
    }

    /// <summary>
    /// Valid names are L0_First, L0_End and L40_RectEnd, the PlotState_ fields set in Read; other
    /// names throw.
    /// </summary>
    public bool GetPlotState(string name)
    {
        return (bool)_gameData.GetType().GetField("PlotState_"+name).GetValue(_gameData);
    }

    /// <summary>
    /// Saves at once, unlike SetDebrisState, which leaves saving to a later Save call.
    /// </summary>
    public void SetPlotState(string name,bool state)
    {
        _gameData.GetType().GetField("PlotState_"+name).SetValue(_gameData,state);
        Save();

    }

    public int GetGameTipCount()
    {
        return _gameData.GameTipCount;
    }
    
    /// <summary>
    /// Capped at 6, with no lower bound. Example: 9 is stored as 6, while -1 is stored as is.
    /// </summary>
    public void SetGameTipCount(int v)
    {
        if (v > 6)
        {
            v = 6;
        }
        _gameData.GameTipCount = v;
        Save();
    }
    
    public int GetHistoryCount()
    {
        return _gameData.HistoryCount;
    }
    
    public void SetHistoryCount(int v)
    {
        if (v > 6)
        {
            v = 6;
        }
        _gameData.HistoryCount = v;
        Save();
    }
    
    /// <summary>
    /// Writes every GameData field as JSON, replacing the previous save file.
    /// </summary>
    public void Save()
    {
        var jsonStr = JsonMapper.ToJson(_gameData);
        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/SquareCircle.json");
        sw.Write(jsonStr);
        sw.Close(); 
    }
    
    public void SaveData<T>(string _Field, T Value)
    {
        GameJsonData<T> jsonData = new GameJsonData<T>(_Field, Value);
        GameJsonData<bool> c = new GameJsonData<bool>(_Field, true);
        GameJsonDatas instance = new GameJsonDatas()
        {
            data =
            {
                jsonData,
                c // 数据写入示例
            }
        };
        string Json = JsonMapper.ToJson(instance);
    }
    /// <summary>
    /// Sets every default first, then overrides only the keys found in the file. A missing file or
    /// a missing key therefore keeps its default, for example Level 1 and 3 tips.
    /// </summary>
    public void Read()
    {
        string path = Application.persistentDataPath+"/SquareCircle.json";
        _gameData.Level =1;
        NowLevel = _gameData.Level;
        _gameData.Stone0 = false;
        _gameData.Stone1 = false;
        _gameData.Stone2 = false;
        _gameData.Stone3 = false;
        _gameData.Stone4 = false;
        _gameData.Stone5 = false;
        _gameData.Stone6 = false;

        //剧情显示状态
        _gameData.PlotState_L0_First = false;
        _gameData.PlotState_L0_End = false;
        _gameData.PlotState_L40_RectEnd = false;


        _gameData.GameTipCount = 3;
        _gameData.HistoryCount = 3;
        
        JsonData jsonData=null;
        if (File.Exists(path))
        {
            string jsonStr = File.ReadAllText(Application.persistentDataPath+"/SquareCircle.json");
            jsonData = JsonMapper.ToObject(jsonStr);
            if (jsonData.ContainsKey("Level"))
            {
                 _gameData. Level = int.Parse(jsonData["Level"].ToString());
            }

            // The current level starts equal to the unlocked level after a load.
            NowLevel = _gameData.Level;
            if (jsonData.ContainsKey("Stone0"))
            {
                _gameData.Stone0 =  bool.Parse(jsonData["Stone0"].ToString());
            }
            if (jsonData.ContainsKey("Stone1"))
            {
                _gameData.Stone1 = bool.Parse(jsonData["Stone1"].ToString());
            }
            if (jsonData.ContainsKey("Stone2"))
            {
                _gameData.Stone2 = bool.Parse(jsonData["Stone2"].ToString());
            }
            if (jsonData.ContainsKey("Stone3"))
            {
                 _gameData.Stone3 =  bool.Parse(jsonData["Stone3"].ToString());
            }
            if (jsonData.ContainsKey("Stone4"))
            {
                 _gameData.Stone4 = bool.Parse(jsonData["Stone4"].ToString());
            }
            if (jsonData.ContainsKey("Stone5"))
            {
                _gameData.Stone5 = bool.Parse(jsonData["Stone5"].ToString());
            }
            if (jsonData.ContainsKey("Stone6"))
            {
                 _gameData.Stone6 = bool.Parse(jsonData["Stone6"].ToString());
            }
            
            
            
            
            if (jsonData.ContainsKey("PlotState_L0_First"))
            {
                _gameData.PlotState_L0_First = bool.Parse(jsonData["PlotState_L0_First"].ToString());
            }
            if (jsonData.ContainsKey("PlotState_L0_End"))
            {
                 _gameData.PlotState_L0_End = bool.Parse(jsonData["PlotState_L0_End"].ToString());
            }
            if (jsonData.ContainsKey("PlotState_L40_RectEnd"))
            {
                 _gameData.PlotState_L40_RectEnd = bool.Parse(jsonData["PlotState_L40_RectEnd"].ToString());
            }
            if (jsonData.ContainsKey("GameTipCount"))
            {
                _gameData.GameTipCount = int.Parse(jsonData["GameTipCount"].ToString());
            }
            if (jsonData.ContainsKey("HistoryCount"))
            {
                _gameData.HistoryCount = int.Parse(jsonData["HistoryCount"].ToString());
            }


        }
        
        
        //读取语言文本
        if (PlayerPrefs.HasKey("Language"))
        {
            // The language chosen with ChangeLanguage is stored in PlayerPrefs rather than the
            // JSON save, so DelGameData does not reset it.
            Language = PlayerPrefs.GetString("Language");
        }
        LoadLanguage();
    }

    /// <summary>
    /// Any stored value other than the Chinese constant selects the English table.
    /// </summary>
    public void LoadLanguage()
    {
        if (Language == CN)
        {
            //加载中文
            CurrentLanguage = LanguageClass.CN;
        }
        else
        {
            //加载英文
            CurrentLanguage = LanguageClass.EN;
        }
    }
    /// <summary>
    /// Toggles between the two languages, stores the choice and reloads the text table, so
    /// GetLanguageText returns the new language at once.
    /// </summary>
    public void ChangeLanguage()
    {
        if (Language == CN)
        {
            Language = EN;
        }
        else
        {
            Language = CN;
        }   
        PlayerPrefs.SetString("Language",Language);
        LoadLanguage();
    }
}
