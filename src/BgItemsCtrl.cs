/*
 * Resets on Start by returning last pass's positions to the pool, then giving each sprite a
 * distinct random position, sprite and scale.
 */
using UnityEngine;
using System.Collections.Generic;
public class BgItemsCtrl : MonoBehaviour {
		public tk2dSprite[] itemList;
		public List<Transform> positionList = new List<Transform>();
		public List<Transform> useList = new List<Transform>();
		public float minSize;
		public float maxSize = 10;
		public int itemRangeMin;
		public int itemRangeMax;
		int randomIndex;
		float scaleRan = 1;

	void Start () {
		Reset();
	}
		
		public void Reset(){
			positionList.AddRange(useList);
			useList.Clear();
			for(int i=0;i<itemList.Length;i++){
				// The pool must hold at least itemList.Length positions, else indexing the emptied
				// list throws.
				randomIndex = Random.Range(0,(positionList.Count));
				scaleRan = Random.Range(minSize,maxSize);
				itemList[i].transform.localPosition = positionList[randomIndex].localPosition;
				itemList[i].SetSprite("item"+Random.Range(itemRangeMin,itemRangeMax+1));
				// Rolls 0 to 9: 6 to 9 keep x positive, so 4 in 10 items stay unmirrored.
				if(Random.Range(0,10)>5){
				itemList[i].scale = new Vector3(scaleRan,scaleRan,scaleRan);
				}else{
					itemList[i].scale = new Vector3(-scaleRan,scaleRan,scaleRan);
				}
				useList.Add(positionList[randomIndex]);
				positionList.RemoveAt(randomIndex);
			}
		}
}
