/*
 * Unity component holding five public float settings that Unity serializes; its Update and Main
 * bodies are empty, so it does nothing at runtime.
 */
using System;
using UnityEngine;

[Serializable]
public class scaleThisTimed : MonoBehaviour
{
	public float scale;
	public float delayBeforeBegin;
	public float scaleUpTime;
	public float remainScaled;
	public float scaleDownTime;
	public scaleThisTimed()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
