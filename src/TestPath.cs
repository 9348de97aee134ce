/*
 * Moves an object along a quadratic Bezier curve from its current position to endPoint. It chains
 * one DOTween move per path point so the whole trip lasts about duration seconds.
 */
using DG.Tweening;
using GUIToolkit;
using UnityEngine;

public class TestPath : MonoBehaviour
{
    [SerializeField]
    GameObject moveObj;
    [SerializeField]
    Transform midPoint;
    [SerializeField]
    Transform endPoint;
    [SerializeField]
    float duration;
    [SerializeField]
    int pathCount;
       
    public void Animate(){
        Vector3 p1 = moveObj.transform.position;
        Vector3 p2 = midPoint.position;
        Vector3 p3 = endPoint.position;
        Vector3 vertor4 = new Vector3(Mathf.Min(p1.x,p3.x),Mathf.Min(p1.y,p3.y),p1.z);
        Vector3 middle1 =  Vector3.Lerp(p1,p3,0.5f);
        // The control point lies 60% of the way from the corner at min x, min y toward the chord's
        // midpoint, bending the curve toward that corner. midPoint's own position is replaced
        // here.
        p2 = Vector3.Lerp(vertor4,middle1,0.6f);

        Vector3[] path = GUIBezierPathTool.bezierPathForPoints(new Vector3[]{p1,p2,p3},10);
        pathCount = path.Length;
        Sequence sequence = DOTween.Sequence();
        for (int i = 0; i < pathCount; ++i)
        {
            // Each segment gets an equal share of the time: if the tool returns 10 points over 2
            // seconds, each move takes 0.2 seconds.
            sequence.Append(moveObj.transform.DOMove(path[i],duration/pathCount));
        }
    }
}
