/*
 * Once on start, gives the attached renderer a random sprite from the array, then removes this
 * component.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class RandomSprite : MonoBehaviour
{
	public Sprite[] sprites;

	void Start()
	{
		// The integer upper bound is exclusive, so every index is valid.
		int index = Random.Range(0, sprites.Length);

		GetComponent<SpriteRenderer>().sprite = sprites[index];

		Destroy(this);
	}
}
