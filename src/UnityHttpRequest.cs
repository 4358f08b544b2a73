/*
 * Posts the current box counters as JSON to a URL typed into a UI input field. Count calls
 * SendHttpRequest on each trigger entry. That method snapshots the counters into BoxCountsData,
 * serializes them with JsonUtility, and starts a coroutine that sends the POST and logs the
 * outcome.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UnityHttpRequest : MonoBehaviour
{
    private string url;
    private Count countScript;

    [System.Serializable]
    public class BoxCountsData
    {
        public int largeBoxcount;
        public int longBoxcount;
        public int smallBoxcount;
        public int wideBoxcount;
        public int total;
        public string receivedTime;

        public BoxCountsData(int largeBoxcount, int longBoxcount, int smallBoxcount, int wideBoxcount, int total, string receivedTime)
        {
            this.largeBoxcount = largeBoxcount;
            this.longBoxcount = longBoxcount;
            this.smallBoxcount = smallBoxcount;
            this.wideBoxcount = wideBoxcount;
            this.total = total;
            this.receivedTime = receivedTime;
        }
    }

    private void Start()
    {
        countScript = FindObjectOfType<Count>();
    }

    public InputField urlInputField;

    public void OnInputFieldEndEdit(string newText)
    {
        // SendHttpRequest overwrites url from urlInputField.text on every send, so this value is
        // replaced before any request uses it.
        url = newText;
    }

    public void SendHttpRequest()
    {
        if (countScript == null)
        {
            Debug.LogError("Count script not found!");
            return;
        }

        int largeBoxCount = countScript.largeBoxcount;
        int longBoxCount = countScript.longBoxcount;
        int smallBoxCount = countScript.smallBoxcount;
        int wideBoxCount = countScript.wideBoxcount;
        // The posted total is the sum of the four counters rather than Count.total, so entries
        // with other tags are left out.
        int total = largeBoxCount + longBoxCount + smallBoxCount + wideBoxCount;
        // If no box has entered yet, receivedTime is still DateTime.MinValue and formats as
        // 0001-01-01 00:00:00.
        string receivedTime = countScript.receivedTime.ToString("yyyy-MM-dd HH:mm:ss");

        BoxCountsData data = new BoxCountsData(largeBoxCount, longBoxCount, smallBoxCount, wideBoxCount, total, receivedTime);

        string jsonData = JsonUtility.ToJson(data, true);
        Debug.Log(jsonData);

        url = urlInputField.text;
        StartCoroutine(SendRequestCoroutine(jsonData));
    }

    private IEnumerator SendRequestCoroutine(string jsonData)
    {
        // using disposes the request after the response has been logged; each send runs its own
        // coroutine, so several requests can be in flight at once.
        using (UnityWebRequest request = new UnityWebRequest(url, "POST"))
        {
            byte[] jsonBytes = Encoding.UTF8.GetBytes(jsonData);
            request.uploadHandler = new UploadHandlerRaw(jsonBytes);
            request.downloadHandler = new DownloadHandlerBuffer();
            request.SetRequestHeader("Content-Type", "application/json");

            yield return request.SendWebRequest();

            if (request.result == UnityWebRequest.Result.Success)
            {
                Debug.Log("Request successful: " + request.downloadHandler.text);
            }
            else
            {
                Debug.LogError("Request failed: " + request.error);
            }
        }
    }
}
