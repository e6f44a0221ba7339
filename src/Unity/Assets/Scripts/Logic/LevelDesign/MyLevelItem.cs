/*
 * One row in a list of saved custom levels. The owner sets the file name, which also becomes the
 * label, and the path. Each of the row's four buttons passes these to Game.Instance to edit, run,
 * export or delete that level.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyLevelItem : MonoBehaviour
{
	[Header("名称")]
	public Text LevelName;

	[Header("编辑按钮")]
	public Button EditBtn;

	[Header("运行按钮")]
	public Button RunBtn;

	[Header("导出按钮")]
	public Button ExportBtn;

	[Header("删除按钮")]
	public Button DelBtn;

	private string FileName;
	private string FilePath;

	// Start is called before the first frame update
	void Start()
	{
		EditBtn.onClick.AddListener(EditMyLevel);
		RunBtn.onClick.AddListener(RunMyLevel);
		ExportBtn.onClick.AddListener(ExportMyLevel);
		DelBtn.onClick.AddListener(DelMyLevel);
	}

	public void SetFileName(string n)
	{
		FileName = n;
		LevelName.text = n;
	}

	public string GetFileName(){
		return FileName;
	}

	public void SetFilePath(string p)
	{
		FilePath = p;
	}
	
	public string GetFilePath(){
		return FilePath;
	}
	//编辑自定义关卡
	private void EditMyLevel()
	{
		print("编辑关卡 " + FileName);
		Game.Instance.EditMyLevel(FileName,FilePath);
	}

	//运行自定义关卡
	private void RunMyLevel()
	{
		print("运行关卡 " + FileName);
		
		// Running needs only the path, and the name is used just for the log line.
		Game.Instance.LoadMyLevel(FilePath);
	}

	//导出自定义关卡
	private void ExportMyLevel()
	{
		print("导出关卡 " + FileName);
		Game.Instance.ExportMyLevel(FileName,FilePath);
	}

	//删除自定义关卡
	private void DelMyLevel()
	{
		print("删除关卡 " + FileName);
		Game.Instance.DelMyLevel(FileName,FilePath);

		// Refresh runs right after the delete in the same handler, and this item keeps its name
		// and path.
		Game.Instance.Refresh();
	}
}
