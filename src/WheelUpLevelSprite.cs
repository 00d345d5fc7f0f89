/*
 * Lets one button buy or switch the wheel level (0, 1 or 2) of the car picked in Main's carselect,
 * charging Main's money and updating that car's CarData. OnDown is the only handler attached, and
 * it forwards to OnTap0, OnTap1 or OnTap2 according to which levels are already unlocked. In story
 * mode a level is paid for once and is free to re-select after that. In championship mode each
 * purchase resets the unlock flags and charges again. Each tap path ends in Fresh (except one
 * early return), which re-reads cardata and redraws the price and level.
 */
using UnityEngine;
using Holoville.HOTween;

public class WheelUpLevelSprite : UpLevelSpriteCtrl {
    public ModuleBroad broad;
    /// <summary>
    /// Cached by Fresh from the selected car, so Fresh must run before any press reaches OnDown or
    /// the OnTap methods.
    /// </summary>
    CarData cardata;
	// Use this for initialization
    void Start()
    {
        GetComponent<tk2dButton>().ButtonDownEvent += OnDown;
    }
    /// <summary>
    /// Selects wheel level 0. In championship mode, the price of every level from 0 up to the
    /// current one is refunded and level 0 is bought again; the other unlock flags are cleared.
    /// </summary>
    void OnTap0(tk2dButton evt)
    {
        if (Main.GetSingle().mode == Main.STORY)
        {
            if (!cardata.wheelLevelUnlock[0])
            {
                if (Main.GetSingle().money >= cardata.wheelLevelMoney[0])
                {
                    Main.GetSingle().money -= cardata.wheelLevelMoney[0];
                    cardata.nowwheelLevel = 0;
                    cardata.wheelLevelUnlock[0] = true;

                    Main.GetSingle().PlaySoundEffect("money");
                    Main.GetSingle().PlaySoundEffect("instal");
                }
                else
                {
                    NeedMoreCash.Show();
                }
            }
            else
            {
                cardata.nowwheelLevel = 0;
                Main.GetSingle().PlaySoundEffect("instal");
            }
        }
        if (Main.GetSingle().mode == Main.CHAMPIONSHIP)
        {
            // Refund for the current level. With prices {100, 200, 300} and nowwheelLevel 2, total
            // is 100 + 200 + 300 = 600.
            int total = 0;
            for (int i = 0; i <= cardata.nowwheelLevel; i++)
            {
                total += cardata.wheelLevelMoney[i];
            }

            // Continuing that example with money 50, 650 > 100 passes, and money becomes 50 + 600
            // - 100 = 550 at level 0.
            if (total + Main.GetSingle().money > cardata.wheelLevelMoney[0])
            {
                cardata.wheelLevelUnlock[0] = true;
                cardata.wheelLevelUnlock[1] = false;
                cardata.wheelLevelUnlock[2] = false;
                Main.GetSingle().money += total;
                Main.GetSingle().money -= cardata.wheelLevelMoney[0];
                cardata.nowwheelLevel = 0;
                cardata.wheelLevelUnlock[0] = true;

                Main.GetSingle().PlaySoundEffect("money");
                Main.GetSingle().PlaySoundEffect("instal");
            }
        }
        Fresh();
    }

    void OnTap1(tk2dButton evt)
    {
        if (Main.GetSingle().mode == Main.STORY)
        {
            if (!cardata.wheelLevelUnlock[1])
            {
                if (Main.GetSingle().money >= cardata.wheelLevelMoney[1])
                {
                    Main.GetSingle().money -= cardata.wheelLevelMoney[1];
                    cardata.nowwheelLevel = 1;
                    cardata.wheelLevelUnlock[1] = true;
                    Main.GetSingle().PlaySoundEffect("money");
                    Main.GetSingle().PlaySoundEffect("instal");
                }
                else
                {
                    NeedMoreCash.Show();
                }
            }
            else
            {
                cardata.nowwheelLevel = 1;
                Main.GetSingle().PlaySoundEffect("instal");
            }
        }

        // Unlike OnTap0, no refund is added here, and the test is a strict "greater than", so
        // money exactly equal to the price does not buy.
        if (Main.GetSingle().mode == Main.CHAMPIONSHIP)
        {
            if (Main.GetSingle().money > cardata.wheelLevelMoney[1])
            {
                cardata.wheelLevelUnlock[0] = true;
                cardata.wheelLevelUnlock[1] = false;
                cardata.wheelLevelUnlock[2] = false;
                Main.GetSingle().money -= cardata.wheelLevelMoney[1];
                cardata.nowwheelLevel = 1;
                cardata.wheelLevelUnlock[1] = true;
                Main.GetSingle().PlaySoundEffect("money");
                Main.GetSingle().PlaySoundEffect("instal");
            }
        }
        Fresh();
    }

    void OnTap2(tk2dButton evt)
    {
        if (Main.GetSingle().mode == Main.STORY)
        {
            if (!cardata.wheelLevelUnlock[2])
            {
                // Level 2 needs level 1 unlocked first; this return also skips Fresh.
                if (!cardata.wheelLevelUnlock[1])
                {
                    return;
                }
                if (Main.GetSingle().money >= cardata.wheelLevelMoney[2])
                {
                    Main.GetSingle().money -= cardata.wheelLevelMoney[2];
                    cardata.nowwheelLevel = 2;
                    cardata.wheelLevelUnlock[2] = true;
                    Main.GetSingle().PlaySoundEffect("money");
                    Main.GetSingle().PlaySoundEffect("instal");
                }
                else
                {
                    NeedMoreCash.Show();
                }
            }
            else
            {
                cardata.nowwheelLevel = 2;
                Main.GetSingle().PlaySoundEffect("instal");
            }
        }
        if (Main.GetSingle().mode == Main.CHAMPIONSHIP)
        {
            if (Main.GetSingle().money > cardata.wheelLevelMoney[2])
            {
                cardata.wheelLevelUnlock[0] = true;
                cardata.wheelLevelUnlock[1] = false;
                cardata.wheelLevelUnlock[2] = false;
                Main.GetSingle().money -= cardata.wheelLevelMoney[2];
                cardata.nowwheelLevel = 2;
                cardata.wheelLevelUnlock[2] = true;
                Main.GetSingle().PlaySoundEffect("money");
                Main.GetSingle().PlaySoundEffect("instal");
            }
            else
            {
                // When championship money is short, the press falls back to resetting to level 0,
                // with OnTap0's refund.
                OnTap0(evt);
            }
        }
        Fresh();
    }

    /// <summary>
    /// Steps one level up from the highest unlocked one: 0 unlocked leads to OnTap1 and 1 unlocked
    /// leads to OnTap2. With all three unlocked, only championship mode reacts, by dropping back to
    /// level 0. When no level is unlocked, nothing happens.
    /// </summary>
    void OnDown(tk2dButton evt)
    {
        if (cardata.wheelLevelUnlock[2])
        {
            if (Main.GetSingle().mode == Main.CHAMPIONSHIP)
            {
                OnTap0(evt);
            }
        }
        else if (cardata.wheelLevelUnlock[1])
        {
            OnTap2(evt); 
        }
        else if (cardata.wheelLevelUnlock[0])
        {
            OnTap1(evt);
        }
    }
	public override void Fresh()
    {
        for (int i = 0; i < upLevelObjects.Length; i++)
        {
            upLevelObjects[i].SetActive(false);
        }
        // upLevelObjects is indexed by car index, so it needs at least as many entries as
        // carselect has cars.
        upLevelObjects[Main.GetSingle().carselect.nowIndex].SetActive(true);

        cardata = Main.GetSingle().carselect.cars[Main.GetSingle().carselect.nowIndex].cardata;

        // Shows the next level's price, or "Maxed out" at the last index. With three flags, level
        // 1 shows wheelLevelMoney[2] and level 2 shows "Maxed out".
        if (cardata.nowwheelLevel < cardata.wheelLevelUnlock.Length - 1)
        { 
            SetMoneyText("$" + Main.ReturnMoneytxt(cardata.wheelLevelMoney[cardata.nowwheelLevel + 1]));
            
        }
        else
        {
            SetMoneyText("Maxed out");
        }

        SetLevel(cardata.nowwheelLevel);
        SetBgNomral();
    }
}
