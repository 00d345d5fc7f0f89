/*
 * Scales and rotates the direct children of this object, in edit mode as well. SetNewScale
 * multiplies each child's localScale by newScale and pushes that factor onto oldScaleList.
 * CanleNewScale divides by the last pushed factor and pops it, so factors are undone in reverse
 * order: after 2 then 0.5, the first undo removes 0.5.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SetScaleControl : MonoBehaviour 
{
	public List<float> oldScaleList = null;
	public float newScale = 1.0f;
	public bool setNewScale = false;
	public bool canleNewScale = false;
	public bool setRotation = false;
	public float newRotation = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	public void SetNewScale()
	{
		if(oldScaleList == null)
		{
			oldScaleList = new List<float>();
		}
		oldScaleList.Add(newScale);
		for(int i=0;i<this.transform.childCount; i++)
		{
			this.transform.GetChild(i).localScale = this.transform.GetChild(i).localScale * newScale;
		}
	}
	
	public void CanleNewScale()
	{
		if(oldScaleList!=null && oldScaleList.Count>0)
		{
			for(int i=0;i<this.transform.childCount;i++)
			{
				this.transform.GetChild(i).localScale = this.transform.GetChild(i).localScale / oldScaleList[oldScaleList.Count-1];
			}
			oldScaleList.RemoveAt(oldScaleList.Count-1);
		}
	}
	
	public void SetRotation()
	{
		for(int i=0;i<this.transform.childCount; i++)
		{
		// Replaces each child's rotation with newRotation degrees around the Y axis. It does not
		// add to the existing rotation.
		this.transform.GetChild(i).localRotation = Quaternion.Euler(Vector3.up*newRotation);
		}
	}
}
