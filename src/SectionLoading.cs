/*
 * Spins the object holding the Image a full turn per second around z, scaled by frame time.
 */
using UnityEngine;
using UnityEngine.UI;

public class SectionLoading : MonoBehaviour
{
    private Image loading;

    void Start()
    {
        loading = GetComponent<Image>();
    }

    void Update()
    {
        if (loading != null)
        {
            loading.gameObject.transform.Rotate(0, 0, -360 * Time.deltaTime);
        }
    }
}
