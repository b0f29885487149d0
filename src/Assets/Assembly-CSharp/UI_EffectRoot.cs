/*
 * Holds three special-win effect children, hides all of them on Awake and on each enable, and lets
 * callers turn each effect on separately.
 */
using UnityEngine;

public class UI_EffectRoot : MonoBehaviour {
	private GameObject mYiPaoDuoXiang;
	private GameObject mHaiDiLaoYue;
	private GameObject mGangShangKaiHua;

	private void Awake()
	{
		mYiPaoDuoXiang = transform.Find("NGUI_YiPaoDuoxiang").gameObject;
		mHaiDiLaoYue = transform.Find("NGUI_HaiDiLaoYue").gameObject;
		mGangShangKaiHua = transform.Find("NGUI_GangShangKaiHua").gameObject;
		mYiPaoDuoXiang.SetActive(false);
		mHaiDiLaoYue.SetActive(false);
		mGangShangKaiHua.SetActive(false) ;
	}

	/// <summary>
	/// Hiding the effects again on every enable stops effects shown the last time from reappearing
	/// when the panel is reopened.
	/// </summary>
	private void OnEnable()
	{
		mYiPaoDuoXiang.SetActive(false);
		mHaiDiLaoYue.SetActive(false);
		mGangShangKaiHua.SetActive(false);

	}
	internal void YiPaoDuoXiang()
	{
		 mYiPaoDuoXiang.SetActive(true);
	}

	internal void HaiDiLaoYue()
	{
		mHaiDiLaoYue.SetActive(true);
	}

	internal void GangShangKaiHua()
	{
		mGangShangKaiHua.SetActive(true);
    }
}
