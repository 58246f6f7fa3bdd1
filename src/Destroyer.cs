using UnityEngine;

/// <summary>
/// 작동하지 않은 땅을 검출함.
/// </summary>
public class Destroyer : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D coll)
	{
		// Only layer 11 objects are switched off here; they are not destroyed.
		if (coll.gameObject.layer == 11)
		{
			coll.gameObject.SetActive(false);
		}
	}
}
