/*
 * Tallies boxes entering this trigger by tag and stamps the local time of the latest entry. It
 * then pushes the updated counts through the scene's UnityHttpRequest on every entry.
 */
using UnityEngine;
using System;

public class Count : MonoBehaviour
{
    public int largeBoxcount = 0;
    public int longBoxcount = 0;
    public int smallBoxcount = 0;
    public int wideBoxcount = 0;
    public int total = 0;
    public DateTime receivedTime = DateTime.MinValue;

    private UnityHttpRequest unityHttpRequest;

    private void Start()
    {
        unityHttpRequest = FindObjectOfType<UnityHttpRequest>();
    }
    
    private void OnTriggerEnter(Collider other)
    {
        string boxTag = other.tag;

        receivedTime = DateTime.Now;

        switch (boxTag)
        {
            case "largeBox":
                largeBoxcount++;
                break;
            case "longBox":
                longBoxcount++;
                break;
            case "smallBox":
                smallBoxcount++;
                break;
            case "wideBox":
                wideBoxcount++;
                break;
        }

        // total rises for every collider that enters, including ones whose tag matches none of the
        // four cases, so it can exceed the sum of the four counters.
        total++;

        unityHttpRequest.SendHttpRequest();
    }
}
