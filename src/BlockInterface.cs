/*
 * Abstract base component holding a slot; subclasses define how they are crushed.
 */
using UnityEngine;

public abstract class BlockInterface : MonoBehaviour
{
	public Slot slot;

	public abstract void BlockCrush();

	public abstract bool CanBeCrushedByNearSlot();
}
