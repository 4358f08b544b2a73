/*
 * Spawns a randomly chosen box prefab at this object's position when the attached Button is
 * clicked, at most once per three seconds of game time.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxSpawner : MonoBehaviour
{
    public GameObject[] boxPrefabs;

    private Button button;
    private bool canClick = true;
    private float lastClickTime;

    private void Start()
    {
        button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(OnClickButton);
        }
    }

    public void OnClickButton()
    {
        // lastClickTime starts at 0, so the first click works once Time.time reaches 3; a spawn at
        // 4.0 then blocks further spawns until 7.0.
        if (canClick && Time.time - lastClickTime >= 3f)
        {
            SpawnRandomBox();
            lastClickTime = Time.time;
        }
    }

    public void SpawnRandomBox()
    {
        if (boxPrefabs.Length > 0)
        {
            // The integer overload of Random.Range excludes its upper bound, so the index stays
            // inside the array.
            int randomIndex = Random.Range(0, boxPrefabs.Length);
            GameObject selectedBoxPrefab = boxPrefabs[randomIndex];
            
            Instantiate(selectedBoxPrefab, transform.position, Quaternion.identity);
        }
    }
}
