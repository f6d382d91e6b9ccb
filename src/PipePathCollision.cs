/*
 * Pairs the touched opening collider with the Pipe that owns it, as returned by Pipe.getColision.
 */
using UnityEngine;

public class PipePathCollision
{
    public BoxCollider2D collider;
    public Pipe target;
    public PipePathCollision(BoxCollider2D collider, Pipe target)
    {
        this.collider = collider;
        this.target = target;
    }
}
