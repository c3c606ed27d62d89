using UnityEngine;

/// <summary>
/// A lit tile on a slot of the field. A Light level is cleared when every slot carries one.
/// </summary>
public class scLight : MonoBehaviour
{
}
