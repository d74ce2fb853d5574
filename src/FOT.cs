/*
 * Spawns a pooled floating text at a position, sets its text, colour and scale, raises it by
 * distance along local Y, then despawns it. Each call runs its own coroutine, so several texts can
 * float at once.
 */
using UnityEngine;
using System.Collections;

public class FOT : MonoBehaviour {

	public float animationLength;
	public float distance = 0.5f;
	// Use this for initialization
	void Start () 
    {
    }
    public void instantiate(Vector3 position, Transform parent , string text, Color textColor, float size=1)
    {
        StartCoroutine( instantiate_c(position,parent,text,textColor, size));
    }

    IEnumerator instantiate_c(Vector3 position, Transform parent, string text, Color textColor,float size)
    {
        PoolObject fot_poolObject = Root.ins.commonPool.spawn("FOT", position, parent,true);
        fot_poolObject.fotObject.setText(text, textColor, size);
        Vector3 initPos = fot_poolObject.selfTransform.localPosition;
        Vector3 endPos = fot_poolObject.selfTransform.localPosition + new Vector3(0,distance,0);
        // Steps are at least 0.015 s apart. Lerp clamps t at 1, so the last 40 steps hold the text
        // at endPos: animationLength 60 gives 100 steps, about 1.5 s, with the rise in the first
        // 60.
        for (int i = 0; i < animationLength + 40; i++)
        {
            fot_poolObject.selfTransform.localPosition = Vector3.Lerp(initPos, endPos, i / animationLength) ;
            yield return new WaitForSeconds(0.015f);
        }
        Root.ins.commonPool.despawn(fot_poolObject.selfTransform);
    }
}
