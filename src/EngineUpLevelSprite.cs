/*
 * Drives one engine-upgrade button. Each press picks the next engine tier for the car selected in
 * Main's car list, charges or refunds Main's money, and redraws the price and level. Fresh reloads
 * cardata from the selection and must run before any tap; Start makes sure of this. In story mode
 * a tier is paid for once and later reselected for free. In championship mode a purchase clears
 * the unlock flags back to tier 0 and charges again, and OnTap0 pays back the price of the tiers
 * held.
 */
using UnityEngine;

public class EngineUpLevelSprite : UpLevelSpriteCtrl {
	public ModuleBroad broad;
	
	/// <summary>
	/// Cached by Fresh from the selected car. It stays pointing at the old car after the selection
	/// changes, until Fresh runs again.
	/// </summary>
	CarData cardata;
	
	void Start(){
		GetComponent<tk2dButton>().ButtonDownEvent+=OnDown;
		Fresh();
	}
	
	void OnTap0(){
		if(Main.GetSingle().mode==Main.STORY){
			// Money is taken only on the first unlock; a tier already owned is just reinstalled.
			if(!cardata.engineLevelUnlock[0]){
				if(Main.GetSingle().money>=cardata.engineLevelMoney[0]){
					Main.GetSingle().money-=cardata.engineLevelMoney[0];
				
					cardata.nowengineLevel=0;
				
					cardata.engineLevelUnlock[0]=true;
				
					Main.GetSingle().PlaySoundEffect("money",1f,1f,0f,0f);
					Main.GetSingle().PlaySoundEffect("instal",1f,1f,0f,0f);
				}else{
					NeedMoreCash.Show();
				}
			}else{
				cardata.nowengineLevel=0;
				Main.GetSingle().PlaySoundEffect("instal",1f,1f,0f,0f);
			}
		}
		
		if(Main.GetSingle().mode==Main.CHAMPIONSHIP){
			// Refund is the price of every tier up to the current one. Example: prices 100, 200,
			// 400 at tier 2 give a refund of 700.
			int refund = 0;
			for(int i=0;i<=cardata.nowengineLevel;i++){
				refund = refund + cardata.engineLevelMoney[i];	
			}
			// The refund plus cash must be strictly greater than the tier-0 price. Example: prices
			// 100, 200, 400 at tier 2 with cash 50 give 750 > 100, and cash ends at 50 + 700 - 100
			// = 650.
			if(refund+Main.GetSingle().money>cardata.engineLevelMoney[0]){
				cardata.engineLevelUnlock[0]=true;
				cardata.engineLevelUnlock[1]=false;
				cardata.engineLevelUnlock[2]=false;
				Main.GetSingle().money = Main.GetSingle().money + refund;
				Main.GetSingle().money-=cardata.engineLevelMoney[0];
				
				cardata.nowengineLevel=0;
				
				cardata.engineLevelUnlock[0]=true;
				
				Main.GetSingle().PlaySoundEffect("money",1f,1f,0f,0f);
				Main.GetSingle().PlaySoundEffect("instal",1f,1f,0f,0f);
			}
		}
		
		Fresh();
	}
	
	void OnTap1(){
		if(Main.GetSingle().mode==Main.STORY){
			if(!cardata.engineLevelUnlock[1]){
				if(Main.GetSingle().money>=cardata.engineLevelMoney[1]){
					Main.GetSingle().money-=cardata.engineLevelMoney[1];
				
					cardata.nowengineLevel=1;
				
					cardata.engineLevelUnlock[1]=true;
				
					Main.GetSingle().PlaySoundEffect("money",1f,1f,0f,0f);
					Main.GetSingle().PlaySoundEffect("instal",1f,1f,0f,0f);
				}else{
					NeedMoreCash.Show();
				}
			}else{
				cardata.nowengineLevel=1;
				Main.GetSingle().PlaySoundEffect("instal",1f,1f,0f,0f);
			}
		}
		
		if(Main.GetSingle().mode==Main.CHAMPIONSHIP){
			if(Main.GetSingle().money>cardata.engineLevelMoney[1]){
				cardata.engineLevelUnlock[0]=true;
				cardata.engineLevelUnlock[1]=false;
				cardata.engineLevelUnlock[2]=false;
				Main.GetSingle().money-=cardata.engineLevelMoney[1];
				
				cardata.nowengineLevel=1;
				
				cardata.engineLevelUnlock[1]=true;
				
				Main.GetSingle().PlaySoundEffect("money",1f,1f,0f,0f);
				Main.GetSingle().PlaySoundEffect("instal",1f,1f,0f,0f);
			}
		}
		
		Fresh();
	}
	
	void OnTap2(){
		if(Main.GetSingle().mode==Main.STORY){
			if(!cardata.engineLevelUnlock[2]){
				// Tier 2 cannot be bought in story mode until tier 1 is unlocked. This early
				// return also skips Fresh.
				if(!cardata.engineLevelUnlock[1]){
					return;
				}
				
				if(Main.GetSingle().money>=cardata.engineLevelMoney[2]){
					Main.GetSingle().money-=cardata.engineLevelMoney[2];
				
					cardata.nowengineLevel=2;
				
					cardata.engineLevelUnlock[2]=true;
				
					Main.GetSingle().PlaySoundEffect("money",1f,1f,0f,0f);
					Main.GetSingle().PlaySoundEffect("instal",1f,1f,0f,0f);
				}else{
					NeedMoreCash.Show();
				}
			}else{
				cardata.nowengineLevel=2;
				Main.GetSingle().PlaySoundEffect("instal",1f,1f,0f,0f);
			}
		}
		if(Main.GetSingle().mode==Main.CHAMPIONSHIP){
			if(Main.GetSingle().money>cardata.engineLevelMoney[2]){
				cardata.engineLevelUnlock[0]=true;
				cardata.engineLevelUnlock[1]=false;
				cardata.engineLevelUnlock[2]=false;
				Main.GetSingle().money-=cardata.engineLevelMoney[2];
				
				cardata.nowengineLevel=2;
				
				cardata.engineLevelUnlock[2]=true;
				
				Main.GetSingle().PlaySoundEffect("money",1f,1f,0f,0f);
				Main.GetSingle().PlaySoundEffect("instal",1f,1f,0f,0f);
			}else{
				// Without enough cash for tier 2, the press falls back to OnTap0, which resets to
				// tier 0 with a refund. Fresh then runs a second time below.
				OnTap0();
			}
		}
		
		Fresh();
	}
	
	void OnDown(tk2dButton evt){
		// The tier tried is the one after the highest unlocked flag. With tier 2 unlocked, only
		// championship mode acts, resetting through OnTap0. With no flag unlocked, a press does
		// nothing.
		if(cardata.engineLevelUnlock[2]){
			if(Main.GetSingle().mode==Main.CHAMPIONSHIP){
				OnTap0();
			}
		}else if(cardata.engineLevelUnlock[1]){
			OnTap2();
		}else if(cardata.engineLevelUnlock[0]){
			OnTap1();
		}
	}
	
	public override void Fresh(){
		cardata = Main.GetSingle().carselect.cars[Main.GetSingle().carselect.nowIndex].cardata;
		// Shows the next tier's price while one exists. With three flags, levels 0 and 1 show the
		// prices of tiers 1 and 2, and level 2 shows the maxed text. So engineLevelMoney needs at
		// least as many entries as engineLevelUnlock.
		if(cardata.nowengineLevel<cardata.engineLevelUnlock.Length-1){
			SetMoneyText("$"+Main.ReturnMoneytxt(cardata.engineLevelMoney[cardata.nowengineLevel+1]));
		}else{
			SetMoneyText("Maxed out");
		}
		SetLevel(cardata.nowengineLevel);
		SetBgNomral();
	}
}
