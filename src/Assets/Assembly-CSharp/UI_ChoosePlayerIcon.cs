/*
 * Popup for choosing the player's avatar. Awake wires a click handler on each child of Root/Icons
 * and stores that icon's "QueDing" check mark in child order. OnChoose moves the visible mark
 * without saving anything. The confirm button writes the choice to GameSave.IconID, runs the
 * inherited onDone callback and closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_ChoosePlayerIcon : UI_Popups {
	/// <summary>
	/// 当前选择的正确图标
	/// </summary>
	GameObject shownCheckMark;

	/// <summary>
	/// Indexed by icon ID, so the children of Root/Icons must be ordered so that "Icon_N" is child
	/// N.
	/// </summary>
	List<GameObject> checkMarks = new List<GameObject>();
	/// <summary>
	/// 当前选择的头像ID
	/// </summary>
	int iconID;
	/// <summary>
	/// 初始化
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		Transform rootIcons = transform.Find("Root/Icons");
		for(int i = 0; i< rootIcons.childCount;i++)
		{
			Transform icon = rootIcons.GetChild(i);

			//设置所有图标的点击事件
			UIEventListener.Get(icon.gameObject).onClick = OnChoose;

			GameObject checkMark = icon.Find("QueDing").gameObject;
			checkMarks.Add(checkMark);
			checkMark.SetActive(false);
		}
		//显示当前的头像
		shownCheckMark = checkMarks[GameSave.IconID];
		shownCheckMark.SetActive(true);

		//设置确定按钮
		UIEventListener.Get(transform.Find("Root/Btn_OK").gameObject).onClick = ConfirmChooseIcon; 
	}

	protected override void OnEnable()
	{
		base.OnEnable();//让父类也执行
		shownCheckMark.SetActive(false);
		// A choice made earlier without confirming may have moved the mark, so reopening hides it
		// and shows the saved icon again.
		shownCheckMark = checkMarks[GameSave.IconID];
		shownCheckMark.SetActive(true);
		iconID = GameSave.IconID;

		if(UIMgr.Instance().IsOpened("UILobby"))
		{
		}
	}

	void OnDisable()
	{
		if(UIMgr.Instance().IsOpened("UILobby"))
		{
		}
	}

	/// <summary>
	/// 点击了哪一个图的回调
	/// </summary>
	/// <param name="go"></param>
	void OnChoose(GameObject go)
	{
		// Example: "Icon_3" becomes "3", which parses to 3 and selects checkMarks[3]; a name that
		// does not parse leaves the mark in place.
		string idText = go.name.Replace("Icon_",string.Empty);
		if(int.TryParse(idText,out iconID))
		{
			shownCheckMark.SetActive(false);
			shownCheckMark = checkMarks[iconID];
			shownCheckMark.SetActive(true);
		}
	}
	/// <summary>
	/// 确定按钮的回调
	/// </summary>
	/// <param name="go"></param>
	void ConfirmChooseIcon(GameObject go)
	{
		GameSave.IconID = iconID;
		//执行回调
		if(onDone != null)
		{
			onDone();
		}
		Close(go);
	}
}
