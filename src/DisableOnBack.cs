/*
 * Hides its own GameObject when Escape is pressed, which Unity also reports for the Android back
 * button.
 */
using UnityEngine;

public class DisableOnBack : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameObject.SetActive(false);
        }
    }
}
