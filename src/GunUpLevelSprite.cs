/*
 * Handles the gun button for the selected car. The first press buys and equips the gun for
 * gunLevelMoney[0]. After that, a press equips a gun that is unequipped, or buys the next level
 * for an equipped one. Pressing at max level, or being unable to pay in championship mode, calls
 * OnCancel0. Fresh shows this car's upLevelObjects entry, the price and the level, and tells the
 * car whether to show its gun.
 */
using UnityEngine;

public class GunUpLevelSprite : UpLevelSpriteCtrl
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
	void OnCancel0()
	{
		if(Main.GetSingle().mode==Main.CHAMPIONSHIP && cardata.gunUnlock)
		{
			// Index 0 is refunded too because the unlock was paid. At level 2 the refund is
			// entries 0, 1 and 2.
			for(int i=0;i<=cardata.nowgunLevel;i++)
			{
				Main.GetSingle().money+=cardata.gunLevelMoney[i];
			}
			cardata.gunUnlock=false;
			cardata.gunEquip=false;
			cardata.nowgunLevel=0;
			Main.GetSingle().PlaySoundEffect("money",1,1,0,0);
			Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);
		}
		
		
		Fresh();
	}
	void OnTap0(tk2dButton evt)
	{
		if(!cardata.gunUnlock)
		{
			if(Main.GetSingle().money>=cardata.gunLevelMoney[0])
			{
				
				Main.GetSingle().money-=cardata.gunLevelMoney[0];
				cardata.gunEquip=true;
				cardata.gunUnlock=true;
				Main.GetSingle().PlaySoundEffect("money",1,1,0,0);
				Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);
			
				
				
			}
			else
			{
				NeedMoreCash.Show();
			}
			
		}
		else
		{
			if(this.cardata.gunEquip)
			{
				if(cardata.nowgunLevel<cardata.gunLevelMoney.Length-1)
				{
					if(Main.GetSingle().money>=cardata.gunLevelMoney[cardata.nowgunLevel+1])
					{
						Main.GetSingle().money-=cardata.gunLevelMoney[cardata.nowgunLevel+1];
						cardata.nowgunLevel++;
				
						Main.GetSingle().PlaySoundEffect("money",1,1,0,0);
						Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);
					}
					else if(Main.GetSingle().mode==Main.CHAMPIONSHIP)
					{
						// In championship mode, not being able to pay for the next level sells the
						// whole gun back.
						OnCancel0();
					}
					else
					{
						NeedMoreCash.Show();
					}
					
				
				}
				else
				{
						// Outside championship mode OnCancel0 only refreshes, so a press at max
						// level changes nothing.
						OnCancel0();
				}
				
				
			}
			else
			{
				// An unlocked but unequipped gun is equipped again at no cost.
				cardata.gunEquip=true;
				Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);
			}
		}
		
			
		
		
		Fresh();
		
		
		
		
		
		
	
	}
	void OnDown(tk2dButton evt)
	{
		OnTap0(evt);
	}
	public override void Fresh ()
	{
		for(int i=0;i<upLevelObjects.Length;i++)
		{
			upLevelObjects[i].SetActive(false);
		}
		// There is one upLevelObjects entry per car index, and only the selected car's entry stays
		// active.
		upLevelObjects[Main.GetSingle().carselect.nowIndex].SetActive(true);
		
		car=Main.GetSingle().carselect.cars[Main.GetSingle().carselect.nowIndex];
		cardata=car.cardata;
		if(cardata.nowgunLevel<cardata.gunLevelMoney.Length-1)
		{
			// A gun that is still locked shows its unlock price; otherwise the price of the next
			// level is shown.
			if(cardata.nowgunLevel==0 && !cardata.gunUnlock)
			{
				SetMoneyText("$"+Main.ReturnMoneytxt(cardata.gunLevelMoney[0]));
			}
			else
			{
				SetMoneyText("$"+Main.ReturnMoneytxt(cardata.gunLevelMoney[cardata.nowgunLevel+1]));
			}
			
		}
		else
		SetMoneyText("Maxed out");
		
		if(cardata.gunEquip)
		{
			SetLevel(cardata.nowgunLevel);
		}
		else
		{
			// -1 is passed to mark an unequipped gun.
			SetLevel (-1);
		}
		car.SetGun(cardata.gunEquip);
		
		
		SetBgNomral ();
	}
	
	
}
