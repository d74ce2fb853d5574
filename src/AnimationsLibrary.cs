/*
 * Runs timed tweens as coroutines: alpha fades for tk2d sprites and text meshes, and position
 * moves for transforms. Each public method only starts a coroutine and returns at once. The
 * coroutine reads its start values when it begins, then steps toward the target in fixed time
 * slices, and any number of tweens can run at once.
 */
using UnityEngine;
using System.Collections;

public class AnimationsLibrary : MonoBehaviour {

	public void fadeOut(tk2dSprite sprite, float length, bool deactivate = false)
	{
		StartCoroutine(fadeout_c(sprite, length, deactivate));
	}
	
	IEnumerator fadeout_c(tk2dSprite _sprite, float _length, bool _deactivate)
	{
		Color cachedColor = _sprite.color;
		// Steps = seconds × 30, each waiting 0.033s. For length 0.75, fr is 22.5 and i runs 1..23,
		// so the last t of 23/22.5 is clamped by Lerp to 1 and alpha ends at exactly 0. For length
		// 0 the loop never runs and alpha is unchanged.
		float fr = _length * 30;
		for(int i = 1; i < fr + 1; i++)
		{
			float a = Mathf.Lerp(cachedColor.a, 0, i / fr);
			_sprite.color =	new Color(cachedColor.r, cachedColor.g, cachedColor.b, a);
			yield return new WaitForSeconds(0.033f);
		}
		
		// Deactivation waits for the last step: length 0.01 gives one step of about 0.033s, then
		// the object is disabled.
		if(_deactivate)
			_sprite.gameObject.SetActive(false);

	}
	
	public void fadeOut(tk2dTextMesh txtMesh, float length, bool deactivate = false)
	{
		StartCoroutine(fadeout_t_c(txtMesh, length, deactivate));
	}
	
	IEnumerator fadeout_t_c(tk2dTextMesh _txtMesh, float _length, bool _deactivate)
	{
		Color cachedColor = _txtMesh.color;
		float fr = _length * 30;
		for(int i = 1; i < fr + 1; i++)
		{
			float a = Mathf.Lerp(cachedColor.a, 0, i / fr);
			_txtMesh.color =	new Color(cachedColor.r, cachedColor.g, cachedColor.b, a);
			yield return new WaitForSeconds(0.033f);
		}
		
		if(_deactivate)
			_txtMesh.gameObject.SetActive(false);

	}

	public void fadeIn(tk2dSprite sprite, float length, bool fadeOut = false)
	{
		StartCoroutine(fadeIn_c(sprite, length, fadeOut));
	}
	
	IEnumerator fadeIn_c(tk2dSprite _sprite, float _length, bool _fadeOut)
	{	
		Color cachedColor = _sprite.color;
		float fr = _length * 30;
		for(int i = 1; i < fr + 1; i++)
		{
			// Always ramps from 0 to full alpha, whatever the starting alpha; only the cached RGB
			// is kept.
			float a = Mathf.Lerp(0, 1, i / fr);
			_sprite.color = new Color(cachedColor.r, cachedColor.g, cachedColor.b, a);
			yield return new WaitForSeconds(0.033f);
		}
		
		// The chained fade-out uses the same length and starts from the alpha of 1 just reached.
		if(_fadeOut)
			fadeOut(_sprite, _length);
	}

	public void fadeIn(tk2dTextMesh txtMesh, float length)
	{
		StartCoroutine(fadeIn_t_c(txtMesh, length));
	}
	
	IEnumerator fadeIn_t_c(tk2dTextMesh _txtMesh, float _length)
	{	
		Color cachedColor = _txtMesh.color;
		float fr = _length * 30;
		for(int i = 1; i < fr + 1; i++)
		{
			float a = Mathf.Lerp(0, 1, i / fr);
			_txtMesh.color = new Color(cachedColor.r, cachedColor.g, cachedColor.b, a);
			yield return new WaitForSeconds(0.033f);
		}
	}

	public void move(Transform _transfrm, Vector3 _initPos, Vector3 _finPos, float _time, bool _local = false)
	{
		StartCoroutine(move_c(_transfrm, _initPos, _finPos, _time, _local));	
	}
	
	IEnumerator move_c(Transform transfrm, Vector3 initPos, Vector3 finPos, float time, bool local)
	{
		// Same stepping as the fades but with 0.03s waits; the move starts from initPos, not from
		// the transform's current position.
		float l = time * 30;
		for(int i = 1; i < l + 1; i++)
		{
			if(local)
				transfrm.localPosition = Vector3.Lerp(initPos, finPos, i / l);
			else	
				transfrm.position = Vector3.Lerp(initPos, finPos, i / l);
			yield return new WaitForSeconds(0.03f);
		}
	}
}
