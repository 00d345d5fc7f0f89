/*
 * Runs a single shared store panel, created from the "Store" resource on the first Show. Show
 * slides the list from hidePosition to the origin. Hide and the back button reload data through
 * Main.Load, slide the list back, and then EndHideStore hides the backdrop and clears inShowShop.
 * Buy buttons store a coin amount taken from the button's name and start a purchase through
 * Unibiller, using the button name as the product id. The tweens use time-scale-independent
 * updates, so they still move when Time.timeScale is changed.
 */
using UnityEngine;
using Holoville.HOTween;

public class Shop : MonoBehaviour 
{
	
	public tk2dButton[] buttonlist;
	public tk2dButton backButton;
	public EasyFontTextMesh moneytxt;
	public tk2dButton freeCoinsButton;
	public bool inShowShop = false;
	public GameObject backdropGameObject;
	public GameObject listGameObject;
	public float animationTime = 0.5f;
	public Vector3 hidePosition;
	public AudioSource paperSound;
	
	// Use this for initialization
	void Start () {
		for(int i=0;i<buttonlist.Length;i++)
		{
			buttonlist[i].ButtonPressedEvent+=OnBuy;
		}
		backButton.ButtonPressedEvent+=OnBack;
		freeCoinsButton.ButtonPressedEvent += OnFreeCoins;
	}
	
	public static string oldscene = null;
	private static Shop _Shop;
	public static bool InShow()
	{
		// The shop counts as shown only from ShowStroe until its hide tween completes.
		if(_Shop!=null && _Shop.gameObject!=null && _Shop.inShowShop)
		{
			return true;
		}
		return false;
	}
	
	public static void Show()
	{
		if(_Shop==null || _Shop.gameObject==null)
		{
			_Shop = ((GameObject)(Instantiate(Resources.Load("Store")))).GetComponent<Shop>();
		}
		_Shop.ShowStroe();
	}
	
	public static void Hide()
	{
		if(_Shop!=null)
		{
			_Shop.OnBack(_Shop.backButton);
		}
	}
	
	public void ShowStroe()
	{
		backdropGameObject.SetActive(true);
		// Stops any unfinished show or hide tween first, so two tweens never drive the list
		// position at once.
		HOTween.Kill(listGameObject.transform);
		listGameObject.transform.localPosition = hidePosition;
		HOTween.To(listGameObject.transform
					,animationTime
					,new TweenParms()
						.Prop("localPosition",Vector3.zero)
						.Ease(EaseType.Linear)
						.UpdateType(UpdateType.TimeScaleIndependentUpdate)
						.OnPlay(PlayPaperEffect)
					);
		inShowShop = true;
	}
	
	public void PlayPaperEffect()
	{
		if(Main.GetSingle().isSoundOn)
		{
			paperSound.Play();
		}
	}
	
	public void EndHideStore()
	{
		backdropGameObject.SetActive(false);
		_Shop.inShowShop = false;
	}
	
	void OnBack(tk2dButton evt)
	{
		Main.GetSingle().Load();
        HOTween.Kill(listGameObject.transform);
		HOTween.To(listGameObject.transform
					,animationTime
					,new TweenParms()
						.Prop("localPosition",hidePosition)
						.Ease(EaseType.Linear)
						.UpdateType(UpdateType.TimeScaleIndependentUpdate)
						.OnPlay(PlayPaperEffect)
						.OnComplete(EndHideStore)
					);
	}
	
	void OnBuy(tk2dButton evt){
		// Parses the characters after the first three of the button name as the coin count. A name
		// whose tail is "500" stores 500. A non-numeric tail makes Int32.Parse throw before the
		// purchase starts.
		PlayerPrefs.SetInt("salecoins",System.Int32.Parse(evt.gameObject.name.Substring(3)));
		Unibiller.initiatePurchase(evt.gameObject.name,string.Empty);
	}
	
	void Update()
	{
		moneytxt.Text = "$"+Main.GetSingle().money;
	}
	
	void OnFreeCoins(tk2dButton evt)
	{
		
	}
}
