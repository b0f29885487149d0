/*
 * Shows a computer player's result: its avatar sprite, a text label, and either a win or a lose
 * score label, chosen by the sign of the points.
 */
using UnityEngine;

public class UI_ComputerResultInfo : MonoBehaviour {
	public UISprite info;
	public UILabel winLabel;
	public UILabel closeLabel;
	public void ShowComputerInfo(string fanxing, long computerPoint,int computerIcon)
	{
		info.spriteName = GameDefine.PlAYER_ICON[computerIcon];
		hupaifanxing.text = fanxing;
		// Zero counts as a win, giving "+0"; 1200 shows "+1200", while -300 shows "-300" because
		// ToString keeps the minus sign.
		if(computerPoint >= 0)
		{
			ComputerWin(computerPoint);
			Win();
		}
		else
		{
			ComputerLose(computerPoint);
			Lose();
		}

	}

	void ComputerWin(long computerPoint)
	{
		winLabel.text = "+"+computerPoint.ToString();
	}
	void ComputerLose(long computerPoint)
	{
		closeLabel.text = computerPoint.ToString();
	}

	void Win()
	{
		winLabel.gameObject.SetActive(true);
		closeLabel.gameObject.SetActive(false);
	}
	void Lose()
	{
		winLabel.gameObject.SetActive(false);
		closeLabel.gameObject.SetActive(true);
	}

	public UILabel hupaifanxing;
}
