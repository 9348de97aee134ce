/*
 * Destroys its own GameObject when GotIt is called.
 */
using UnityEngine;

public class TipsView : MonoBehaviour
{
	public void GotIt()
	{
		Destroy(gameObject);
	}
}
