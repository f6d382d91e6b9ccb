/*
 * Switches the attached sequence to child 1 while the pointer hovers and back to child 0 when it
 * leaves.
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Sound;

public class ButtonEffect : MonoBehaviour
{
    public ObjectSequence thisObjectSequence;

    void OnMouseEnter()
    {
        thisObjectSequence.setCurrentChildIndex(1);
    }

    void OnMouseExit()
    {
        thisObjectSequence.setCurrentChildIndex(0);
    }
}
