/*
 * Each frame, places the left and right objects symmetrically at a distance of character count
 * times font size times fontSizeScale. For 5 characters, size 2 and scale 1, they sit at -10 and
 * +10 on x.
 */
using UnityEngine;

public class TextPositionControl : MonoBehaviour {
    public EasyFontTextMesh             textMesh;
    public GameObject                   leftGameObject;
    public GameObject                   rightGameObject;
    public float                   fontSizeScale=1f;
	// Use this for initialization
	void Start () {
		
	}

    void Update()
    {
        if (textMesh == null)
        {
            Debug.LogError("textMesh reference is null");
            // Without a text mesh, the component logs an error and removes itself.
            Destroy(this);
            return;
        }
        if (leftGameObject != null)
        {
            leftGameObject.transform.localPosition = -Vector3.right * textMesh.Text.Length * textMesh.Size * fontSizeScale;
        }
        if (rightGameObject != null)
        {
            rightGameObject.transform.localPosition = Vector3.right * textMesh.Text.Length * textMesh.Size * fontSizeScale;
        }
    }
}
