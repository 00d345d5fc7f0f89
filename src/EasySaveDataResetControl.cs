using UnityEngine;

public class EasySaveDataResetControl : MonoBehaviour
{

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnGUI()
	{
		if(GUILayout.Button("Reset Game  Easy Save Data"))
		{
			// Deletes the whole save file, which includes the championship unlock flag.
			ES2.Delete("cp.txt");
			Debug.Log(" Delete All Data Success!");	
		}	
	}
}
