/*
 * Shows the four per-type counters from the scene's Count component in this object's TextMeshPro
 * text, rebuilding the string every frame.
 */
using UnityEngine;
using TMPro;

public class Score : MonoBehaviour
{
    public TextMeshProUGUI scoreText;
    public Count counterScript;

    private void Start()
    {
        counterScript = FindObjectOfType<Count>();
        scoreText = GetComponent<TextMeshProUGUI>();
        UpdateScore();
    }

    private void Update()
    {
        UpdateScore();
    }

    private void UpdateScore()
    {
        // Either reference is null if Start found no Count or no text component; the text then
        // stays as it was.
        if (scoreText != null && counterScript != null)
        {
            scoreText.text = "Large Box: " + counterScript.largeBoxcount + "\n" +
                             "Long Box: " + counterScript.longBoxcount + "\n" +
                             "Small Box: " + counterScript.smallBoxcount + "\n" +
                             "Wide Box: " + counterScript.wideBoxcount;
        }
    }
}
