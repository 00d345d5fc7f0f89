/*
 * Drives the boost upgrade button for the car currently picked in the car selector. A press buys
 * the first level, buys the next level, re-equips a bought boost, or removes it, with money taken
 * from or returned to the shared Main state. Every handler ends in Fresh, which re-reads the
 * selected car's data, shows the price of the next step or "Maxed out", shows the equipped level,
 * and passes the equip state to the car sprite.
 */
using UnityEngine;

public class NosUpLevelSprite : UpLevelSpriteCtrl {

	public ModuleBroad broad;
	private CarData cardata;
	private CarSelectSprite car;

	// Use this for initialization
	void Start () {
		GetComponent<tk2dButton>().ButtonPressedEvent+=OnDown;

		Fresh ();
	}


	private void OnCancel0(tk2dButton evt) {


		if(Main.GetSingle().mode == Main.CHAMPIONSHIP&&cardata.boostUnlock){
			// In championship mode, removal refunds every level paid so far; at nowboostLevel 2 it
			// returns boostLevelMoney[0] + [1] + [2].
			for(int a=0;a<=cardata.nowboostLevel;a++){
				Main.GetSingle().money+=cardata.boostLevelMoney[a];
			}

  
			cardata.boostUnlock = false;
			cardata.boostEquip = false;
			cardata.nowboostLevel = 0;

			Main.GetSingle().PlaySoundEffect("money", 1f, 1f, 0f, 0f);
			Main.GetSingle().PlaySoundEffect("instal", 1f, 1f, 0f, 0f);
		}
		Fresh ();

	}

	private void OnTap0(tk2dButton evt) {

		if (!cardata.boostUnlock) {
				if (Main.GetSingle().money >= cardata.boostLevelMoney[0]) {
					Main.GetSingle().money -= cardata.boostLevelMoney[0];
					cardata.boostEquip = true;
					cardata.boostUnlock = true;

					Main.GetSingle().PlaySoundEffect ("money", 1f, 1f, 0f, 0f);
					Main.GetSingle().PlaySoundEffect ("instal", 1f, 1f, 0f, 0f);

				} else {
					NeedMoreCash.Show();
				}
		} else{
			if (cardata.boostEquip){
					// Buys the next level if one exists. When it cannot be afforded, championship
					// mode removes the boost with a refund while story mode asks for more cash. At
					// the top level a press goes to OnCancel0, which outside championship mode
					// only redraws.
					if (cardata.nowboostLevel < cardata.boostLevelMoney.Length - 1) {
						if (Main.GetSingle().money >= cardata.boostLevelMoney[cardata.nowboostLevel+1]) {
							Main.GetSingle().money -= cardata.boostLevelMoney[cardata.nowboostLevel+1];
							
							cardata.nowboostLevel ++;

							Main.GetSingle().PlaySoundEffect ("money", 1f, 1f, 0f, 0f);
							Main.GetSingle().PlaySoundEffect ("instal", 1f, 1f, 0f, 0f);
								
								
							
						} else {
								if(Main.GetSingle().mode == Main.CHAMPIONSHIP)OnCancel0(evt);
								else NeedMoreCash.Show();
						}
					} else {
							OnCancel0(evt);
					}
          
			}else{
					// A boost that is unlocked but not equipped is re-equipped at no cost.
					cardata.boostEquip = true;
					Main.GetSingle().PlaySoundEffect ("instal", 1f, 1f, 0f, 0f);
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

		car = Main.GetSingle ().carselect.cars [Main.GetSingle ().carselect.nowIndex];

		// With four prices and level 1 the label shows boostLevelMoney[2]; a boost never unlocked
		// shows the level 0 price.
		if(cardata.nowboostLevel < cardata.boostLevelMoney.Length - 1){
			if(cardata.nowboostLevel==0&&!cardata.boostUnlock){
				SetMoneyText("$"+Main.ReturnMoneytxt(cardata.boostLevelMoney[0]));
			}else{
				SetMoneyText("$"+Main.ReturnMoneytxt(cardata.boostLevelMoney[cardata.nowboostLevel+1]));
			}
       
        } else {
        	SetMoneyText("Maxed out");
        }

        if (cardata.boostEquip) {
        	SetLevel(cardata.nowboostLevel);
		} else {
			SetLevel(-1);
		}


		SetBgNomral ();

		car.SetBoost (cardata.boostEquip);

	}






}
