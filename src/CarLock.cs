/*
 * Shows a purchase button for a locked car and unlocks the car when the button is pressed.
 * SetCarMoney must first receive a locked CarData. A press then either spends Main's money, marks
 * the car unlocked, saves it and refreshes the car list, or shows the not-enough-cash prompt.
 */
using UnityEngine;

public class CarLock : MonoBehaviour {
    public GameObject lockButtonGameObject;

    public EasyFontTextMesh cost;
    public int costmony = 0;
    public CarData car;
    void Start()
    {
        GetComponent<tk2dButton>().ButtonPressedEvent += OnCost;
    }
    public void SetCarMoney(CarData _cardata)
    {
        if (_cardata.isUnlock)
        {
            lockButtonGameObject.SetActive(false);
        }
       else{

           costmony = _cardata.money;
           car = _cardata;
           cost.Text = Main.ReturnMoneytxt(costmony);
           lockButtonGameObject.SetActive(true);

       }
    }
    void OnCost(tk2dButton evt)
    {
        if (Main.GetSingle().money >= car.money)
        {
            Main.GetSingle().money -= car.money;
            Main.GetSingle().PlaySoundEffect("money");
            car.isUnlock = true;
            car.SaveData();
            Main.GetSingle().carselect.FreshList();
            
            lockButtonGameObject.SetActive(false);

        }
        else
        {
            NeedMoreCash.Show();
        }
    }
}
