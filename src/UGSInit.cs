/*
 * Raises UGSInitComplete with true only once, on the first Update, so only handlers subscribed
 * before that frame receive it.
 */
using System.Net.Http;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

public class UGSInit : MonoBehaviour
{
    private bool dispatched;

    public event UnityAction<bool> UGSInitComplete;
    public async void Start()
    {
    }

    private void Update()
    {
        if(!dispatched)
        {
            dispatched = true;
            UGSInitComplete?.Invoke(true);
        }
    }
}
