/*
 * Drives an upgrade display: level pips, a choice of item objects and a price text.
 */
using UnityEngine;

public class UpLevelSpriteCtrl : MonoBehaviour {
	public GameObject[] upLevelObjects;
	public int nowIndex;
	
	public tk2dSprite[] levelSprites;
	public EasyFontTextMesh moneyText;
	
	public tk2dSprite bg;
	
	public UpLevelSpriteCtrl()
	{
		
	}
	
	public void Awake()
	{
		
	}
	
	public void SetBgLight()
	{
	}
	
	public void SetBgNomral()
	{
	}
	
	public void SetLevel(int level)
	{
		for(int i=0,endI=levelSprites.Length;i<endI;i++)
		{
			// Turns on every pip with an index up to level. Level 2 shows pips 0, 1 and 2; a
			// negative level hides them all.
			if(i<=level)
			{
				levelSprites[i].gameObject.SetActive(true);
			}else{
				levelSprites[i].gameObject.SetActive(false);
			}
		}
	}
	
	public void SetItem(int index)
	{
		if(upLevelObjects.Length<1)
		{
			return;
		}
		// Hides every item, then shows only the one at index modulo the count. With 3 items, index
		// 5 shows item 2. An empty array returns without change.
		for(int i=upLevelObjects.Length-1;i>=0;i--)
		{
			upLevelObjects[i].SetActive(false);
		}
		nowIndex = index%upLevelObjects.Length;
		upLevelObjects[nowIndex].SetActive(true);
	}
	
	public void SetMoneyText(string str)
	{
		// For an unlocked car, the last "$" is removed, so "$1200" shows as "1200". A locked car
		// shows "n/a".
		if(Main.GetSingle().carselect.nowCar.isUnlock)
		{
			int i = str.LastIndexOf("$");
			if(i>=0){
				str = str.Remove(i,1);
			}
			moneyText.Text = str;
		}
		else
		{
			moneyText.Text = "n/a";
		}
	}
	
	public Color ReturnColor(int r,int g,int b,int a)
	{
		// Converts 0 to 255 channel values to Unity's 0 to 1 range. For example, 255 becomes 1.0
		// and 128 about 0.502.
		float red = r/255.0f;
		float green = g/255.0f;
		float blue = b/255.0f;
		float alpha = a/255.0f;
		return new Color(red,green,blue,alpha);
	}

	public virtual void Fresh()
	{
	}
}
