/*
 * Activates exactly one of two pipe objects and places this object at (0, yPos, 0) in local space.
 * PillarControl.SetPipe chooses red when the pillar's two limits are equal.
 */
using UnityEngine;

public class PipeHandler : MonoBehaviour
{
    [SerializeField] private GameObject redPipe;
    [SerializeField] private GameObject greenPipe;

    public void Init(float yPos, bool isRedPipe)
    {
        redPipe.SetActive(isRedPipe);
        greenPipe.SetActive(!isRedPipe);
        
        transform.localPosition = new Vector3(0,yPos, 0);
    }
}
