/*
 * Drives the saw weapon button for the car picked in the car selector, reacting as soon as the
 * button goes down. Story mode buys the single level once and afterwards only equips or unequips
 * it; championship mode sells the weapon back on removal and charges again on the next install.
 * Fresh redraws the price or "Maxed out", the equipped level, and the weapon shown on the car.
 */
using UnityEngine;

public class SawUpLevelSprite : UpLevelSpriteCtrl {

	public ModuleBroad broad;
	public tk2dSpriteCollectionData data;
	private CarData cardata;

	// Use this for initialization
	void Start () {
		GetComponent<tk2dButton>().ButtonDownEvent+=OnDown;
		
		Fresh ();
	}

	private void OnCancel0(tk2dButton evt) {
		
		cardata.weaponEquip=false;
		if (Main.GetSingle ().mode == Main.CHAMPIONSHIP) {
			
			Main.GetSingle().PlaySoundEffect("instal",1f,1f,0f,0f);
			
			// Removal in championship mode re-locks the current level and refunds its price, so
			// money returns to where it was before the purchase.
			cardata.weaponUnlock[cardata.nowweaponLevel]=false;
			
			Main.GetSingle().money+=cardata.weaponLevelMoney[cardata.nowweaponLevel];
			
			Main.GetSingle().PlaySoundEffect("money",1f,1f,0f,0f);
			
		}
		Fresh ();
		
	}
	
	private void OnTap0(tk2dButton evt) {

		if (Main.GetSingle ().mode == Main.STORY) {
			if (!cardata.weaponEquip) {
				if (!cardata.weaponUnlock [0]) {
					if (Main.GetSingle ().money >= cardata.weaponLevelMoney [0]) {
						Main.GetSingle ().money -= cardata.weaponLevelMoney [0];
						cardata.nowweaponLevel=0;
						cardata.weaponUnlock [0] = true;
						
						Main.GetSingle().PlaySoundEffect("money",1f,1f,0f,0f);
						Main.GetSingle().PlaySoundEffect("instal",1f,1f,0f,0f);
						

						cardata.weaponEquip = true;
		                
					} else {
						NeedMoreCash.Show ();
					}
				} else {
					Main.GetSingle().PlaySoundEffect("instal",1f,1f,0f,0f);
					cardata.weaponEquip = true;
				}
		                
			} else {
				
					// In story mode this path only unequips; no money is returned.
					OnCancel0(evt);
			}
		}

		if (Main.GetSingle ().mode == Main.CHAMPIONSHIP) {


			if (cardata.weaponEquip) {
					OnCancel0(evt);
      
			}else if(Main.GetSingle ().money >cardata.weaponLevelMoney[0]){
					cardata.weaponUnlock [0] = true;
					cardata.weaponEquip = true;
		                
					// The previously held level is locked before the level resets to 0 and unlocks
					// again.
					cardata.weaponUnlock[cardata.nowweaponLevel]=false;
		                
					Main.GetSingle ().money -= cardata.weaponLevelMoney [0];
					Main.GetSingle ().PlaySoundEffect ("money", 1f, 1f, 0f, 0f);
					Main.GetSingle().PlaySoundEffect("instal",1f,1f,0f,0f);
		                

					cardata.nowweaponLevel=0;
					cardata.weaponUnlock[cardata.nowweaponLevel]=true;
		          
	          
			}
		}
		Fresh ();
	}
	
	
	private void OnDown(tk2dButton evt) {
		
		OnTap0 (evt);
		
	}
	
	
	public override void Fresh() {
		for (int i = 0; i < upLevelObjects.Length; i++) {
			upLevelObjects[i].SetActive(false);
		}
		upLevelObjects[Main.GetSingle().carselect.nowIndex].SetActive(true);
		
		cardata = Main.GetSingle ().carselect.cars [Main.GetSingle ().carselect.nowIndex].cardata;

		CarSelectSprite	car = Main.GetSingle ().carselect.cars [Main.GetSingle ().carselect.nowIndex];


		// Once level 0 is unlocked the label reads "Maxed out", as this button only ever sells
		// level 0.
		if(!cardata.weaponUnlock [0]){
			SetMoneyText("$"+Main.ReturnMoneytxt(cardata.weaponLevelMoney[0]));
		}else{
			SetMoneyText("Maxed out");
		}
		if (cardata.weaponEquip) {
				SetLevel(cardata.nowweaponLevel);
			car.SetWeapon(0);
		} else {
				SetLevel(-1);
			car.SetWeapon(-1);
		}
		
		SetBgNomral ();

	}
}
