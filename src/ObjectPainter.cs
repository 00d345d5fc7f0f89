/*
 * Carries painting settings and a target prefab; its one behaviour, EndPaintObject, stamps the
 * group parent's name with its child count, so a group "Rocks" holding 12 children becomes "Rocks
 * : 12", then destroys this object at once.
 */
using UnityEngine;

public class ObjectPainter : MonoBehaviour 
{	
	public Transform groupParent;
	
	public bool normalRotation = false;

	public float zAxialRotation = 0;

	public float adjustHeightValue = 0;
		
	public bool randomRotation = false;
	
	public bool randomScale = false;

	public bool axialAlign = false;

	public Vector3 axialAlignValue = new Vector3(0,0,0);

	public Vector2 scaleLimit = new Vector2(1, 1);

	public GameObject targetPrefab;

	public bool detection2D = false;

	public int paintLayer = 0;

	public void EndPaintObject()
	{
		if(groupParent!=null)
			groupParent.gameObject.name=groupParent.gameObject.name+" : "+groupParent.childCount;
		
		DestroyImmediate(gameObject);
	}
}
