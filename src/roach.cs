/*
 * Animates a roach sprite: on enable it is placed at a random spot and heading and wanders in
 * small random steps until disabled.
 */
using UnityEngine;
using System.Collections;

public class roach : MonoBehaviour {

	public tk2dSprite sprite;
	public tk2dSpriteAnimator spriteAnimator;
	public float speed;
	public float life;
	public float spawnRange;

	Transform movingTransform;
	int x;
	float l;
	
	void OnEnable()
	{
		movingTransform = sprite.transform;
		// Started by name so OnDisable can stop it with the same string.
		StartCoroutine("moveAround");
		spriteAnimator.Play("roach");
		
	}

	IEnumerator moveAround()
	{
		reset();
		x = 0;
		l = life + Random.Range(-life,life) * 30;
		while(true)
		{
			x++;
			// Every 20 steps (0.5s at 0.025s per step) the heading turns by a random whole angle
			// from -30 to 29 degrees.
			if(x%20 == 0)
				movingTransform.Rotate(0,0, Random.Range(-30, 30), Space.Self); 
			// Each step moves up to speed units along this object's up vector.
			movingTransform.Translate(transform.up * Random.Range(0.0f, speed));

			yield return new WaitForSeconds(0.025f);
		}
	}
	
	void reset()
	{
		// The start spot is a random point in a spawnRange square at local z 0, with a random
		// whole-degree heading.
		movingTransform.localPosition = new Vector3(Random.Range(0.0f, spawnRange), Random.Range(0.0f, spawnRange), 0);
		movingTransform.localEulerAngles = new Vector3(0.0f, 0.0f, Random.Range(0, 360));
	}
	
	void OnDisable()
	{
		StopCoroutine("moveAround");
		// Recenters the sprite so the next enable starts from a clean local transform before reset
		// places it.
		sprite.transform.localPosition = Vector3.zero;
		spriteAnimator.Stop();

	}
}
