// Replacement for the EasyFont plug-in's EasyFontTextMesh: holds the text, size and colours the
// game sets (HOTween tweens the colours) and draws nothing.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public string Text = "";
	public float Size = 1;
	public Color FontColorTop = Color.white;
	public Color FontColorBottom = Color.white;
}
