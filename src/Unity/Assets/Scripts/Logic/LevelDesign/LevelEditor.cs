/*
 * Builds and edits a 2D level on a brick grid. Start reads the stored level JSON, sets the camera
 * size and creates bricks, NPCs and ends under three containers. In edit mode it removes physics
 * components so placed objects stay still. In edit mode, Update snaps a preview object to the grid
 * each frame. While the mouse is held, Update either erases tagged objects under the pointer or
 * creates a new one where the spot is free. SetBrickRange writes the Viewport bounds that Update
 * checks and SaveLevelData uses. SaveLevelData turns the containers' children back into JSON and
 * writes them to a file.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

//关卡编辑器
public class LevelEditor : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so other scripts can reach the editor from their Start or later.
	/// </summary>
	public static LevelEditor Instance;

	public Camera mainCamera;

	[Header("关卡容器")]
	public GameObject LevelContainer;

	[Header("玩家容器")]
	public GameObject NpcContainer;

	[Header("终点容器")]
	public GameObject EndContainer;

	[Header("砖块范围  左上")]
	public Transform RangeLeftTop;
	[Header("砖块范围  左下")]
	public Transform RangeLeftDown;
	[Header("砖块范围  右上")]
	public Transform RangeRightTop;
	[Header("砖块范围  右下")]
	public Transform RangeRightDown;

	public GameObject Brick;
	/// <summary>
	/// Each brick list is indexed by the npcID read in CreateBrick, so it needs an entry for every
	/// npcID a level uses.
	/// </summary>
	[Header("普通砖块")]
	public List<GameObject> BricksDefault;
	[Header("向上砖块")]
	public List<GameObject> BricksUp;
	[Header("向下砖块")]
	public List<GameObject> BricksDown;
	[Header("向左砖块")]
	public List<GameObject> BricksLeft;
	[Header("向右砖块")]
	public List<GameObject> BricksRight;
	[Header("隐藏砖块")]
	public List<GameObject> BricksHide;
    [Header("移动砖块")]
    public List<GameObject> BricksMove;


	[Header("方块")]
	public GameObject Npc_Rect;
	[Header("方块终点")]
	public GameObject End_Rect;
	[Header("圈")]
	public GameObject Npc_Circle;
	[Header("圈终点")]
	public GameObject End_Circle;
	[Header("小圈")]
	public GameObject Npc_MCircle;
	[Header("小圈终点")]
	public GameObject End_MCircle;

	//当前选中砖块
	public GameObject _CurrentBrick;

	[Header("玩家控制器")]
	public PlayerControl _PlayerControl;

	[Header("滑动条")]
	public Slider _slider;

	//砖块规格
	private const float BrickW = 0.72f;
	/// <summary>
	/// Grid cell size in world units; snapping, range and save offsets are all multiples of these.
	/// </summary>
	private const float BrickH = 0.48f;

	/// <summary>
	/// Placement bounds written by SetBrickRange; until Start calls it they are all zero.
	/// </summary>
	private float ViewportLeft;
	private float ViewportRight;
	private float ViewportTop;
	private float ViewportDown;

	//鼠标是否按下
	[HideInInspector]
	public bool IsMouseDown;

	/// <summary>
	/// Refreshed every edit frame from the preview's type value.
	/// </summary>
	private bool IsEraser;
	[HideInInspector]
	public bool IsMoveSlide;

	/// <summary>
	/// Runs before any Start, so Instance is ready when other objects start.
	/// </summary>
	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		//渲染关卡
		JsonData MyLevel = Game.Instance.GetMyLevel();
		// With no stored level, nothing is rendered, but the brick range is still computed below.
		if (MyLevel != null)
		{
			float sceneSize = float.Parse(MyLevel["SceneSize"].ToString());
			SetSceneSize(sceneSize);

			RenderBricks(MyLevel["Bricks"]);
			RenderNpcs(MyLevel["Npcs"]);
			RenderEnds(MyLevel["Ends"]);
		}

		//添加监听缩放滑动条事件
		_slider.onValueChanged.AddListener(ChangeValueSlider);

		// Runs after the camera size is set from the level, so the range fits the loaded size.
		SetBrickRange();
	}

	//设置场景容量
	private void SetSceneSize(float size)
	{
		mainCamera.orthographicSize = size;
	}

	private void ChangeValueSlider(float value)
	{
		UpdateCameraSize(value);
		// Blocks placement while the slider is dragged; Update clears it on mouse release.
		IsMoveSlide = true;
	}

	//渲染砖块
	private void RenderBricks(JsonData BrickData)
	{
		foreach (JsonData key in BrickData)
		{
			GameObject Block = CreateBrick(key);

			// Parented first, so the world position set next stays as read from the JSON.
			Block.transform.parent = LevelContainer.transform;
			Vector2 pos = new Vector2(float.Parse(key["x"].ToString()), float.Parse(key["y"].ToString()));

			Block.transform.position = pos;
		}
	}

	//创建砖块
	private GameObject CreateBrick(JsonData key)
	{
		// npcID defaults to 0 when absent and selects which prefab from the type's list is used.
		int Type = int.Parse(key["type"].ToString());
		int NpcID = 0;

		//颜色
		if (key.ContainsKey("npcID"))
		{
			NpcID = int.Parse(key["npcID"].ToString());
		}

		GameObject NBrick = null;
		Brick _MoveBrick = null;

		switch (Type)
		{
			//渲染普通砖块
			case (int)BrickType.Default:
				NBrick = GameObject.Instantiate(BricksDefault[NpcID]);
				if (key.ContainsKey("color"))
				{
					string color = key["color"].ToString();
					NBrick.GetComponent<EditBrick>().SetColor(color);
				}
				// Type and npcID are stored on EditBrick because SaveLevelData reads them back
				// from there.
				NBrick.GetComponent<EditBrick>().SetType((int)BrickType.Default);
				NBrick.GetComponent<EditBrick>().SetNpcID(NpcID);
				break;

			//渲染向上砖块
			case (int)BrickType.Up:
				NBrick = GameObject.Instantiate(BricksUp[NpcID]);
				_MoveBrick = NBrick.GetComponent<UpBrick>();

				if (key.ContainsKey("endY"))
				{
					float endY = float.Parse(key["endY"].ToString());
					print("渲染终点位置" + endY);
					// SetUpEnd receives the stored endY, but SaveLevelData writes a fresh value
					// derived from the current range.
					NBrick.GetComponent<EditBrick>().SetUpEnd(endY);
				}
				NBrick.GetComponent<EditBrick>().SetType((int)BrickType.Up);
				NBrick.GetComponent<EditBrick>().SetNpcID(NpcID);
				break;

			//渲染向下砖块
			case (int)BrickType.Down:
				NBrick = GameObject.Instantiate(BricksDown[NpcID]);
				_MoveBrick = NBrick.GetComponent<DownBrick>();

				if (key.ContainsKey("endY"))
				{
					float endY = float.Parse(key["endY"].ToString());
					NBrick.GetComponent<EditBrick>().SetDownEnd(endY);
				}
				NBrick.GetComponent<EditBrick>().SetType((int)BrickType.Down);
				NBrick.GetComponent<EditBrick>().SetNpcID(NpcID);
				break;

			//渲染向左砖块
			case (int)BrickType.Left:
				NBrick = GameObject.Instantiate(BricksLeft[NpcID]);
				_MoveBrick = NBrick.GetComponent<MoveBrick>();
				NBrick.GetComponent<EditBrick>().SetType((int)BrickType.Left);
				NBrick.GetComponent<EditBrick>().SetNpcID(NpcID);
				break;

			//渲染向右砖块
			case (int)BrickType.Right:
				NBrick = GameObject.Instantiate(BricksRight[NpcID]);
				_MoveBrick = NBrick.GetComponent<MoveBrick>();
				NBrick.GetComponent<EditBrick>().SetType((int)BrickType.Right);
				NBrick.GetComponent<EditBrick>().SetNpcID(NpcID);
				break;

			//渲染隐藏砖块
			case (int)BrickType.Hide:
				NBrick = GameObject.Instantiate(BricksHide[NpcID]);
				_MoveBrick = NBrick.GetComponent<HideBrick>();
				NBrick.GetComponent<EditBrick>().SetType((int)BrickType.Hide);
				NBrick.GetComponent<EditBrick>().SetNpcID(NpcID);
				break;
            //渲染移动砖块
            case (int)BrickType.Move:
                NBrick = GameObject.Instantiate(BricksMove[NpcID]);

                if (key.ContainsKey("dir"))
                {
                    int Dir = int.Parse(key["dir"].ToString());
                    NBrick.GetComponent<EditBrick>().SetMoveDir(Dir);
                }

                _MoveBrick = NBrick.GetComponent<MoveBrick>();
                NBrick.GetComponent<EditBrick>().SetType((int)BrickType.Move);
                NBrick.GetComponent<EditBrick>().SetNpcID(NpcID);
                break;
        }

		//编辑器去除物理效果
		if (Game.IsEdit && _MoveBrick != null)
		{
			Destroy(_MoveBrick);
		}

		return NBrick;
	}

	//创建NPC
	private GameObject CreateNpc(int npcId)
	{
		GameObject Npc = null;
		// Picks the prefab by NPC id. The same mapping is repeated in CreateNpcEnd and in the two
		// Render methods.
		if (npcId == (int)NpcType.RECT)
		{
			Npc = GameObject.Instantiate(Npc_Rect);
		}
		else if (npcId == (int)NpcType.CIRCLE)
		{
			Npc = GameObject.Instantiate(Npc_Circle);
		}
		else if (npcId == (int)NpcType.MCIRCLE)
		{
			Npc = GameObject.Instantiate(Npc_MCircle);
		}

		//编辑器去除物理效果
		if (Game.IsEdit)
		{
			Destroy(Npc.GetComponent<Rigidbody2D>());
		}

		return Npc;
	}

	//创建NPC终点
	private GameObject CreateNpcEnd(int npcId)
	{
		GameObject End = null;
		print("EndID" + npcId);
		if (npcId == (int)NpcType.RECT)
		{
			End = GameObject.Instantiate(End_Rect);
		}
		else if (npcId == (int)NpcType.CIRCLE)
		{
			End = GameObject.Instantiate(End_Circle);
		}
		else if (npcId == (int)NpcType.MCIRCLE)
		{
			End = GameObject.Instantiate(End_MCircle);
		}

		//编辑器去除物理效果
		if (Game.IsEdit)
		{
			Destroy(End.GetComponent<Rigidbody2D>());
		}

		return End;
	}
	//渲染Npc
	private void RenderNpcs(JsonData Npcs)
	{
		foreach (JsonData key in Npcs)
		{
			int Type = int.Parse(key["type"].ToString());
		   
			Vector2 pos = new Vector2(float.Parse(key["x"].ToString()), float.Parse(key["y"].ToString()));
			
			GameObject Npc = null;
			
		   
			switch (Type)
			{
				//渲染Npc
				case (int)NpcType.RECT:
					Npc = GameObject.Instantiate(Npc_Rect);
					break;
				//渲染Npc_Circle
				case (int)NpcType.CIRCLE:
					Npc = GameObject.Instantiate(Npc_Circle);
					break;
				//渲染Npc_MCircle
				case (int)NpcType.MCIRCLE:
					Npc = GameObject.Instantiate(Npc_MCircle);
					break;
			}

			Npc.transform.position = pos;
			Npc.transform.parent = NpcContainer.transform;
			if (Game.IsEdit)
			{
				Destroy(Npc.GetComponent<Rigidbody2D>());
			}
			else
			{
				// In play mode each NPC is registered with the player controller. The count is
				// updated and the index reset to 0 on every iteration, so the final values reflect
				// all loaded NPCs.
				_PlayerControl.npcs.Add(Npc);
				_PlayerControl.SetPlayerCount(_PlayerControl.npcs.Count);
				_PlayerControl.SetPlayerIndex(0);
			}
		}
	}

	//渲染NPC终点
	private void RenderEnds(JsonData Ends)
	{
		foreach (JsonData key in Ends)
		{
			int Type = int.Parse(key["type"].ToString());
			Vector2 pos = new Vector2(float.Parse(key["x"].ToString()), float.Parse(key["y"].ToString()));
			GameObject End = null;

			switch (Type)
			{
				//渲染RECT
				case (int)NpcType.RECT:
					End = GameObject.Instantiate(End_Rect);
					break;
				//渲染CIRCLE
				case (int)NpcType.CIRCLE:
					End = GameObject.Instantiate(End_Circle);
					break;
				//渲染MCIRCLE
				case (int)NpcType.MCIRCLE:
					End = GameObject.Instantiate(End_MCircle);
					break;
			}

			// Ends are placed at the raw stored position, with no grid snapping.
			End.transform.position = pos;
			End.transform.parent = EndContainer.transform;
			if (Game.IsEdit)
			{
				Destroy(End.GetComponent<Rigidbody2D>());
			}
		}
	}

	//更新相机尺寸
	public void UpdateCameraSize(float size)
	{
		mainCamera.orthographicSize = size;
		// A new camera size changes the visible area, so the placement bounds and corner markers
		// are recomputed.
		SetBrickRange();
	}

	//设置砖块范围区域
	private void SetBrickRange()
	{
		// Depth 1 is in front of the camera; for an orthographic camera it does not change x or y.
		Vector3 LeftBottom = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 1));

		Vector3 RightTop = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 1));

		float Left = LeftBottom.x;
		float Right = RightTop.x;
		float Top = RightTop.y;
		float Bottom = LeftBottom.y;

		float Width = Right - Left;
		float Height = Top - Bottom;

		// Cols and rows are whole cells that fit the view, minus a margin. Example with
		// orthographic size 5 and 16:9: width 17.78 gives (int)24.69 - 3 = 21 cols; height 10
		// gives (int)20.83 - 5 = 15 rows.
		int Col = (int)(Width / BrickW) - 3;
		int Row = (int)(Height / BrickH) - 5;

		// Col/2 and Row/2 use integer division, and the bounds are built around world x = 0 and y
		// = 0, not the camera centre. With 21 cols and 15 rows: left -7.92, right 7.92, top 7*0.48
		// - 0.48 = 2.88, down -3.84.
		float VLeft = (-(Col / 2) * BrickW) - BrickW;
		float VRight = (Col / 2) * BrickW + BrickW;
		float VTop = (Row / 2) * BrickH - BrickH;
		float VDown = (-(Row / 2) * BrickH) - BrickH;

		print("col" + Col);
		print("row" + Row);

		print("top" + VTop);
		print("down" + VDown);

		ViewportLeft = VLeft;
		ViewportRight = VRight;
		ViewportTop = VTop;
		ViewportDown = VDown;

		// Corner markers sit 0.2 inside the bounds.
		RangeLeftTop.position = new Vector2(VLeft + 0.2f, VTop - 0.2f);
		RangeLeftDown.position = new Vector2(VLeft + 0.2f, VDown + 0.2f);
		RangeRightTop.position = new Vector2(VRight - 0.2f, VTop - 0.2f);
		RangeRightDown.position = new Vector2(VRight - 0.2f, VDown + 0.2f);

	}


	//保存关卡数据
	public void SaveLevelData(string FileName, bool Allow = false)
	{
		print("存储");
		AllData alldata = new AllData();

		//存储场景容量
		alldata.SceneSize = mainCamera.orthographicSize;

		List<NpcsData> npcsData = new List<NpcsData>();
		// GetComponentInChildren<Transform>() finds the container's own Transform first, so this
		// iterates the container's direct children.
		for (int i = 0; i < NpcContainer.GetComponentInChildren<Transform>().childCount; i++)
		{
			Vector2 pos = NpcContainer.GetComponentInChildren<Transform>().GetChild(i).position;

			double x = pos.x;
			double y = pos.y;
			int type = 0;

			// The tag decides the saved type: Circle and MCircle map to their NpcType, and any
			// other tag saves as 0.
			if (NpcContainer.GetComponentInChildren<Transform>().GetChild(i).tag == "Circle")
			{
				type = (int)NpcType.CIRCLE;
			}
			else if (NpcContainer.GetComponentInChildren<Transform>().GetChild(i).tag == "MCircle")
			{
				type = (int)NpcType.MCIRCLE;
			}

			var npcData = new NpcsData();
			npcData.Init(type, x, y);

			npcsData.Add(npcData);

		}

		alldata.Npcs = npcsData;

		//获取终点数据
		List<EndsData> endsData = new List<EndsData>();

		for (int i = 0; i < EndContainer.GetComponentInChildren<Transform>().childCount; i++)
		{
			Vector2 pos = EndContainer.GetComponentInChildren<Transform>().GetChild(i).position;
			double x = pos.x;
			double y = pos.y;
			int type = 0;

			// Ends are classified by their End component's TargetName, not by tag.
			string TargetName = EndContainer.GetComponentInChildren<Transform>().GetChild(i).GetComponent<End>().TargetName;

			if (TargetName == "Circle")
			{
				type = (int)NpcType.CIRCLE;
			}
			else if (TargetName == "MCircle")
			{
				type = (int)NpcType.MCIRCLE;
			}
			EndsData endData = new EndsData();
			endData.Init(type, x, y);

			endsData.Add(endData);
		}

		alldata.Ends = endsData;

		//获取砖块数据
		List<BricksData> bricksData = new List<BricksData>();
		for (int i = 0; i < LevelContainer.GetComponentInChildren<Transform>().childCount; i++)
		{
			Vector2 pos = LevelContainer.GetComponentInChildren<Transform>().GetChild(i).position;

			double x = pos.x;
			double y = pos.y;

		   
			// Every brick saves an EndY from the current range, not its own loaded value. Example
			// with top 2.88: non-Down bricks store 2.40, and Down bricks store the bottom bound
			// instead.
			double EndY = ViewportTop - BrickH;
			//砖块类型
			int type = LevelContainer.GetComponentInChildren<Transform>().GetChild(i).GetComponent<EditBrick>().GetBrickType();
		   
			if(type == (int)BrickType.Down){
				EndY = ViewportDown;
			}


			//NPC类型
			int NpcID = LevelContainer.GetComponentInChildren<Transform>().GetChild(i).GetComponent<EditBrick>().GetNpcID();

			BricksData brickData = new BricksData();
			brickData.Init(type,NpcID, x, y, EndY);

			bricksData.Add(brickData);
		}

		alldata.Bricks = bricksData;

		//数据保存地址
		string path = Application.dataPath + "/LevelData/" + FileName + ".json";

		//查询此文件是否存在（通过名称）
		if (!Game.Instance.SaveLevelFile(FileName,path))
		{
			// SaveLevelFile returning false leads here. The file is overwritten only when Allow is
			// true; otherwise nothing is written and no alert is shown. OpenMyLevelName is updated
			// only on the other branch.
			print("文件已经存在");
			if (Allow)
			{
				//转化为json格式
				string jsondata = JsonMapper.ToJson(alldata);
				//保存到本地
				StreamWriter sw = new StreamWriter(path);
				sw.Write(jsondata);
				sw.Close();
				print("文件覆盖成功");
				DialogUI.Instance.Alert("保存成功", 2);
			}
		}
		else
		{
			//转化为json格式
			string jsondata = JsonMapper.ToJson(alldata);
			//保存到本地
			StreamWriter sw = new StreamWriter(path);
			sw.Write(jsondata);
			sw.Close();
			print("文件保存成功");
			DialogUI.Instance.Alert("保存成功", 2);

			Game.Instance.OpenMyLevelName = FileName;
		}
	}

	private void Update()
	{
		//不是编辑模式 或者菜单开启或者保存界面开启
		if (!Game.IsEdit || Game.MenuState || Game.LevelEditSavePage || Game.DialogState)
		{
			//界面开启时松开鼠标
			if (Input.GetMouseButtonUp(0))
			{
				IsMouseDown = false;
				IsMoveSlide = false;
			}
			return;
		}

		//鼠标屏幕转世界坐标
		Vector2 Mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
		//当前创建砖块类型
		string Type = _CurrentBrick.GetComponent<CurrentBrick>().GetBrickType();
		// Only bricks snap to the grid; NPCs and ends follow the raw mouse position.
		if (Type == "Brick")
		{
			//当前点击的方块位置
			float FloatX = Mathf.Abs(Mouse.x / BrickW);
			float FloatY = Mathf.Abs(Mouse.y / BrickH);
			float OffetX = 0;
			float OffetY = 0;
			if (Mouse.x > 0)
			{
				// Snaps to the centre of the cell under the mouse. Example: x = 1.0 gives 1/0.72 =
				// 1.39, ceil to 2, and 2*0.72 - 0.36 = 1.08. x = -1.0 gives floor(-1.39) = -2, and
				// -1.44 + 0.36 = -1.08.
				FloatX = Mathf.Ceil(FloatX);
				OffetX = -0.36f;
			}
			else
			{
				FloatX = Mathf.Floor(-FloatX);
				OffetX = 0.36f;
			}
			if (Mouse.y > 0)
			{
				FloatY = Mathf.Ceil(FloatY);
				OffetY = -0.24f;
			}
			else
			{
				FloatY = Mathf.Floor(-FloatY);
				OffetY = 0.24f;
			}

			Mouse.x = FloatX * BrickW + OffetX;
			Mouse.y = FloatY * BrickH + OffetY;

		}

		//切换选中砖块位置
		_CurrentBrick.transform.position = Mouse;


		//是否滑动调整相机容量
		if (IsMoveSlide && Input.GetMouseButtonUp(0))
		{
			IsMoveSlide = false;
		}

		if (IsMoveSlide)
		{
			return;
		}

		//设置砖块有效范围
		bool PointState = true;

		// The range only restricts bricks; NPC and end placement ignores PointState.
		if (Mouse.x > this.ViewportRight || Mouse.x < this.ViewportLeft || Mouse.y > this.ViewportTop || Mouse.y < this.ViewportDown)
		{
			PointState = false;
		}

		float OBrickX = 0;
		float OBrickY = 0;

		bool IsFreeSpace = true;

		//判断是否橡皮擦
		if (_CurrentBrick.GetComponent<CurrentBrick>().GetTypeValue() == (int)BrickType.Eraser)
		{
			IsEraser = true;
		}
		else
		{
			IsEraser = false;
		}

		//鼠标按下
		if (Input.GetMouseButtonDown(0))
		{
			IsMouseDown = true;
		}

		if (Input.GetMouseButtonUp(0))
		{
			IsMouseDown = false;
		}

		//检测点是否有Block存在，如果是橡皮擦则删除
		if (IsMouseDown)
		{
			// Every collider under the point is checked. BrickCreateBtn only blocks placement.
			// Bricks, NPCs and ends block placement and, in eraser mode, are destroyed each frame
			// the button is held.
			Collider2D[] colliders = Physics2D.OverlapPointAll(Mouse);
			if (colliders.Length != 0)
			{
				foreach (Collider2D collider in colliders)
				{
					if (collider.tag == "BrickCreateBtn")
					{
						IsFreeSpace = false;
					}
					else if (collider.tag == "Brick" || collider.tag == "Rect" || collider.tag == "Circle" || collider.tag == "MCircle" || collider.tag == "End")
					{
						IsFreeSpace = false;
						if (IsEraser)
						{
							Destroy(collider.gameObject);
						}
					}
				}
			}
		}

		//实例化砖块
		if (IsMouseDown)
		{
			// Placement runs every frame the button is held, so dragging paints objects. Spots
			// already covered by a tagged collider are skipped.
			if (IsFreeSpace && !IsEraser)
			{
				JsonData data = new JsonData();

				GameObject NBrock = null;

				if (Type == "Brick")
				{
					if (!PointState)
					{
						// Leaves Update entirely, so an out-of-range brick is simply not created.
						return;
					}

					data["type"] = _CurrentBrick.GetComponent<CurrentBrick>().GetTypeValue();

					data["npcID"] = _CurrentBrick.GetComponent<CurrentBrick>().GetBrickNpcID();

					NBrock = CreateBrick(data);
					NBrock.transform.parent = LevelContainer.transform;

					// The brick is placed half a cell down-left of the snapped centre. Example:
					// centre (1.08, 0.72) becomes (0.72, 0.48), the cell's lower-left corner.
					OBrickX = BrickW / 2;
					OBrickY = BrickH / 2;

				}
				else if (Type == "Npc")
				{
					int NpcID = _CurrentBrick.GetComponent<CurrentBrick>().GetBrickNpcID();
					NBrock = CreateNpc(NpcID);
					NBrock.transform.parent = NpcContainer.transform;

				}
				else if (Type == "End")
				{
					int NpcID = _CurrentBrick.GetComponent<CurrentBrick>().GetBrickNpcID();
					NBrock = CreateNpcEnd(NpcID);
					NBrock.transform.parent = EndContainer.transform;
				}

				if (NBrock != null)
				{
					NBrock.transform.position = new Vector2(Mouse.x - OBrickX, Mouse.y - OBrickY);
				}

			}
		}
	}
}
