/*
 * Holds an inspector-set list of traveler transforms, with no behaviour of its own.
 */
using UnityEngine;


public class TravelerVehicle : MonoBehaviour {

    public Transform[] travelers;

}
