/*
 * Handles the gas upgrade button on the car select screen for the currently selected car. Each
 * press buys the next level if money covers gasLevelMoney[nowgasLevel+1]. In championship mode, a
 * press that cannot pay, or that comes at max level, refunds every bought level instead. Fresh
 * reloads the selected car and redraws the price and level after every change.
 */
using UnityEngine;

public class GasUpLevelSprite : UpLevelSpriteCtrl
{
	public ModuleBroad broad;
	CarData cardata;
	CarSelectSprite car;
	// Use this for initialization
	void Start ()
	{
		GetComponent<tk2dButton> ().ButtonDownEvent+=OnDown;
		Fresh();
	}
	void OnCancel0(tk2dButton evt)
	{
		Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);
		Debug.Log("before : "+Main.GetSingle().money);
		// Refunds entries 1 through nowgasLevel inclusive, the levels bought; level 0 comes with the
		// car and was never paid.
		for(int i=1;i<=cardata.nowgasLevel;i++)
		{
			Main.GetSingle().money+=cardata.gasLevelMoney[i];
			Debug.Log("reback buy Gas Level  : "+i+" Money "+cardata.gasLevelMoney[i]);
		}
		Debug.Log("before : "+Main.GetSingle().money);
		cardata.nowgasLevel=0;
		Main.GetSingle().PlaySoundEffect("money",1,1,0,0);
		
		Fresh();
	}
	void OnTap0(tk2dButton evt)
	{
		// The last array index is the top level. With a Length of 4, levels run from 0 to 3, and
		// buying is possible while nowgasLevel is below 3.
		if(cardata.nowgasLevel<cardata.gasLevelMoney.Length-1)
		{
			if(Main.GetSingle().money>=cardata.gasLevelMoney[cardata.nowgasLevel+1])
			{
				Main.GetSingle().money-=cardata.gasLevelMoney[cardata.nowgasLevel+1];
				cardata.nowgasLevel++;
				Debug.Log("buy Gas Level  : "+cardata.nowgasLevel+" Money "+cardata.gasLevelMoney[cardata.nowgasLevel]);
				
				Main.GetSingle().PlaySoundEffect("money",1,1,0,0);
				Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);
			}else if(Main.GetSingle().mode==Main.CHAMPIONSHIP)
			{
				// In championship mode a press the player cannot afford resets the upgrade instead
				// of showing the cash prompt.
				OnCancel0(evt);
			}
			else
			{
				NeedMoreCash.Show();
			}
			
		}
		else if(Main.GetSingle().mode==Main.CHAMPIONSHIP)
		{
			OnCancel0(evt);
		}
		
		Fresh();
	}
	void OnDown(tk2dButton evt)
	{
		OnTap0(evt);
	}
	
	public override void Fresh ()
	{
		
		// The car is looked up again on every refresh because the selected index can change
		// between presses.
		cardata=Main.GetSingle().carselect.cars[Main.GetSingle().carselect.nowIndex].cardata;
		car = Main.GetSingle().carselect.cars [Main.GetSingle ().carselect.nowIndex];
		// Shows the price of the next level, or "Maxed out" once the top index is reached.
		if(cardata.nowgasLevel<cardata.gasLevelMoney.Length-1)
			SetMoneyText ("$" + Main.ReturnMoneytxt (cardata.gasLevelMoney [cardata.nowgasLevel + 1]));
		else
		SetMoneyText("Maxed out");
		
		SetLevel (cardata.nowgasLevel);
		SetBgNomral ();
	}
	
}
