/*
 * Keeps a registry of UI panels keyed by GameObject name and opens, closes and queries them by
 * that name. Start fills the registry from every UIBase under this object, inactive ones included,
 * and hides each one. A name that is not registered is loaded from the Resources "UI/" folder on
 * first OpenUi, placed under this object and added to the registry. Awake publishes the instance
 * for Instance(). Start must have run before any lookup, since the dictionary is created there.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMgr : MonoBehaviour
{
	/// <summary>
	/// Set by every Awake, so the last manager to wake is the one Instance() returns.
	/// </summary>
	private static UIMgr _Instance;
	
	Dictionary<string,GameObject> uiList;
	public static UIMgr Instance()
	{
		return _Instance;
	}

	void Awake () {
		_Instance = this;
	}

	void Start ()
	{
		uiList = new Dictionary<string, GameObject> ();
		// Passing true includes inactive children, so panels hidden in the scene are still
		// registered.
		UIBase[] uis = GetComponentsInChildren<UIBase>(true);
		foreach(var item in uis)
		{
			// Dictionary.Add throws on a repeated key, so panel object names must be unique under
			// this manager.
			uiList.Add(item.gameObject.name,item.gameObject);
			item.gameObject.SetActive(false);
		}
	}
	//打开UI界面
	public GameObject OpenUi(string uiName)
	{
		Debug.Log("打开ui" + uiName);
		try
		{
			// The indexer throws KeyNotFoundException for an unregistered name, and that exception
			// is what sends control to the loading branch below.
			GameObject ui = uiList[uiName];
			if(ui != null)
			{
				ui.SetActive(true);
			}
			return ui;
		}
		catch(KeyNotFoundException)
		{
			Debug.Log("打开失败----------" + uiName);
			GameObject ui = AddUI(uiName);
			uiList.Add(uiName,ui);
			ui.gameObject.SetActive(true);
			return ui;
		}
	}
	
	/// <summary>
	/// 得到已登记的UI
	/// </summary>
	/// <param name="uiName"></param>
	/// <returns></returns>
	public GameObject GetUI(string uiName)
	{
		if(uiList.ContainsKey(uiName))
		{
			return uiList[uiName];
		}
		return null;
	}

	//关闭指定的UI
	public void CloseUi(string uiName)
	{
		Debug.Log("关闭ui" + uiName);
		try
		{
			// Any failure, including an unknown name, is only logged, so closing a panel that was
			// never opened does nothing.
			GameObject ui = uiList[uiName];
			if(ui != null)
			{
				ui.SetActive(false);
			}
		}
		catch
		{
			Debug.Log("关闭失败----------" + uiName);
		}
	}

	public GameObject AddUI(string uiName)
	{
		GameObject ui = Resources.Load("UI/" + uiName) as GameObject;
		ui = GameObject.Instantiate(ui);
		// Reparenting under the manager keeps loaded panels beside the registered ones; the
		// position and scale are then reset so the prefab sits at the manager's origin.
		ui.transform.parent = transform;
		ui.transform.name = uiName;
		ui.transform.localPosition = Vector3.zero;
		ui.transform.localScale = Vector3.one;
		return ui;
	}

	internal bool IsOpened(string uiName)
	{
		if(uiList.ContainsKey(uiName))
		{
			GameObject go = uiList [uiName];
			if(go != null)
			{
				// activeInHierarchy is also false when the panel itself is active but one of its
				// parents is not.
				return go.activeInHierarchy;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// 加载物体
	/// </summary>
	/// <param name="go"></param>
	/// <param name="objName"></param>
	public  GameObject AtauchAGameObject(GameObject go, string objName)
	{
		GameObject g = null;

		// An existing child with this name is reused, so repeated calls attach at most one copy
		// from "UIRes/UIUtils/".
		Transform findTf = go.transform.Find(objName);
		if (null != findTf)
		{
			g = findTf.gameObject;
			return g;
		}

		GameObject obj = Resources.Load("UIRes/UIUtils/" + objName) as GameObject;
		g= GameObject.Instantiate(obj);
		g.transform.parent = go.transform;
		g.transform.name = objName;
		g.transform.localPosition = Vector3.zero;
		g.transform.localScale = Vector3.one;
		return g;
	}
	
	void Update () {
		
	}
}
