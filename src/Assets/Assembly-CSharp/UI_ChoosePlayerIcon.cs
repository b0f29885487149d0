using System.Collections.Generic;
using UnityEngine;

public class UI_ChoosePlayerIcon : UI_Popups {
	/// <summary>
	/// 当前选择的正确图标
	/// </summary>
	GameObject nowIcon;

	List<GameObject> currentIcon = new List<GameObject>();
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
			Transform tmpChild = rootIcons.GetChild(i);

			//设置所有图标的点击事件
			UIEventListener.Get(tmpChild.gameObject).onClick = OnChoose;

			GameObject tmpCurrent = tmpChild.Find("QueDing").gameObject;
			currentIcon.Add(tmpCurrent);
			tmpCurrent.SetActive(false);
		}
		//显示当前的头像
		nowIcon = currentIcon[GameSave.IconID];
		nowIcon.SetActive(true);

		//设置确定按钮
		UIEventListener.Get(transform.Find("Root/Btn_OK").gameObject).onClick = ConfirmChooseIcon; 
	}

	protected override void OnEnable()
	{
		base.OnEnable();//让父类也执行
		nowIcon.SetActive(false);
		nowIcon = currentIcon[GameSave.IconID];
		nowIcon.SetActive(true);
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
		string name = go.name.Replace("Icon_",string.Empty);
		if(int.TryParse(name,out iconID))
		{
			nowIcon.SetActive(false);
			nowIcon = currentIcon[iconID];
			nowIcon.SetActive(true);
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
