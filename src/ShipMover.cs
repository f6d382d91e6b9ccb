/*
 * Bobs the ship: a coroutine tweens its y between a recorded base and base plus moveDistance,
 * switching every moveSpeed seconds until StopShipMove clears the flag, stops the coroutine and
 * kills the tweens. StartShipMove records the current y as the new base and does nothing while
 * this object is inactive.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ShipMover : MonoBehaviour
{
    public Transform shipTransform;
    public float moveDistance = .1f;
    public float moveSpeed = .1f;
    public bool isDelayed = false;

    IEnumerator doShipMove;
    private float shipOriginalPositionY;
    private bool canMove;

    // Use this for initialization
    void Start()
    {
        StartShipMove();
    }

    public void StartShipMove()
    {
        if (gameObject.activeSelf)
        {
            shipOriginalPositionY = shipTransform.position.y;
            canMove = true;
            doShipMove = DoShipMove();
            StartCoroutine(doShipMove);
        }
    }

    IEnumerator DoShipMove()
    {
        if (isDelayed)
            yield return new WaitForSeconds(moveSpeed);
        while(canMove)
        {
            // Any y not exactly at the base, even mid-tween, sends the ship back to the base.
            float newShipPosition = shipTransform.position.y == shipOriginalPositionY ? shipOriginalPositionY + moveDistance : shipOriginalPositionY;
            shipTransform.DOMoveY(newShipPosition, moveSpeed).SetEase(Ease.Linear);
            yield return new WaitForSeconds(moveSpeed);
        }       
    }

    public void StopShipMove()
    {
        canMove = false;
        StopCoroutine(doShipMove);
        shipTransform.DOKill();
    }
}
