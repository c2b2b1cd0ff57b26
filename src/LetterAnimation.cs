/*
 * On mouse hover, brightens the object's first material toward white and spins the object a full
 * turn. On exit, the colour fades back to the value saved in Start.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LetterAnimation : MonoBehaviour
{
	private Color origcolor;

	private MeshRenderer myMR;

	private bool illum;

	public virtual void Start()
	{
		this.myMR = this.gameObject.GetComponent<MeshRenderer>();
		this.origcolor = this.myMR.materials[0].color;
	}

	public virtual void Update()
	{
		if (this.illum)
		{
			// The Lerp factor is deltaTime times 5, which eases the colour quickly at first and
			// more slowly as it nears the target.
			this.myMR.materials[0].color = Color.Lerp(this.myMR.materials[0].color, Color.white, Time.deltaTime * 5f);
		}
		else if (this.myMR.materials[0].color != this.origcolor)
		{
			this.myMR.materials[0].color = Color.Lerp(this.myMR.materials[0].color, this.origcolor, Time.deltaTime * 5f);
		}
	}

	public virtual void OnMouseEnter()
	{
		this.illum = true;
		// Each entry starts a new coroutine, so repeated hovers stack spins.
		this.StartCoroutine(this.Animate());
	}

	public virtual void OnMouseExit()
	{
		this.illum = false;
	}

	public virtual IEnumerator Animate()
	{
		int i = 0;
		// 180 steps of 2 degrees make 360 degrees, taking at least 1.8 seconds because of the
		// waits.
		while (i < 180)
		{
			this.transform.Rotate(Vector3.up * 2f);
			yield return new WaitForSeconds(0.01f);
			i++;
		}
	}

	public virtual void Main()
	{
	}
}
