/*
 * One level entry on the level select screen. LockScene darkens the stars, disables the button and
 * hides the entry. UnlockScene lights as many stars as the grade and shows the saved score, or
 * locks the entry for a negative grade. UnlockChampionShip shows the best time saved for this
 * level in championship mode and always hides the stars.
 */
using UnityEngine;

public class LineData : MonoBehaviour {

	public tk2dButton button;
	public tk2dSprite []star;
	public EasyFontTextMesh scoreText;
	public EasyFontTextMesh levelName;
	public int level ;
	
	
	public static int lightStarSpriteId=23;
	public static int darkStarSpriteId=22;
	
	int playtime=0;
	void Start () {
	}
	
	public void LockScene()
	{
		for(int i=0;i<star.Length;i++)
		{
			star[i].spriteId=darkStarSpriteId;
		}
		button.enabled=false; 
		
		
		this.gameObject.SetActive(false);
	}
	
	
	public void UnlockScene(int grade)
	{
		if(grade>=0)
		{
			// With grade 2 and three stars, stars 0 and 1 are lit and star 2 stays dark. A grade
			// above the star count lights them all, and the next loop then does not run.
			for(int i=0;i<star.Length && i<grade;i++)
			{
				star[i].spriteId=lightStarSpriteId;
			}
			for(int i=grade;i<star.Length;i++)
			{
				star[i].spriteId=darkStarSpriteId;
			}
		   // levelScores is indexed by this entry's level.
		   scoreText.Text="Score\n"+Main.GetSingle().levelScores[level];
		}
		else
		{
			LockScene();
		}
		
	}
	
	public void UnlockChampionShip()
	{
		if(Main.GetSingle().mode==Main.CHAMPIONSHIP)
		{
			// Each level has its own time key in ES2 storage.
			if(ES2.Exists("cp.txt?tag=cptime"+level))
			{
				scoreText.Text="You Time:\n"+Main.ReturnTime(ES2.Load<float>("cp.txt?tag=cptime"+level))+"s";
			
			}
			else
			{
				scoreText.Text="You Time:\nNO RECORD";
			}
		}
		
		// The stars are hidden whether or not championship mode is active.
		for(int i=0 ;i<star.Length ;i++)
		{
			star[i].gameObject.SetActive(false);
		}
	}
}
