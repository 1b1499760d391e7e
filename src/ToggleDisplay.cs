/*
 * Alternates two objects every showTime seconds, so only one is active at a time; showFisrt
 * chooses which one is shown first. It uses scaled delta time, so it pauses when Time.timeScale is
 * 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleDisplay : MonoBehaviour
{
    public GameObject obj_1;
    public GameObject obj_2;
    public bool showFisrt = true;
    public float showTime = 0.5f;
    /// <summary>
    /// Seconds since the last swap; set back to 0 on each swap.
    /// </summary>
    float timer = 0;

    private GameObject showObj;
    private GameObject hideObj;

    void Start()
    {
        if (showFisrt)
        {
            showObj = obj_1;
            hideObj = obj_2;
        }
        else
        {
            showObj = obj_2;
            hideObj = obj_1;
        }
        showObj.SetActive(true);
        hideObj.SetActive(false);
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= showTime)
        {
            // A swap exchanges the two references and then updates the active state of both.
            timer = 0;
            GameObject tmp = showObj;
            showObj = hideObj;
            hideObj = tmp;
            showObj.SetActive(true);
            hideObj.SetActive(false);
        }
    }
}
