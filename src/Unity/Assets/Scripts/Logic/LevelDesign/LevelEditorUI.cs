/*
 * Drives one dropdown in the level editor. Its button toggles a group of item buttons. Picking an
 * item copies this list's type and TypeValue, the item index and the item sprite into the shared
 * CurrentBrick. It also updates the preview image and the description text, then closes the group.
 * Item listeners are wired only when BricksGroup is assigned, and every click is ignored while
 * Game.DialogState is true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DropList : MonoBehaviour
{
	//当前砖块
	[Header("当前砖块")]
	public CurrentBrick _CurrentBrick;

	[Header("选中砖块")]
	public Image SelectBrick;

	[Header("砖块组")]
	public GameObject BricksGroup;

	[Header("子类")]
	public List<ListItem> Items;

	[Header("子类说明文字")]
	public List<Text> ItemsText;

	[Header("当前说明文字")]
	public Text ItemText;

	[Header("下拉按钮")]
	public Button DropBtn;

	[Header("类型")]
	public string type;

	[Header("类型值")]
	public int TypeValue;

	public int NpcID;

	private ListItem _ListItem;

	/// <summary>
	/// GroupState tracks whether the group is shown and starts as false.
	/// </summary>
	private bool GroupState;

	void Start()
	{


		_ListItem = this.GetComponent<ListItem>();

		if (BricksGroup != null)
		{
			HideGroup();
			for (int i = 0; i < Items.Count; i++)
			{
				var _btn = Items[i].gameObject.GetComponent<Button>();
				// The index is copied into a local first, so each listener keeps its own value
				// instead of sharing the loop variable. It comes from GetIndex, not from i.
				int index = Items[i].GetIndex();
				_btn.onClick.AddListener(() => Click(index));
			}
		}

		if (DropBtn != null)
		{
			var _btn = DropBtn.GetComponent<Button>();
			_btn.onClick.AddListener(ToggleGroup);
		}
	}

	//子类点击
	private void Click(int npcID)
	{
		if(Game.DialogState){
			return;
		}
		// The item index is used as a position in Items and ItemsText, so each Index must match
		// list order. For example, Index 2 reads Items[2] and ItemsText[2].
		Sprite s = Items[npcID].GetImageSprite();
		SelectBrick.sprite = s;
		this.NpcID = npcID;

		_CurrentBrick.SetBrickType(type);
		_CurrentBrick.SetTypeValue(TypeValue);
		_CurrentBrick.SetBrickNpcID(npcID);
		_CurrentBrick.SetImg(s);
		SelectBrick.sprite = s;

		if (ItemText != null && ItemsText.Count != 0)
		{
			ItemText.text = ItemsText[npcID].text;
		}



		print("子元素点击");
		// The group is open when an item is picked, so this call hides it.
		ToggleGroup();
	}

	//切换组展示
	private void ToggleGroup()
	{
		if(Game.DialogState){
			return;
		}

		print("切换"+GroupState.ToString());
		if (GroupState)
		{
			HideGroup();
			return;
		}

		ShowGroup();

		//设置只显示一个
		LevelEditorCanvas.Instance.ClickBtn(GetComponent<Button>());
	}

	//显示组
	private void ShowGroup()
	{
		print("显示组");
		GroupState = true;
		if (BricksGroup != null)
		{
			BricksGroup.SetActive(true);
		}
	}

	public void HideGroup()
	{
		print("隐藏组");
		GroupState = false;
		if (BricksGroup != null)
		{
			BricksGroup.SetActive(false);
		}
	}

	//组选中
	public void Choose()
	{
		_ListItem.Choose();
	}

	//取消选中
	public void UnChoose()
	{
		_ListItem.UnChoose();
	}
}
