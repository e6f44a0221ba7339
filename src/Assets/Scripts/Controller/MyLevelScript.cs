/*
 * Runs the my-levels page. On start it wires the back, create and import buttons, then fills the
 * container with one item per saved level returned by Game, using the key as the file name and the
 * value as the path. Button actions are passed on to Game. The page-state flag is set on start and
 * cleared before loading the level panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyLevelScript : MonoBehaviour
{
    public static MyLevelScript Instance;

    [Header("导入关卡按钮")]
    public Button ImportBtn;
    [Header("新建关卡")]
    public Button CreateLevelBtn;
    [Header("返回按钮")]
    public Button Btn_Back;
    [Header("容器")]
    public GameObject MyLevelContainer;
    [Header("预制体")]
    public MyLevelItem _myLevelItem;


    private void Awake()
    {
        // The instance is set in Awake so other scripts can reach this page before its Start runs.
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        Game.MyLevelPageState = true;
        Btn_Back.onClick.AddListener(BackLevelPanel);
        CreateLevelBtn.onClick.AddListener(CreateLevel);
        ImportBtn.onClick.AddListener(ImportLevel);

        Dictionary<string,string> myleveldata = Game.Instance.GetMyLevelData();
        foreach (KeyValuePair<string,string> item in myleveldata)
        {
            MyLevelItem _Make = Instantiate(_myLevelItem);
            _Make.SetFileName(item.Key);
            _Make.SetFilePath(item.Value);
            _Make.transform.SetParent(MyLevelContainer.transform);
            // SetParent keeps the world scale by default, so the local scale is set back to 1 to
            // make each item match the container's scale.
            _Make.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
        }
    }

    /// <summary>
    /// 返回关卡面板
    /// </summary>
    public void BackLevelPanel()
    {
        Game.MyLevelPageState = false;
        Game.Instance.LoadScene("LevelPanel");
    }

    private void ImportLevel()
    {
        Game.Instance.ImportLevel();
    }
    
    //创建新关卡
    private void CreateLevel()
    {
        Game.Instance.CreateNewLevel();
    }
}
