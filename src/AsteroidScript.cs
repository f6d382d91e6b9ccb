/*
 * Spins the given transform about the z axis every frame at a speed drawn once in Start between
 * the minimum and maximum, reversed with roughly even odds.
 */
using UnityEngine;

public class AsteroidScript : MonoBehaviour
{
    public Transform thisTransform;
    public float roationSpedMin=10;
    public float roationSpedMax=100;

    private float rotationSpeed;

    void Start()
    {
        rotationSpeed = Random.Range(roationSpedMin, roationSpedMax);
        if (Random.Range(0f, 100f) > 50)
        {
            rotationSpeed *= -1;
        }
    }

    void Update()
    {
        thisTransform.Rotate(0, 0, rotationSpeed * Time.deltaTime);
    }
}
