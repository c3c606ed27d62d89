/*
 * Raises OnCollision, with no arguments, whenever an object tagged Player enters this trigger.
 */
using System;
using UnityEngine;

public class BoxingGloveHitCollider : MonoBehaviour
{
    public Action OnCollision;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            OnCollision?.Invoke();
        }
    }
}
