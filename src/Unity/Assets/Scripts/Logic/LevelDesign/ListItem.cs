using UnityEngine;
using UnityEngine.UI;

public class ListItem : MonoBehaviour
{
	//子类图片
	public Image _img;

	//子类索引
	public int Index;

	//子类选中UI
	public Image SelectBg;

	//是否选中
	private bool IsChoose;

	// Start is called before the first frame update
	void Start()
	{
		this.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(60, 32);
		HideSelectImg();
	}

	public void Choose()
	{
		ShowSelectImg();
		IsChoose = true;
	}

	public void UnChoose()
	{
		HideSelectImg();
		IsChoose = false;
	}
	//获取图片精灵
	public Sprite GetImageSprite()
	{
		return _img.sprite;
	}

	//获取当前索引
	public int GetIndex()
	{
		return Index;
	}
	//显示选中图片
	private void ShowSelectImg()
	{
		if (SelectBg != null)
		{
			SelectBg.gameObject.SetActive(true);
		}
	}
	//隐藏选中图片
	private void HideSelectImg()
	{
		if (SelectBg != null)
		{
			SelectBg.gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update()
	{
	}

}
