/*
 * Shows or hides a panel when this object's Button is clicked. IsShow decides which of the two
 * each click does, so a click always sets the same state rather than toggling it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShrinkScript : MonoBehaviour
{
	[Header("列表")]
	public GameObject bar;
	private Button btn;

	[Header("点击是否显示")]
	public bool IsShow;
	// Start is called before the first frame update
	void Start()
	{
		btn = this.GetComponent<Button>();
		btn.onClick.AddListener(Click);
	}

	private void Click()
	{
		if (IsShow)
		{
			bar.SetActive(true);
		}
		else
		{
			bar.SetActive(false);
		}
	}

	private void Hide()
	{
		bar.SetActive(false);
	}

	public void Show()
	{
		bar.SetActive(true);
	}
}
