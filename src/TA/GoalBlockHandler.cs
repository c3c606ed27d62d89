using DG.Tweening;
using UnityEngine;

/// <summary>
/// A goal icon in the goal panel. ShowEffect pops it when its goal's count goes up.
/// </summary>
public class GoalBlockHandler : MonoBehaviour
{
    public void ShowEffect()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
        DOTween.Sequence()
               .Append(transform.DOScale(new Vector3(1.3f, 1.3f, 1f), 0.1f))
               .Append(transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f));
    }
}
